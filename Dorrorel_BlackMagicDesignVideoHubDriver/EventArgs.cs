namespace Dorrorel_BlackMagicDesignVideoHubDriver
{
    /// <summary>"Device present" of the hub's device block.</summary>
    public enum Presence { Present, NotPresent, NeedsUpdate }

    /// <summary>An output lock as the hub reports it: owned by this link (O), locked by another client (L), or unlocked (U).</summary>
    public enum LockStatus { Owned, Locked, Unlocked }

    public class DeviceInfoUpdatedEventArgs : System.EventArgs
    {
        public int VideoInputCount { get; set; }
        public int VideoOutputCount { get; set; }
        public string FriendlyName { get; set; } = "";
        public string ModelName { get; set; } = "";
        public string UniqueId { get; set; } = "";
        public Presence Presence { get; set; }
    }

    /// <summary>A port's label (0-based port).</summary>
    public class LabelChangedEventArgs : System.EventArgs
    {
        public int Port { get; set; }
        public string Label { get; set; } = "";
    }

    public class LockChangedEventArgs : System.EventArgs
    {
        public int OutputPort { get; set; }
        public LockStatus Status { get; set; }
    }

    public class RoutingChangedEventArgs : System.EventArgs
    {
        public int InputPort { get; set; }
        public int OutputPort { get; set; }
    }
}
