/*
 * Adapts VisionaryProtocol to a decoder. The constructor names four sections to poll, and each
 * section arrives as a key/value dictionary. OnSection turns that dictionary into an event object
 * through VisionaryProtocol.Fill, fixing up the stream host and the forced HDCP flag by hand. The
 * setters write single values back through Set, keyed by section and field name.
 */
using System;
using System.Collections.Generic;
using Dorrorel_Core.Interfaces.Communications;
using Dorrorel_Core.Interfaces.Global;
using Dorrorel_VisionarySolutionsSeries4Driver;
using Serilog;
using VideoTiming = Dorrorel_VisionarySolutionsSeries4Driver.VideoTiming;
using VideoWall = Dorrorel_VisionarySolutionsSeries4Driver.VideoWall;

namespace Dgi_VisionarySolutionsDecoderDriver
{
    /// <summary>
    /// These are the values that VideoOutputWhenNoEncoder writes to the video section's "Output"
    /// field.
    /// </summary>
    public enum VideoOutput { Di = 0, Hdmi = 1, Stretch = 2 }

    /// <summary>
    /// OnSection copies the raw "Host" value into EncoderIpAddress after Fill; without that key,
    /// the property keeps whatever Fill left, which is empty by default.
    /// </summary>
    public class DecoderStream : EventArgs
    {
        public StreamAudio Audio { get; set; }
        public StreamMode Mode { get; set; }
        public string EncoderIpAddress { get; set; } = "";
    }

    public class DecoderVideo : EventArgs
    {
        public VideoFormat Format { get; set; }
        public VideoOutput Output { get; set; }
        public bool GenLock { get; set; }
        public bool HdcpForceOff { get; set; }
        public bool HdcpForceOn { get; set; }
        public bool PowerSave { get; set; }
        public bool SourceTimeout { get; set; }
        public string OsdText { get; set; } = "";
    }

    /// <summary>A Visionary decoder over the Series 4 protocol (VisionaryProtocol), polled while registered.</summary>
    public class VisionarySolutionsDecoderDriver : IDorrorelRegistration, IDorrorelLogger
    {
        readonly VisionaryProtocol _protocol;
        /// <summary>
        /// Only the setter writes this field; polled video sections never update it, so it holds
        /// the last value set here, or Di by default.
        /// </summary>
        VideoOutput _videoOutputWhenNoEncoder;

        public VisionarySolutionsDecoderDriver(IDorrorelCommunication communication)
        {
            // These four names are the only sections that OnSection switches on.
            _protocol = new VisionaryProtocol(communication) { PollSections = new[] { "stream", "video", "videotiming", "videowall" } };
            // Subscribed in the constructor, before Register can start polling, so no section
            // arrives unheard.
            _protocol.SectionReceived += OnSection;
        }

        public ILogger ClassLogger
        {
            get => _protocol.ClassLogger;
            // A null logger stays null rather than having a context added.
            set => _protocol.ClassLogger = value?.ForContext<VisionarySolutionsDecoderDriver>();
        }

        /// <summary>What the decoder shows while it has no encoder stream (a device setting).</summary>
        public VideoOutput VideoOutputWhenNoEncoder
        {
            get => _videoOutputWhenNoEncoder;
            set
            {
                _videoOutputWhenNoEncoder = value;
                // The local copy is stored before the device write, so the getter returns the new
                // value even if the write fails.
                _protocol.Set("video", "Output", value);
            }
        }

        public event EventHandler<DecoderStream> StreamChanged;
        public event EventHandler<DecoderVideo> VideoChanged;
        public event EventHandler<VideoTiming> VideoTimingChanged;
        public event EventHandler<VideoWall> VideoWallChanged;

        /// <summary>
        /// Any section other than the four polled ones falls through the switch without raising an
        /// event.
        /// </summary>
        void OnSection(string section, IDictionary<string, string> values)
        {
            switch (section)
            {
                case "stream":
                    var stream = VisionaryProtocol.Fill(values, new DecoderStream());
                    if (values.TryGetValue("Host", out var host)) stream.EncoderIpAddress = host;
                    StreamChanged?.Invoke(this, stream);
                    break;
                case "video":
                    // The raw "HdcpForceOn" text then overrides whatever Fill made of it. For
                    // example, "Hdcp14" gives true, while "Off", "0", "false" or an empty string
                    // give false.
                    var video = VisionaryProtocol.Fill(values, new DecoderVideo());
                    // The device names the forced HDCP version (Off, Hdcp14, Hdcp22): on is any but Off.
                    if (values.TryGetValue("HdcpForceOn", out var hdcp)) video.HdcpForceOn = hdcp.Length > 0 && !hdcp.Equals("Off", StringComparison.OrdinalIgnoreCase) && hdcp != "0" && !hdcp.Equals("false", StringComparison.OrdinalIgnoreCase);
                    VideoChanged?.Invoke(this, video);
                    break;
                case "videotiming": VideoTimingChanged?.Invoke(this, VisionaryProtocol.Fill(values, new VideoTiming())); break;
                case "videowall": VideoWallChanged?.Invoke(this, VisionaryProtocol.Fill(values, new VideoWall())); break;
            }
        }

        /// <summary>Connects and polls the decoder while the link is up.</summary>
        public void Register()
        {
            // Polling is enabled before Register, so it is already on when the protocol connects.
            _protocol.EnablePolling();
            _protocol.Register();
        }

        public void Unregister() { _protocol.Unregister(); }

        public void SetEncoderIpAddress(string encoderIpAddress) { _protocol.Set("stream", "Host", encoderIpAddress); }

        public void ActivateVideoWall(ushort maxColumns, ushort maxRows, ushort column, ushort row) { _protocol.ActivateVideoWall(maxColumns, maxRows, column, row); }

        /// <summary>
        /// Turning the wall off is a single write of false to the "Enabled" field of the videowall
        /// section.
        /// </summary>
        public void DeactivateVideoWall() { _protocol.Set("videowall", "Enabled", false); }
        public void SetOsdText(string osdText) { _protocol.Set("video", "OsdText", osdText); }
    }
}
