/*
 * Describes a started configuration server: its URI, port, configuration file path and the URL
 * prefixes reported to listeners.
 */
using System;

namespace GalbeVo;

public class ServerStartedEventArgs : EventArgs
{
    public string Uri { get; internal set; } = "";
    public int Port { get; internal set; }
    public string FilePath { get; internal set; } = string.Empty;
    public string[] Prefixes { get; internal set; } = Array.Empty<string>();
    public int PrefixesLength => Prefixes?.Length ?? 0;
}
