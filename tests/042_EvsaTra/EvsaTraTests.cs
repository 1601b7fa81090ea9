using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Devices;
using EvsaTra;
using EvsaTra.Components;
using EvsaTra.Transport;
using Xunit;
using ZENLETIX.SimplSharp.Library.Components.Common;

namespace Tests.EvsaTra
{
    /// <summary>The loudspeaker driver (042) against the loudspeaker stand-in on UDP 17221 (the port the driver uses).</summary>
    public class EvsaTraTests
    {
        [Fact]
        public void ConnectFeedsStatusFirmwareSerialAndMacReportsPowerCheckChangesOnceAndLinkLoss()
        {
            var events = new List<string>();
            // Driver events arrive on other threads, so every write here and every read in the
            // seen check takes the same lock on the list.
            Action<string> add = s => { lock (events) events.Add(s); };
            Func<string, bool> seen = s => { lock (events) return events.Contains(s); };
            var speaker = new DanteLoudspeaker();
            speaker.Start(17221);

            var processor = new CommandProcessor();
            var ready = new ManualResetEventSlim();
            processor.OnReady += (s, e) => ready.Set();
            processor.OnCommunicationChange += (s, e) => add("link " + e.Payload);
            processor.Configure(42, "127.0.0.1");
            var status = new MasterStatusComponent();
            status.OnMacChange += (s, e) => add("mac " + e.Payload);
            status.OnMCUFWVersionChange += (s, e) => add("fw " + e.Payload);
            status.OnSerialNumberChange += (s, e) => add("serial " + e.Payload);
            status.OnPowerCheckChange += (s, e) => add("5V bad " + e.Payload.Voltage5VBad);
            status.Configure(42);
            // Connect is only called once OnReady has fired, and the 15 second wait covers the
            // processor's start-up.
            Assert.True(ready.Wait(15000));

            processor.Connect();
            // Each string is built by one of the handlers above: "link 1" comes from
            // OnCommunicationChange and "5V bad 0" from the first power-check report.
            var expected = new[] { "link 1", "mac 00:1B:DE:12:34:56", "fw 1.04.02", "serial EV1234567", "5V bad 0" };
            Assert.True(SpinWait.SpinUntil(() => expected.All(seen), 10000), string.Join("; ", events));

            // Two polls that find the same power-check bits raise no event; a change raises one.
            int statusReplies = 0;
            speaker.Log += l => { if (l.StartsWith(">> ") && l.Substring(3 + 27 * 3, 2) == "83") Interlocked.Increment(ref statusReplies); };
            ((IPollable)processor).Poll();
            ((IPollable)processor).Poll();
            // Both polls must be answered before the change below, so any event they raised would
            // already be in the list.
            Assert.True(SpinWait.SpinUntil(() => statusReplies >= 2, 10000));
            speaker.Command("powercheck FE");
            ((IPollable)processor).Poll();
            Assert.True(SpinWait.SpinUntil(() => seen("5V bad 1"), 10000));
            // Exactly two power-check events must appear, in this order: one from connecting and
            // one from the change. The two identical polls added none.
            lock (events) Assert.Equal(new[] { "5V bad 0", "5V bad 1" }, events.Where(e => e.StartsWith("5V bad")));

            speaker.Dispose();
            ((IPollable)processor).Poll();
            Assert.True(SpinWait.SpinUntil(() => seen("link 0"), 10000));
            processor.Disconnect();
            ((IDisposable)processor).Dispose();
        }

        [Fact]
        public void ATransportConnectedAgainRightAfterADisconnectStillReceives()
        {
            // Port 0 lets the system pick a free port, which is read back for Configure. The
            // receive timeout keeps Receive from blocking the test forever.
            using var device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            device.Client.ReceiveTimeout = 5000;
            var transport = new UDPTransport();
            var received = new ManualResetEventSlim();
            transport.DataReceived += (s, d) => received.Set();
            transport.Configure("127.0.0.1", (ushort)((IPEndPoint)device.Client.LocalEndPoint).Port);
            transport.Connect();
            // The pauses give each Connect time to start listening before the next step.
            Thread.Sleep(200);
            transport.Disconnect();
            transport.Connect();
            Thread.Sleep(200);

            transport.SendMessage(new byte[] { 1 });
            IPEndPoint from = null;
            // Receive fills from with the transport's sending endpoint, so the reply goes back to
            // the socket the reconnected transport listens on.
            device.Receive(ref from);
            device.Send(new byte[] { 2 }, 1, from);
            Assert.True(received.Wait(5000));
            Assert.True(transport.IsListening);
            transport.Disconnect();
        }

        [Fact]
        public void ATcpTransportConnectsAgainAfterADisconnect()
        {
            // Port 0 picks a free port, and each Connect of the transport shows up as one accepted
            // client.
            var device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            var transport = new TCPTransport();
            var received = new ManualResetEventSlim();
            transport.DataReceived += (s, d) => received.Set();
            transport.Configure("127.0.0.1", (ushort)((IPEndPoint)device.LocalEndpoint).Port, "", "");
            transport.Connect();
            // Accepting the first connection here leaves the second Connect below with its own
            // accept.
            using var first = device.AcceptTcpClient();
            Thread.Sleep(200);
            transport.Disconnect();
            transport.Connect();
            // This client belongs to the reconnected transport, and the exchange below goes
            // through it.
            using var peer = device.AcceptTcpClient();
            Thread.Sleep(200);

            transport.SendMessage("a");
            // ReadByte returns an int: 97 for 'a', or -1 if the stream had ended.
            Assert.Equal('a', peer.GetStream().ReadByte());
            peer.GetStream().WriteByte((byte)'b');
            Assert.True(received.Wait(5000));
            Assert.True(transport.IsConnected());
            transport.Disconnect();
            device.Stop();
        }
    }
}
