/*
 * Delegate signatures for callbacks that pass nothing, one typed value, a log entry, a scene slot
 * with its name, or a level with an optional duration; the using brings in SimplSharpString.
 */
using Crestron.SimplSharp;

namespace Zenvatix.SimplSharp.Nanoleaf.Common
{
    public delegate void NanoleafDelegate ();
    public delegate void NanoleafBoolDelegate (bool value);
    public delegate void NanoleafDoubleDelegate (double value);
    public delegate void NanoleafIntDelegate (int value);
    public delegate void NanoleafLogDelegate (string module, string methodId, string fmt, params object[] args);
    public delegate void NanoleafLongDelegate (long value);
    public delegate void NanoleafSceneDelegate (ushort idx,SimplSharpString scene);
    public delegate void NanoleafSimplSharpStringDelegate (SimplSharpString value);
    public delegate void NanoleafStringArrayDelegate (string[] value);
    public delegate void NanoleafStringDelegate (string value);
    /// <summary>
    /// A null durationSecs lets a level be passed with no duration at all.
    /// </summary>
    public delegate void NanoleafTransitionedLevelDelegate (double level,long? durationSecs);
    public delegate void NanoleafUShortDelegate (ushort value);
}
