/*
 * Plain data classes that the Series 4 driver fills from the device's replies, one per section,
 * plus the enums their settings take. Each property is set by name from a reply key through
 * VisionaryProtocol.Fill, so renaming a property stops it from being filled. Enum member names are
 * matched to reply text ignoring case. A key missing from a reply leaves the default: empty text,
 * false, zero or the enum's first member.
 */
using System;

namespace Dorrorel_VisionarySolutionsSeries4Driver
{
    /// <summary>
    /// The explicit numbers mean a numeric reply such as 1 parses to TestPattern as well as the
    /// name, since Enum.TryParse accepts numbers. The driver sends the member name, not the number.
    /// </summary>
    public enum VideoOutput { None = 0, TestPattern = 1, Slate = 2 }
    public enum DacMux { Hdmi, Analog, Stream }
    public enum DhcpMode { Static, Dhcp, AutoIp }
    public enum StreamAudio { Hdmi, Analog, Off }
    public enum StreamMode { Unicast, Multicast }
    public enum UsbMode { Off, Host, Device }
    public enum VideoFormat { Auto, Rgb, Yuv444, Yuv422 }
    public enum HdcpForceOn { Off, Hdcp14, Hdcp22 }
    public enum Rotate { None, Rotate90, Rotate180, Rotate270 }
    public enum Stretch { Fit, Fill }

    // The device's sections ("audio", "device", ...), each filled from the reply's key=value lines.
    public class Audio : EventArgs
    {
        public DacMux DacMux { get; set; }
        /// <summary>
        /// Booleans become true only for 1 or for true in any case; any other text, such as yes,
        /// sets false.
        /// </summary>
        public bool DacMute { get; set; }
        public bool Mute { get; set; }
        public bool HdmiMute { get; set; }
        /// <summary>
        /// Parsed with the invariant culture; a non-numeric value is skipped and leaves 0.
        /// </summary>
        public int Volume { get; set; }
    }

    public class AudioInfo : EventArgs
    {
        public bool State { get; set; }
        /// <summary>
        /// Initialised to empty so a missing key gives empty text rather than null.
        /// </summary>
        public string Source { get; set; } = "";
        public string Type { get; set; } = "";
        public string SampleFreq { get; set; } = "";
        public string SampleSize { get; set; } = "";
        public string ValidChannels { get; set; } = "";
    }

    public class Device : EventArgs
    {
        public bool DuetInstalled { get; set; }
        public bool IsEncoder { get; set; }
        public bool GpioIn1 { get; set; }
        public bool GpioIn2 { get; set; }
        public bool GpioOut1 { get; set; }
        public bool GpioOut2 { get; set; }
        public string Firmware { get; set; } = "";
        public string FirmwareDate { get; set; } = "";
        public string Id { get; set; } = "";
        public string MacAddress { get; set; } = "";
        public string Model { get; set; } = "";
        public string Serial { get; set; } = "";
    }

    public class Ip : EventArgs
    {
        public string Address { get; set; } = "";
        public string DnsServer { get; set; } = "";
        public string Gateway { get; set; } = "";
        public string NetMask { get; set; } = "";
        public DhcpMode DhcpMode { get; set; }
        public int VlanTagDante { get; set; }
        public int VlanTagStream { get; set; }
        public bool VlanTrunkMode { get; set; }
    }

    public class Stream : EventArgs
    {
        public StreamAudio Audio { get; set; }
        public StreamMode Mode { get; set; }
        public string Host { get; set; } = "";
    }

    public class Usb : EventArgs
    {
        public bool Enabled { get; set; }
        public bool KvmFast { get; set; }
        public UsbMode UsbMode { get; set; }
    }

    public class Video : EventArgs
    {
        public VideoFormat Format { get; set; }
        public VideoOutput Output { get; set; }
        public HdcpForceOn HdcpForceOn { get; set; }
        public bool HdcpForceOff { get; set; }
        public bool GenLock { get; set; }
        public bool PowerSave { get; set; }
        public bool SourceTimeout { get; set; }
        public string OsdText { get; set; } = "";
    }

    public class VideoTiming : EventArgs
    {
        public bool VideoSignalPresent { get; set; }
        public bool HdcpPresent { get; set; }
        public string HdcpType { get; set; } = "";
        public string HdcpConvert { get; set; } = "";
        public string SignalType { get; set; } = "";
        public int HorizontalResolution { get; set; }
        public int VerticalResolution { get; set; }
        /// <summary>
        /// A reply such as 59.94 parses the same under any machine culture, because Fill converts
        /// with the invariant culture.
        /// </summary>
        public double RefreshRate { get; set; }
    }

    public class VideoWall : EventArgs
    {
        public bool Active { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Values outside 0 to 65535 are skipped: for -1, Convert.ChangeType throws, and Fill
        /// leaves the field at 0.
        /// </summary>
        public ushort Column { get; set; }
        public ushort Row { get; set; }
        public ushort MaxColumns { get; set; }
        public ushort MaxRows { get; set; }
        public ushort OverallHeight { get; set; }
        public ushort OverallWidth { get; set; }
        public ushort VisibleHeight { get; set; }
        public ushort VisibleWidth { get; set; }
        public Rotate Rotate { get; set; }
        public Stretch Stretch { get; set; }
    }
}
