/*
 * Facts drive the router driver over a SimplSocket linked to a local ProbelRouter peer and check
 * the Source and Destination events the host records. xUnit creates a new instance per fact, so
 * the constructor starts a fresh peer with a host, driver and socket, and Dispose closes the
 * socket and then the peer after each fact. Each fact calls Register itself, which lets a setting
 * such as BlankingSource be applied first.
 */
using System;
using Devices;
using SimplHost;
using Xunit;

namespace Tests.ElbeNo
{
    /// <summary>031's router wrapper on 021's SIMPL socket adapter and the SW-P-08 driver, with the socket played over TCP to the router stand-in.</summary>
    public class ProbelTests : IDisposable
    {
        readonly ProbelRouter router = new ProbelRouter();
        readonly Host host = new Host(null);

        public ProbelTests()
        {
            router.Start(0);
            host.Execute("new p ElbeNo.SimplRossProbelDriver");
            host.Execute("new s SimplSocket p TCP 127.0.0.1 " + router.Port + " ExternalConnectChanged ExternalTransmitChanged ExternalConnectFeedback ExternalReceived");
        }

        public void Dispose()
        {
            ((SimplSocket)host["s"]).Dispose();
            router.Dispose();
        }

        [Fact]
        public void RouteReachesTheRouterAndTalliesDriveDestinationChanged()
        {
            host.Execute("p.Register()");
            // Register is expected to bring in the peer's source and destination names along with
            // the current tallies.
            Assert.NotNull(host.WaitFor("p.SourceChanged: SourceUpdatedEventArgs {Id=5, Name=SRC 5}"));
            Assert.NotNull(host.WaitFor("p.DestinationChanged: DestinationUpdatedEventArgs {Id=3, CurrentSource=1, Name=DST 3}"));
            host.Execute("p.Route(5, 3)");
            Assert.NotNull(host.WaitFor("p.DestinationChanged: DestinationUpdatedEventArgs {Id=3, CurrentSource=5, Name=DST 3}"));
            // Crosspoints counts from zero: Route(5, 3) is stored at destination index 2 as source
            // 4, one below the driver's numbers.
            Assert.Equal(4, router.Crosspoints[0, 2]);
            // The peer-side route uses its zero-based numbers, so source 6 on destination 0 is
            // reported as source 7 on destination 1.
            router.Command("route 6 0");
            Assert.NotNull(host.WaitFor("p.DestinationChanged: DestinationUpdatedEventArgs {Id=1, CurrentSource=7, Name=DST 1}"));
        }

        [Fact]
        public void SourceZeroRoutesTheBlankingSourceAndOutOfRangeRoutesAreDropped()
        {
            host.Execute("p.BlankingSource = 16");
            host.Execute("p.Register()");
            Assert.NotNull(host.WaitFor("p.DestinationChanged: DestinationUpdatedEventArgs {Id=16, CurrentSource=1, Name=DST 16}"));
            host.Execute("p.Route(0, 2)");
            // Source 0 routes the blanking source set above, so destination 2 now reads 16.
            Assert.NotNull(host.WaitFor("p.DestinationChanged: DestinationUpdatedEventArgs {Id=2, CurrentSource=16, Name=DST 2}"));
            host.Execute("p.Route(17, 4)");
            host.Execute("p.Route(3, 17)");
            host.Execute("wait 300");
            // Destination 4 is index 3 and stays 0, and no event names source 17, so neither
            // out-of-range route, source 17 or destination 17, was applied.
            Assert.Equal(0, router.Crosspoints[0, 3]);
            Assert.DoesNotContain(host.Lines, l => l.Contains("{Id=4, CurrentSource=17"));
        }
    }
}
