/*
 * Facts drive the display driver through Host commands against a SonyDisplay peer on a free local
 * port, checking the Power, Audio, Video, Input and connection events the host records. Register
 * is the shared setup: it points the driver at the peer, registers, and waits for connection
 * status 2 and the first power report, so each fact begins connected with the display off. The
 * later facts cover a peer restart on the same port and a command the peer refuses.
 */
using Devices;
using SimplHost;
using Xunit;

namespace Tests.TalteTix
{
    /// <summary>027's display wrapper on the TCP client and the simple IP driver, as the host drives it, against the display stand-in.</summary>
    public class SonyDisplayTests
    {
        static Host Register(SonyDisplay display)
        {
            var host = new Host(null);
            host.Execute("new d TalteTix.SimplSonyDisplaySimpleIpControlDriver");
            host.Execute("d.IpAddress = 127.0.0.1");
            host.Execute($"d.Port = {display.Port}");
            host.Execute("d.Register()");
            Assert.NotNull(host.WaitFor("d.ConnectionStatusChanged: SimplUShortEventArgs {Value=2}"));
            Assert.NotNull(host.WaitFor("d.PowerChanged: SimplPowerEventArgs {IsOff=1, IsOn=0, IsPoweringOff=0, IsPoweringOn=0}"));
            return host;
        }

        [Fact]
        public void PowerVolumeMutesAndInputReachTheDisplayAndItsAnswersDriveTheEvents()
        {
            using var display = new SonyDisplay();
            // Start(0) lets the system pick a free port, which display.Port then holds for the
            // driver.
            display.Start(0);
            var host = Register(display);
            host.Execute("d.PowerOn()");
            // PowerOn is expected to pass through a powering-on event before the on event.
            Assert.NotNull(host.WaitFor("d.PowerChanged: SimplPowerEventArgs {IsOff=0, IsOn=0, IsPoweringOff=0, IsPoweringOn=1}"));
            Assert.NotNull(host.WaitFor("d.PowerChanged: SimplPowerEventArgs {IsOff=0, IsOn=1, IsPoweringOff=0, IsPoweringOn=0}"));
            host.Execute("d.SetAudioLevel(35)");
            Assert.NotNull(host.WaitFor("d.AudioChanged: SimplAudioEventArgs {AudioIsMuted=0, AudioLevel=35}"));
            host.Execute("d.MuteToggle()");
            Assert.NotNull(host.WaitFor("d.AudioChanged: SimplAudioEventArgs {AudioIsMuted=1, AudioLevel=35}"));
            host.Execute("d.MuteVideo()");
            Assert.NotNull(host.WaitFor("d.VideoChanged: SimplVideoEventArgs {VideoIsMuted=1}"));
            host.Execute("d.SetInputHdmi2()");
            Assert.NotNull(host.WaitFor("d.InputChanged: SimplInputEventArgs {OnHdmi1=0, OnHdmi2=1}"));
            // Get reads the peer's stored value, so these checks show the commands reached the
            // display, not only that events fired.
            Assert.Equal(35, display.Get("VOLU"));
            Assert.Equal(100000002, display.Get("INPT"));
            // WaitFor searches from this index on, so the identical off line recorded during
            // Register cannot satisfy the wait.
            var from = host.Lines.Count;
            display.Command("POWR 0");
            Assert.NotNull(host.WaitFor("d.PowerChanged: SimplPowerEventArgs {IsOff=1, IsOn=0, IsPoweringOff=0, IsPoweringOn=0}", 5000, from));
        }

        [Fact]
        public void AfterTheDisplayRestartsItsStateIsAskedAgainAndACommandSentWhileItWasDownIsNotTakenForAnAnswer()
        {
            // No using here, because this peer is disposed partway through the fact to take the
            // display away.
            var display = new SonyDisplay();
            display.Start(0);
            var host = Register(display);
            host.Execute("d.PowerOn()");
            Assert.NotNull(host.WaitFor("d.PowerChanged: SimplPowerEventArgs {IsOff=0, IsOn=1, IsPoweringOff=0, IsPoweringOn=0}"));
            display.Dispose();
            Assert.NotNull(host.WaitFor("d.ConnectChanged: SimplUShortEventArgs {Value=0}"));
            host.Execute("d.PowerOff()");
            using var restarted = new SonyDisplay();
            // The restarted peer is set to power on before it starts, so an on event after
            // reconnect must come from asking it again.
            restarted.Command("POWR 1");
            // Reusing the first peer's port lets the driver, whose settings are unchanged,
            // reconnect to the new peer.
            restarted.Start(display.Port);
            var from = host.Lines.Count;
            // Counting only lines after the restart keeps the earlier connect and on events from
            // matching.
            Assert.NotNull(host.WaitFor("d.ConnectChanged: SimplUShortEventArgs {Value=1}", 15000, from));
            Assert.NotNull(host.WaitFor("d.PowerChanged: SimplPowerEventArgs {IsOff=0, IsOn=1, IsPoweringOff=0, IsPoweringOn=0}", 5000, from));
            host.Execute("d.PowerOff()");
            Assert.NotNull(host.WaitFor("d.PowerChanged: SimplPowerEventArgs {IsOff=1, IsOn=0, IsPoweringOff=0, IsPoweringOn=0}", 5000, from));
            host.Execute("d.Unregister()");
        }

        [Fact]
        public void ARefusedCommandChangesNothingAndUnregisterDisconnects()
        {
            using var display = new SonyDisplay();
            display.Start(0);
            var host = Register(display);
            host.Execute("d.SetAudioLevel(35)");
            // The pause gives the command time to reach the peer and any reply time to come back
            // before the checks.
            host.Execute("wait 300");
            // Unlike the first fact, the display is never powered on here, and the volume is
            // expected to stay at 20.
            Assert.Equal(20, display.Get("VOLU"));
            Assert.DoesNotContain("d.AudioChanged: SimplAudioEventArgs {AudioIsMuted=0, AudioLevel=35}", host.Lines);
            host.Execute("d.Unregister()");
            Assert.NotNull(host.WaitFor("d.ConnectChanged: SimplUShortEventArgs {Value=0}"));
            // The refusal must pass without the host recording any line that starts with error.
            Assert.DoesNotContain(host.Lines, l => l.StartsWith("error"));
        }
    }
}
