/*
 * Defines the payloads that the video hub wrapper passes to its subscribers: plain string and
 * ushort wrappers, device details, per-port labels, lock status and routes. Port numbers in these
 * payloads are 1-based. The device and port payloads have internal setters, so only code in this
 * assembly fills them.
 */
using System;

namespace FenriZo
{
    public class SimplStringEventArgs : EventArgs
    {
        public string Value { get; set; } = "";
    }

    public class SimplUShortEventArgs : EventArgs
    {
        public ushort Value { get; set; }
    }

    public class DeviceInfoChangedEventArgs : EventArgs
    {
        public ushort VideoInputCount { get; internal set; }
        public ushort VideoOutputCount { get; internal set; }

        public string FriendlyName { get; internal set; } = "";
        public string ModelName { get; internal set; } = "";
        /// <summary>
        /// Presence and Status hold the ToString text of the driver's values, not the values
        /// themselves.
        /// </summary>
        public string Presence { get; internal set; } = "";
        public string UniqueId { get; internal set; } = "";
    }

    public class InputLabelChangedEventArgs : EventArgs
    {
        public ushort Index1Port { get; internal set; }
        public string Label { get; internal set; } = "";
    }

    public class LockedOutputChangedEventArgs : EventArgs
    {
        public ushort Index1Port { get; internal set; }
        public string Status { get; internal set; } = "";
    }

    public class OutputLabelChangedEventArgs : EventArgs
    {
        public ushort Index1Port { get; internal set; }
        public string Label { get; internal set; } = "";
    }

    public class VideoHubRoutingChangedEventArgs : EventArgs
    {
        public ushort Index1InputPort { get; internal set; }
        public ushort Index1OutputPort { get; internal set; }
    }

}
