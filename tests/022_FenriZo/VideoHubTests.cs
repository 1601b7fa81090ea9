/*
 * Tests the video hub driver as the SimplHost Host drives it against a VideoHub on a loopback
 * port. Register creates a named driver, connects it and waits for the connect event and output
 * 16's routing, so each test starts from a fully reported hub. Ports in commands and events count
 * from 1, while the hub's Routing and OutputLabels arrays count from 0.
 */
using System.Collections.Generic;
using Devices;
using SimplHost;
using Xunit;

namespace Tests.FenriZo
{
    /// <summary>022's video hub wrapper on the TCP client and the hub driver, as the host drives it, against the hub stand-in.</summary>
    public class VideoHubTests
    {
        static Host Register(VideoHub hub, string name = "v")
        {
            var host = new Host(null);
            host.Execute($"new {name} FenriZo.SimplBlackMagicDesignVideoHubDriver");
            host.Execute($"{name}.IpAddress = 127.0.0.1");
            host.Execute($"{name}.Port = {hub.Port}");
            host.Execute($"{name}.Register()");
            Assert.NotNull(host.WaitFor($"{name}.ConnectChanged: SimplUShortEventArgs {{Value=1}}"));
            Assert.NotNull(host.WaitFor($"{name}.RoutingChanged: VideoHubRoutingChangedEventArgs {{Index1InputPort=16, Index1OutputPort=16}}"));
            return host;
        }

        [Fact]
        public void RefreshRouteLockAndLabelReachTheHubAndComeBackAsEvents()
        {
            using var hub = new VideoHub();
            hub.Start(0);
            var host = Register(hub);
            // Waits start from the line count before RefreshAll, so events logged during Register
            // cannot satisfy them.
            var from = host.Lines.Count;
            host.Execute("v.RefreshAll()");
            Assert.NotNull(host.WaitFor("v.DeviceInfoChanged: DeviceInfoChangedEventArgs {VideoInputCount=16, VideoOutputCount=16, FriendlyName=Test Hub", 5000, from));
            Assert.NotNull(host.WaitFor("v.InputLabelChanged: InputLabelChangedEventArgs {Index1Port=1, Label=Input 1}", 5000, from));
            Assert.NotNull(host.WaitFor("v.LockChanged: LockedOutputChangedEventArgs {Index1Port=16, Status=Unlocked}", 5000, from));
            Assert.NotNull(host.WaitFor("v.RoutingChanged: VideoHubRoutingChangedEventArgs {Index1InputPort=1, Index1OutputPort=1}", 5000, from));
            host.Execute("v.Route(3, 5)");
            Assert.NotNull(host.WaitFor("v.RoutingChanged: VideoHubRoutingChangedEventArgs {Index1InputPort=5, Index1OutputPort=3}", 5000, from));
            // Route(3, 5) puts input 5 on output 3. The hub stores this at index 2 as 4, both
            // counted from zero.
            Assert.Equal(4, hub.Routing[2]);
            host.Execute("v.LockOutput(2)");
            Assert.NotNull(host.WaitFor("v.LockChanged: LockedOutputChangedEventArgs {Index1Port=2, Status=Owned}", 5000, from));
            host.Execute("v.SetOutputLabel(1, Stage)");
            Assert.NotNull(host.WaitFor("v.OutputLabelChanged: OutputLabelChangedEventArgs {Index1Port=1, Label=Stage}", 5000, from));
            Assert.Equal("Stage", hub.OutputLabels[0]);
            host.Execute("v.Unregister()");
        }

        [Fact]
        public void AnOutputLockedByAnotherClientIsNotRoutedAndOutOfRangePortsAreNotSent()
        {
            using var hub = new VideoHub();
            var received = new List<string>();
            hub.Log += l => { lock (received) received.Add(l); };
            hub.Start(0);
            var other = Register(hub, "a");
            other.Execute("a.LockOutput(4)");
            Assert.NotNull(other.WaitFor("a.LockChanged: LockedOutputChangedEventArgs {Index1Port=4, Status=Owned}"));
            // A second driver sees output 4 as Locked, while the driver that locked it sees Owned.
            var host = Register(hub);
            Assert.NotNull(host.WaitFor("v.LockChanged: LockedOutputChangedEventArgs {Index1Port=4, Status=Locked}"));
            host.Execute("v.Route(4, 9)");
            // Ports 17 and 0 lie outside 1 to 16, so these routes are not sent. The log check
            // finds no routing line for output 16 or 65535, the zero-based values they would give.
            host.Execute("v.Route(17, 1)");
            host.Execute("v.Route(0, 1)");
            host.Execute("wait 500");
            // Output 4 still carries input 4 (3 at index 3), because the hub answered the locked
            // route with NAK.
            Assert.Equal(3, hub.Routing[3]);
            lock (received)
            {
                Assert.Contains(">> NAK", received);
                Assert.DoesNotContain(received, l => l.StartsWith("<< VIDEO OUTPUT ROUTING:\n16 ") || l.StartsWith("<< VIDEO OUTPUT ROUTING:\n65535 "));
            }
            other.Execute("a.Unregister()");
            host.Execute("v.Unregister()");
        }
    }
}
