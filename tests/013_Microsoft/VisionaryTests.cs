/*
 * Tests the device driver as the SimplHost Host drives it against a VisionaryCodec on a loopback
 * port. Start creates a driver named v, points it at the codec and registers it. Each check waits
 * for a line the host logs for an event, matched by its leading text, so the tests depend on that
 * exact wording.
 */
using Devices;
using SimplHost;
using Xunit;

namespace Tests.ZenveVik
{
    /// <summary>013's Visionary Series 4 wrapper on the UDP client, driven as the host drives it, against the codec stand-in.</summary>
    public class VisionaryTests
    {
        static Host Start(VisionaryCodec codec)
        {
            // Start(0) lets the codec take any free port, which is read back through codec.Port.
            codec.Start(0);
            var host = new Host(null);
            host.Execute("new v ZenveVik.SimplVisionarySolutionsSeries4Driver");
            host.Execute("v.IpAddress = 127.0.0.1");
            host.Execute($"v.Port = {codec.Port}");
            host.Execute("v.Register()");
            return host;
        }

        [Fact]
        public void PollingReportsTheDeviceAndCommandsChangeIt()
        {
            using var codec = new VisionaryCodec();
            var host = Start(codec);
            Assert.NotNull(host.WaitFor("v.ConnectChanged: SimplUShortEventArgs {Value=1}"));
            // With polling on, device, stream and video timing events are reported from the
            // codec's state.
            host.Execute("v.EnablePolling()");
            Assert.NotNull(host.WaitFor("v.DeviceChanged: SimplDeviceEventArgs {DuetInstalled=0, IsEncoder=0"));
            Assert.NotNull(host.WaitFor("v.StreamChanged: SimplStreamEventArgs {Host=, Mode=Multicast, Audio=Hdmi}"));
            Assert.NotNull(host.WaitFor("v.VideoTimingChanged: SimplVideoTimingEventArgs {VideoSignalPresent=1, HdcpPresent=0, HorizontalResolution=1920"));
            host.Execute("v.SetHostIpAddress(10.1.2.3)");
            Assert.NotNull(host.WaitFor("v.StreamChanged: SimplStreamEventArgs {Host=10.1.2.3"));
            host.Execute("v.SetVideoWall(2, 2, 1, 2)");
            Assert.NotNull(host.WaitFor("Row=2, VisibleHeight=1080, VisibleWidth=1920, Enabled=1, Active=1"));
            host.Execute("v.SetOsdText(Hello room)");
            Assert.NotNull(host.WaitFor("OsdText=Hello room"));
            // The CEC and IR sends are checked on the codec afterwards, through LastCec and
            // LastIr.
            host.Execute("v.SendCec(40 04)");
            host.Execute("v.SendIr(power)");
            host.Execute("v.SetGpioOut(2)");
            Assert.NotNull(host.WaitFor("GpioOut1=0, GpioOut2=1"));
            Assert.Equal(("40 04", "power"), (codec.LastCec, codec.LastIr));
            host.Execute("v.Unregister()");
            Assert.NotNull(host.WaitFor("v.ConnectChanged: SimplUShortEventArgs {Value=0}"));
        }

        [Fact]
        public void ToggleInvertsTheReportedGpioAndNoEncoderOutputIsSetByName()
        {
            using var codec = new VisionaryCodec();
            var host = Start(codec);
            host.Execute("v.SetGpioOut(1)");
            Assert.NotNull(host.WaitFor("GpioOut1=1"));
            host.Execute("v.ToggleGpioOut(1)");
            Assert.NotNull(host.WaitFor("GpioOut1=0"));
            host.Execute("v.ToggleGpioOut(3)");
            host.Execute("v.VideoOutputWhenNoEncoder = 2");
            Assert.NotNull(host.WaitFor("Output=Slate"));
            // 7 is not taken: the property keeps 2, read by casting the host's object named v.
            host.Execute("v.VideoOutputWhenNoEncoder = 7");
            Assert.Equal(2, ((global::ZenveVik.SimplVisionarySolutionsSeries4Driver)host["v"]).VideoOutputWhenNoEncoder);
            // After output 1 is set and then toggled, the codec's device section stores GpioOut1
            // as "false".
            lock (codec.Sections) Assert.Equal("false", codec.Sections["device"]["GpioOut1"]);
        }
    }
}
