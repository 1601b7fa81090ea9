/*
 * Facts run the player driver with a SimplSocket that carries its signals over TCP to a local
 * BluRayPlayer peer, checking the PowerStatus and PlayerState events the host records. Start
 * creates both objects, connects the socket, waits for the first power report and hands the socket
 * back, so each fact can dispose it before the peer. One fact powers on and checks keys, time
 * updates and the tray; the other checks that play and tray keys are ignored while off.
 */
using Devices;
using SimplHost;
using Xunit;

namespace Tests.VelroLix
{
    /// <summary>028's player wrapper on the ushort SIMPL adapter and the player driver, with the socket played over TCP to the player stand-in.</summary>
    public class BluRayTests
    {
        static Host Start(BluRayPlayer player, out SimplSocket socket)
        {
            var host = new Host(null);
            host.Execute("new b VelroLix.SimplTascamBdMp4KbluRayDriver");
            // The socket is bound to driver b, and the four trailing names are the driver members
            // it links to.
            host.Execute("new s SimplSocket b TCP 127.0.0.1 " + player.Port + " ComDriverConnectChanged ComDriverTransmitChanged ComDriverConnectFeedback ComDriverReceived");
            host.Execute("s.Connect()");
            // The indexer returns the object that the new command created, cast so the caller can
            // dispose it.
            socket = (SimplSocket)host["s"];
            Assert.NotNull(host.WaitFor("b.PowerStatusChanged: SimplPowerStatusEventArgs {IsPoweredOn=0, IsPoweredOff=1, IsPoweringOn=0, IsPoweringOff=0}"));
            return host;
        }

        [Fact]
        public void PowerKeysAndTrayReachThePlayerAndItsStatusDrivesPlayerState()
        {
            using var player = new BluRayPlayer();
            player.Start(0);
            var host = Start(player, out var socket);
            // This block ends before the player's using does, so the socket closes while the peer
            // still runs.
            using (socket)
            {
                host.Execute("b.PowerOn()");
                Assert.NotNull(host.WaitFor("b.PowerStatusChanged: SimplPowerStatusEventArgs {IsPoweredOn=0, IsPoweredOff=0, IsPoweringOn=1, IsPoweringOff=0}"));
                Assert.NotNull(host.WaitFor("b.PowerStatusChanged: SimplPowerStatusEventArgs {IsPoweredOn=1, IsPoweredOff=0, IsPoweringOn=0, IsPoweringOff=0}"));
                host.Execute("b.PressPlay()");
                Assert.NotNull(host.WaitFor("MediaStatus=BD, "));
                // WaitFor returns the matched line, so Contains checks another field of that same
                // event.
                Assert.Contains("TransportStatus=Play", host.WaitFor("b.PlayerStateChanged: SimplPlayerStateEventArgs {ChapterCount=0, TimeRemaining=00:00:00, MediaStatus=BD"));
                host.Execute("b.EnableTimeElapsedUpdates()");
                // The prefix stops at 01:59: so that any seconds value in the remaining time
                // matches.
                Assert.NotNull(host.WaitFor("b.PlayerStateChanged: SimplPlayerStateEventArgs {ChapterCount=12, TimeRemaining=01:59:"));
                Assert.Contains("TitleCount=3, TitleCurrent=1", host.WaitFor("ChapterCount=12, TimeRemaining=01:59:"));
                host.Execute("b.DisableTimeElapsedUpdates()");
                host.Execute("b.PressTopMenu()");
                host.Execute("b.PressOpenTray()");
                Assert.NotNull(host.WaitFor("MediaStatus=TrayOpen"));
                // These read the peer's own record of the last key and the media state, so the
                // commands are seen arriving, not only reported.
                Assert.Equal("TM", player.LastKey);
                Assert.Equal("OP", player.Media);
            }
        }

        [Fact]
        public void WhileOffOnlyPowerIsTakenAndNoStatusIsReported()
        {
            using var player = new BluRayPlayer();
            player.Start(0);
            var host = Start(player, out var socket);
            using (socket)
            {
                host.Execute("b.PressPlay()");
                host.Execute("b.PressOpenTray()");
                host.Execute("wait 300");
                // Transport and Media keep the values they had after Start, so neither key was
                // acted on while the player was off.
                Assert.Equal("ST", player.Transport);
                Assert.Equal("BD", player.Media);
                Assert.DoesNotContain(host.Lines, l => l.StartsWith("b.PlayerStateChanged"));
            }
        }
    }
}
