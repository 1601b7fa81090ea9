/*
 * Payloads for the links' three events, which carry the new status, the connection state and the
 * received text.
 */
using System;

namespace Dorrorel_Core.Interfaces.Communications
{
    public class StatusChangedEventArgs : EventArgs
    {
        public StatusCodes Status { get; set; }
    }

    public class ConnectionChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    /// <summary>Received text (bytes as Latin-1 characters).</summary>
    public class DataReceivedEventArgs : EventArgs
    {
        public DataReceivedEventArgs(string data) { String = data; }
        public string String { get; }
    }
}
