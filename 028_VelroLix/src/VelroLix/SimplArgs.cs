/*
 * Event argument types that carry player state, power state, a string or a number out to SIMPL;
 * text properties start as empty strings, and state values are ushorts.
 */
using System;

namespace VelroLix
{
    public class SimplPlayerStateEventArgs : EventArgs
    {
        public ushort ChapterCount { get; set; }
        public string TimeRemaining { get; set; } = "";
        public string MediaStatus { get; set; } = "";
        /// <summary>
        /// Elapsed share of total runtime, scaled to 0–65535 by the driver wrapper's status
        /// handler.
        /// </summary>
        public ushort TimeElapsedFullScaleWeighted { get; set; }
        public ushort IsPoweredOn { get; set; }
        public string TimeElapsedString { get; set; } = "";
        public ushort ChapterCurrent { get; set; }
        public ushort TitleCount { get; set; }
        public ushort TitleCurrent { get; set; }
        public string TotalTime { get; set; } = "";
        public string TransportStatus { get; set; } = "";
    }

    /// <summary>
    /// Each flag is 0 or 1; the wrapper sets at most one to 1, and sets all four to 0 when the
    /// power status is unknown.
    /// </summary>
    public class SimplPowerStatusEventArgs : EventArgs
    {
        public ushort IsPoweredOn { get; set; }
        public ushort IsPoweredOff { get; set; }
        public ushort IsPoweringOn { get; set; }
        public ushort IsPoweringOff { get; set; }
    }
    
    public class SimplStringEventArgs : EventArgs
    {
        public string Value { get; set; } = "";
    }

    public class SimplUShortEventArgs : EventArgs
    {
        public ushort Value { get; set; }
    }
}
