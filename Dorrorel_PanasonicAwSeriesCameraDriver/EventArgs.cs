/*
 * Holds what a camera driver reports: the auto-tracking angle and status, a log level scale, a
 * snapshot of the camera's state with copy and compare helpers, and the text of a device error.
 */
namespace Dorrorel_PanasonicAwSeriesCameraDriver
{
    /// <summary>
    /// The numbers are fixed explicitly, so reordering the names does not change any value.
    /// </summary>
    public enum AutoTrackingAngleState { Off = 0, FullBody = 1, UpperBody = 2 }
    public enum AutoTrackingStatus { Lost = 0, NotTracking = 1, Tracking = 2 }
    /// <summary>Log levels as SIMPL+ numbers them (Serilog's order).</summary>
    public enum LogLevels { Verbose = 0, Debug = 1, Information = 2, Warning = 3, Error = 4, Fatal = 5 }
}

namespace Dorrorel_PanasonicAwSeriesCameraDriver.EventArgs
{
    /// <summary>The camera's state as last read; LastPreset is 0-based (-1: none recalled yet).</summary>
    public class CameraStateEventArgs : System.EventArgs
    {
        /// <summary>
        /// A new snapshot reads as: no preset recalled, not tracking, powered off, autofocus off,
        /// empty title.
        /// </summary>
        public int LastPreset { get; set; } = -1;
        public AutoTrackingAngleState AutoTrackingAngle { get; set; }
        public AutoTrackingStatus AutoTrackingStatus { get; set; } = AutoTrackingStatus.NotTracking;
        public bool IsAutoTrackingAutoStartOn { get; set; }
        public bool IsAutoTrackingOn { get; set; }
        public bool IsPoweredOn { get; set; }
        public bool IsAutoFocusOn { get; set; }
        public string Title { get; set; } = "";

        /// <summary>
        /// MemberwiseClone copies every property. All of them are value types or strings, so the
        /// copy shares nothing that can change and can be kept for comparing against later.
        /// </summary>
        public CameraStateEventArgs Copy() { return (CameraStateEventArgs)MemberwiseClone(); }

        public bool SameAs(CameraStateEventArgs o)
        {
            // Every property is compared, and Title by case-sensitive string equality; o must not
            // be null. Example: two snapshots that differ only in LastPreset (2 against 3) are not
            // the same.
            return LastPreset == o.LastPreset && AutoTrackingAngle == o.AutoTrackingAngle && AutoTrackingStatus == o.AutoTrackingStatus
                   && IsAutoTrackingAutoStartOn == o.IsAutoTrackingAutoStartOn && IsAutoTrackingOn == o.IsAutoTrackingOn
                   && IsPoweredOn == o.IsPoweredOn && IsAutoFocusOn == o.IsAutoFocusOn && Title == o.Title;
        }
    }

    public class ErrorReceivedEventArgs : System.EventArgs
    {
        public ErrorReceivedEventArgs(string message) { Message = message; }
        public string Message { get; }
    }
}
