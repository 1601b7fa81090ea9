/*
 * Wraps a VisionaryProtocol over the given connection, turning each section reply it parses into a
 * typed event and each command into a protocol line. Replies flow from the protocol's
 * SectionReceived into OnSection. OnSection builds a fresh model object with Fill and raises the
 * matching event; only the device section is also kept. Register connects, and polling must be
 * turned on separately with EnablePolling for sections to arrive without a command.
 */
using System;
using System.Collections.Generic;
using Dorrorel_Core.Interfaces.Communications;
using Dorrorel_Core.Interfaces.Global;
using Serilog;

namespace Dorrorel_VisionarySolutionsSeries4Driver
{
    /// <summary>A Visionary Series 4 encoder or decoder (see VisionaryProtocol): its state as events, and its commands.</summary>
    public class VisionarySolutionsSeries4Driver : IDorrorelRegistration, IDorrorelLogger
    {
        readonly VisionaryProtocol _protocol;
        /// <summary>
        /// Holds the last value set through VideoOutputWhenNoEncoder; replies from the device do
        /// not update it.
        /// </summary>
        VideoOutput _videoOutputWhenNoEncoder;

        public VisionarySolutionsSeries4Driver(IDorrorelCommunication communication)
        {
            _protocol = new VisionaryProtocol(communication);
            _protocol.SectionReceived += OnSection;
        }

        public ILogger ClassLogger
        {
            get => _protocol.ClassLogger;
            // Null is passed through, which leaves the protocol with no logger, so its
            // null-conditional calls skip logging. Otherwise messages carry this driver type as
            // their source context.
            set => _protocol.ClassLogger = value?.ForContext<VisionarySolutionsSeries4Driver>();
        }

        /// <summary>The device section as last reported.</summary>
        public Device Device { get; private set; } = new Device();

        /// <summary>What the decoder shows while it has no encoder stream (a device setting).</summary>
        public VideoOutput VideoOutputWhenNoEncoder
        {
            get => _videoOutputWhenNoEncoder;
            set
            {
                _videoOutputWhenNoEncoder = value;
                // The enum goes out by name: for example, TestPattern gives the line set video
                // Output TestPattern.
                _protocol.Set("video", "Output", value);
            }
        }

        public event EventHandler<Audio> AudioChanged;
        public event EventHandler<AudioInfo> AudioInfoChanged;
        public event EventHandler<Device> DeviceChanged;
        public event EventHandler<Ip> IpChanged;
        public event EventHandler<Stream> StreamChanged;
        public event EventHandler<Usb> UsbChanged;
        public event EventHandler<Video> VideoChanged;
        public event EventHandler<VideoTiming> VideoTimingChanged;
        public event EventHandler<VideoWall> VideoWallChanged;

        void OnSection(string section, IDictionary<string, string> values)
        {
            // Each case creates a new model, so handlers get a separate object per reply; a
            // section name with no case is ignored.
            switch (section)
            {
                case "audio": AudioChanged?.Invoke(this, VisionaryProtocol.Fill(values, new Audio())); break;
                case "audioinfo": AudioInfoChanged?.Invoke(this, VisionaryProtocol.Fill(values, new AudioInfo())); break;
                case "device":
                    // Stored before the event is raised, so a handler reading Device sees the new
                    // values.
                    Device = VisionaryProtocol.Fill(values, new Device());
                    DeviceChanged?.Invoke(this, Device);
                    break;
                case "ip": IpChanged?.Invoke(this, VisionaryProtocol.Fill(values, new Ip())); break;
                case "stream": StreamChanged?.Invoke(this, VisionaryProtocol.Fill(values, new Stream())); break;
                case "usb": UsbChanged?.Invoke(this, VisionaryProtocol.Fill(values, new Usb())); break;
                case "video": VideoChanged?.Invoke(this, VisionaryProtocol.Fill(values, new Video())); break;
                case "videotiming": VideoTimingChanged?.Invoke(this, VisionaryProtocol.Fill(values, new VideoTiming())); break;
                case "videowall": VideoWallChanged?.Invoke(this, VisionaryProtocol.Fill(values, new VideoWall())); break;
            }
        }

        public void Register() { _protocol.Register(); }
        public void Unregister() { _protocol.Unregister(); }
        public void EnablePolling() { _protocol.EnablePolling(); }
        public void DisablePolling() { _protocol.DisablePolling(); }

        /// <summary>Decodes the stream of the encoder at this address.</summary>
        public void SetHostIpAddress(string hostIpAddress) { _protocol.Set("stream", "Host", hostIpAddress); }

        /// <summary>
        /// Sends five set lines with Enabled last, so the wall turns on after its size and position
        /// are set.
        /// </summary>
        public void ActivateVideoWall(ushort maxColumns, ushort maxRows, ushort column, ushort row) { _protocol.ActivateVideoWall(maxColumns, maxRows, column, row); }

        public void DeactivateVideoWall() { _protocol.Set("videowall", "Enabled", false); }
        public void SetOsdText(string osdText) { _protocol.Set("video", "OsdText", osdText); }
        public void SendCecCommand(string cec) { _protocol.Send("cec " + cec); }
        public void SendIr(string ir) { _protocol.Send("ir " + ir); }
        /// <summary>
        /// The key is GpioOut plus the unit number: unit 2 with true sends set device GpioOut2
        /// true.
        /// </summary>
        public void SetGpioOut(ushort unit, bool state) { _protocol.Set("device", "GpioOut" + unit, state); }
    }
}
