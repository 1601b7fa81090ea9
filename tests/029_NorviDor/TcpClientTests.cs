using Devices;
using SimplHost;
using Xunit;

namespace Tests.NorviDor
{
    /// <summary>029's SIMPL TCP client on the DotNetTcpClient transport, driven as the host drives it, against a TCP echo peer.</summary>
    [Collection("ProgramStop")]
    public class TcpClientTests
    {
        [Fact]
        public void ConnectsSendsReceivesAndDisconnectsOnProgramStop()
        {
            using var echo = new Echo();
            echo.Start(0);
            var host = new Host(null);
            host.Execute("new t NorviDor.SimplTcpClientDriver");
            host.Execute("t.IpAddress = localhost");
            host.Execute($"t.Port = {echo.Port}");
            host.Execute("wait 500");
            host.Execute("t.Connect()");
            Assert.NotNull(host.WaitFor("t.StatusChanged: UShortEventArgs {Value=1}"));
            Assert.NotNull(host.WaitFor("t.StatusChanged: UShortEventArgs {Value=2}"));
            Assert.NotNull(host.WaitFor("t.ConnectionChanged: UShortEventArgs {Value=1}"));
            host.Execute("t.Send(\"hello\\n\")");
            Assert.NotNull(host.WaitFor("t.DataReceived: StringEventArgs {Value=hello\\n}"));
            host.Execute("quit");
            Assert.NotNull(host.WaitFor("t.ConnectionChanged: UShortEventArgs {Value=0}"));
        }

        [Fact]
        public void ConnectionRefusedIsNotAConnection()
        {
            using var echo = new Echo();
            echo.Start(0);
            var port = echo.Port;
            echo.Dispose();
            var tcp = new Dorrorel_DotNetTcpClient.DotNetTcpClient { IpAddress = "127.0.0.1", Port = (ushort)port };
            tcp.ConnectAsync().Wait(5000);
            Assert.False(tcp.IsConnected);
            Assert.Equal(Dorrorel_Core.Interfaces.Communications.StatusCodes.ConnectionFailed, tcp.Status);
            tcp.Disconnect();
        }
    }
}
