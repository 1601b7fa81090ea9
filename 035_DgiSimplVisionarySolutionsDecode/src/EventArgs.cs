/*
 * Event argument classes that carry decoder state to a SIMPL-side caller using only strings and
 * ushorts. The driver wrapper fills them in, turning each boolean into 0 or 1 and each enum into
 * its name.
 */
using System;

namespace Dgi_SimplVisionarySolutionsDecoderDriver
{
    #region Event Arguments

    // ReSharper disable MemberCanBePrivate.Global
    public class SimplStringEventArgs : EventArgs
    {
        public string Value { get; set; }
    }

    /// <summary>
    /// Carries the transport connect request: 1 asks for a connection, 0 asks to drop it.
    /// </summary>
    public class SimplUShortEventArgs : EventArgs
    {
        public ushort Value { get; set; }
    }

    public class SimplStreamEventArgs : EventArgs
    {
        /// <summary>
        /// Name of the audio setting enum, e.g. the member's ToString text rather than its number.
        /// </summary>
        public string Audio { get; set; }
        public string EncoderIpAddress { get; set; }
        public string Mode { get; set; }
    }

    public class SimplVideoEventArgs : EventArgs
    {
        public string Format { get; set; }
        /// <summary>
        /// Each ushort flag in this class is 1 when the decoder reports the setting on and 0
        /// otherwise.
        /// </summary>
        public ushort GenLock { get; set; }
        public ushort HdcpForceOff { get; set; }
        public ushort HdcpForceOn { get; set; }
        public string OsdText { get; set; }
        public string Output { get; set; }
        public ushort PowerSave { get; set; }
        public ushort SourceTimeout { get; set; }
    }

    public class SimplVideoTimingEventArgs : EventArgs
    {
        public ushort HdcpPresent { get; set; }
        public string HdcpType { get; set; }
        /// <summary>
        /// Resolutions and refresh rate arrive as text, so numeric use on the SIMPL side needs
        /// parsing.
        /// </summary>
        public string HorizontalResolution { get; set; }
        public string RefreshRate { get; set; }
        public string SignalType { get; set; }
        public string VerticalResolution { get; set; }
        public ushort VideoSignalPresent { get; set; }
    }

    public class SimplVideoWallEventArgs : EventArgs
    {
        /// <summary>
        /// Row, Column and size fields are copied as numbers, while Active and Enabled are 0/1
        /// flags.
        /// </summary>
        public ushort Active { get; set; }
        public ushort Column { get; set; }
        public ushort Enabled { get; set; }
        public ushort MaxColumns { get; set; }
        public ushort MaxRows { get; set; }
        public ushort Row { get; set; }
        public ushort OverallHeight { get; set; }
        public ushort OverallWidth { get; set; }
        /// <summary>
        /// Rotate and Stretch hold enum names, not numeric codes.
        /// </summary>
        public string Rotate { get; set; }
        public string Stretch { get; set; }
        public ushort VisibleHeight { get; set; }
        public ushort VisibleWidth { get; set; }
    }
    // ReSharper restore MemberCanBePrivate.Global

    #endregion
}
