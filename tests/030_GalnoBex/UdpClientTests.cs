/*
 * Two facts drive the UDP client driver through Host commands: one against a local UdpEcho peer,
 * following status, connection and echoed data from connect to disconnect, and one with no port
 * set, checking the status raised for an incomplete setup.
 */
using Devices;
using SimplHost;
using Xunit;

namespace Tests.GalnoBex
{
    /// <summary>030's SIMPL UDP client on the DotNetUdpClient transport, driven as the host drives it, against a UDP echo peer.</summary>
    public class UdpClientTests
    {
        [Fact]
        public void ConnectsSendsReceivesAndDisconnects()
        {
            using var echo = new UdpEcho();
            echo.Start(0);
            var host = new Host(null);
            host.Execute("new u GalnoBex.SimplUdpClientDriver");
            host.Execute("u.IpAddress = 127.0.0.1");
            host.Execute($"u.Port = {echo.Port}");
            host.Execute("u.Connect()");
            Assert.NotNull(host.WaitFor("u.StatusChanged: UShortEventArgs {Value=2}"));
            Assert.NotNull(host.WaitFor("u.ConnectionChanged: UShortEventArgs {Value=1}"));
            host.Execute("u.Send(ping)");
            // The peer sends the datagram back, so the same text must arrive as DataReceived.
            Assert.NotNull(host.WaitFor("u.DataReceived: StringEventArgs {Value=ping}"));
            host.Execute("u.Disconnect()");
            // Disconnect is expected to give status 3 followed by connection 0.
            Assert.NotNull(host.WaitFor("u.StatusChanged: UShortEventArgs {Value=3}"));
            Assert.NotNull(host.WaitFor("u.ConnectionChanged: UShortEventArgs {Value=0}"));
        }

        [Fact]
        public void ConnectWithoutPortReportsIncompleteConfiguration()
        {
            var host = new Host(null);
            host.Execute("new u GalnoBex.SimplUdpClientDriver");
            host.Execute("u.IpAddress = 127.0.0.1");
            // No Port is set before Connect; status 4 is expected, and the DoesNotContain check
            // below makes sure no connection was ever reported.
            host.Execute("u.Connect()");
            Assert.NotNull(host.WaitFor("u.StatusChanged: UShortEventArgs {Value=4}"));
            Assert.DoesNotContain("u.ConnectionChanged: UShortEventArgs {Value=1}", host.Lines);
        }
    }
}
