/*
 * Facts drive two drivers with no network: the test plays the socket side by calling the External
 * members directly and reads what each driver sends from its ExternalTransmitChanged lines. The
 * camera facts feed a welcome, OK replies, a first reply with no welcome and status 9, checking
 * that commands go out one at a time. The router fact checks that a route first asks for a
 * connection and sends its crosspoint only after connect feedback arrives.
 */
using SimplHost;
using Xunit;

namespace Tests.RalleTia
{
    /// <summary>021's SIMPL socket adapter under 034 (RoboShot camera, 017) and 032 (RossTalk router, 018), as the host drives them.</summary>
    public class AdapterTests
    {
        [Fact]
        public void CameraCommandsGoOutOneAtATimeEachWaitingForOk()
        {
            var host = new Host(null);
            host.Execute("new c RalleTia.SimplVaddioRoboShotDriver");
            host.Execute("c.Register()");
            // Contains rather than WaitFor: the connect request must already be recorded by the
            // time Register returns.
            Assert.Contains("c.ExternalConnectChanged: SimplUShortEventArgs {Value=1}", host.Lines);
            host.Execute("c.ExternalConnectFeedback(1)");
            host.Execute("c.ExternalStatus(0)");
            // The welcome reply comes first; the second fact shows that any other first reply
            // disconnects the driver.
            host.Execute("c.ExternalReceived(\"Welcome admin\\r\\n> \")");
            host.Execute("c.PanUp()");
            Assert.NotNull(host.WaitFor("c.ExternalTransmitChanged: SimplStringEventArgs {Value=camera tilt up}"));
            host.Execute("c.ExternalReceived(\"OK\\r\\n> \")");
            host.Execute("c.PanStop()");
            Assert.NotNull(host.WaitFor("c.ExternalTransmitChanged: SimplStringEventArgs {Value=camera pan stop}"));
            // PanStop sends two commands, and the second is expected to stay held for 200 ms until
            // an OK answers the first.
            Assert.Null(host.WaitFor("c.ExternalTransmitChanged: SimplStringEventArgs {Value=camera tilt stop}", 200));
            host.Execute("c.ExternalReceived(\"OK\\r\\n> \")");
            Assert.NotNull(host.WaitFor("c.ExternalTransmitChanged: SimplStringEventArgs {Value=camera tilt stop}"));
        }

        [Fact]
        public void CameraDisconnectsOnceWhenTheFirstReplyIsNoWelcome()
        {
            var host = new Host(null);
            host.Execute("new c RalleTia.SimplVaddioRoboShotDriver");
            host.Execute("c.Register()");
            host.Execute("c.ExternalConnectFeedback(1)");
            host.Execute("c.ExternalStatus(0)");
            host.Execute("c.ExternalReceived(\"OK\\r\\n> \")");
            Assert.NotNull(host.WaitFor("c.ExternalConnectChanged: SimplUShortEventArgs {Value=0}"));
            host.Execute("wait 700");
            // After 700 ms there must still be exactly one disconnect line, so the driver does not
            // repeat it.
            Assert.Single(host.Lines, l => l == "c.ExternalConnectChanged: SimplUShortEventArgs {Value=0}");
        }

        [Fact]
        public void CameraIgnoresCommandsAfterTheLinkIsLost()
        {
            var host = new Host(null);
            host.Execute("new c RalleTia.SimplVaddioRoboShotDriver");
            host.Execute("c.Register()");
            host.Execute("c.ExternalConnectFeedback(1)");
            host.Execute("c.ExternalStatus(0)");
            host.Execute("c.ExternalReceived(\"Welcome admin\\r\\n> \")");
            host.Execute("c.ExternalStatus(9)");
            host.Execute("c.PanUp()");
            // After status 9, PanUp is expected to send nothing within 500 ms.
            Assert.Null(host.WaitFor("{Value=camera tilt up}", 500));
        }

        [Fact]
        public void RouterRouteConnectsThenSendsTheCrosspoint()
        {
            var host = new Host(null);
            host.Execute("new r DaldaRix.SimplRossTalkDriver");
            host.Execute("r.PanelId = 2");
            host.Execute("r.Route(5, 3)");
            // Route alone raises the connect request; the crosspoint text follows the feedback and
            // carries PanelId 2 as I:2, source 5 as S:5 and destination 3 as D:3.
            Assert.NotNull(host.WaitFor("r.ExternalConnectChanged: UShortEventArgs {Value=1}"));
            host.Execute("r.ExternalConnectFeedback(1)");
            Assert.NotNull(host.WaitFor("r.ExternalTransmitChanged: StringEventArgs {Value=XPT I:2 S:5 D:3 L:1\\r\\n}"));
        }
    }
}
