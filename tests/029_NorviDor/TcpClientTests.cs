/*
 * Facts drive the TCP client driver through Host commands against an Echo peer that sends back
 * what it receives, checking StatusChanged, ConnectionChanged and DataReceived lines. Connect sets
 * address and port, pauses 500 ms, then connects. The second fact aims the driver at a port just
 * freed so the connect is refused, then moves it to the live peer. The Collection attribute keeps
 * xUnit from running this class in parallel with others of that collection.
 */
using Devices;
using SimplHost;
using Xunit;

namespace Tests.NorviDor
{
    /// <summary>029's SIMPL TCP client on the DotNetTcpClient transport, driven as the host drives it, against a TCP echo peer.</summary>
    [Collection("ProgramStop")]
    public class TcpClientTests
    {
        static Host Connect(int port)
        {
            var host = new Host(null);
            host.Execute("new t NorviDor.SimplTcpClientDriver");
            host.Execute("t.IpAddress = localhost");
            host.Execute($"t.Port = {port}");
            host.Execute("wait 500");
            host.Execute("t.Connect()");
            return host;
        }

        [Fact]
        public void ConnectsSendsReceivesAndDisconnectsOnProgramStop()
        {
            using var echo = new Echo();
            echo.Start(0);
            var host = Connect(echo.Port);
            // A connect is expected to report status 1 and then status 2 before the connection
            // itself is reported.
            Assert.NotNull(host.WaitFor("t.StatusChanged: UShortEventArgs {Value=1}"));
            Assert.NotNull(host.WaitFor("t.StatusChanged: UShortEventArgs {Value=2}"));
            Assert.NotNull(host.WaitFor("t.ConnectionChanged: UShortEventArgs {Value=1}"));
            host.Execute("t.Send(\"hello\\n\")");
            // The echo returns the text unchanged, so the same string must come back as
            // DataReceived.
            Assert.NotNull(host.WaitFor("t.DataReceived: StringEventArgs {Value=hello\\n}"));
            // quit stops the program in the host, and the driver is then expected to report the
            // connection lost without any Disconnect call.
            host.Execute("quit");
            Assert.NotNull(host.WaitFor("t.ConnectionChanged: UShortEventArgs {Value=0}"));
        }

        [Fact]
        public void StatusIsFaultedOnARefusedConnectAndDisconnectedOnDisconnect()
        {
            using var echo = new Echo();
            echo.Start(0);
            // This Echo is started and disposed only to obtain a port on which nothing listens, so
            // the connect to it is refused.
            var closed = new Echo();
            closed.Start(0);
            var closedPort = closed.Port;
            closed.Dispose();
            var host = Connect(closedPort);
            Assert.NotNull(host.WaitFor("t.StatusChanged: UShortEventArgs {Value=8}"));
            host.Execute("t.Disconnect()");
            host.Execute($"t.Port = {echo.Port}");
            host.Execute("wait 300");
            host.Execute("t.Connect()");
            Assert.NotNull(host.WaitFor("t.StatusChanged: UShortEventArgs {Value=2}"));
            host.Execute("t.Disconnect()");
            // A plain Disconnect is expected to give status 4, unlike the 8 of the refused
            // connect.
            Assert.NotNull(host.WaitFor("t.StatusChanged: UShortEventArgs {Value=4}"));
        }
    }
}
