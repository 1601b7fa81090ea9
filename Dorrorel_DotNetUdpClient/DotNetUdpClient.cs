/*
 * Opens one UDP socket per Connect, bound to a free local port of the peer's address family and
 * aimed at the peer. A receive loop on the thread pool raises DataReceived for each datagram until
 * Disconnect cancels it. There is no handshake, so Connected means only that the socket is open.
 * _client and _run are guarded by _lock, and Send takes the current client under the lock and
 * sends outside it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dorrorel_Core.Functions;
using Dorrorel_Core.Interfaces.Communications;

namespace Dorrorel_DotNetUdpClient
{
    /// <summary>
    /// A UDP link to one peer (IpAddress:Port): Connect opens a local socket (a free port) aimed at the peer and listens for its
    /// datagrams; text goes out and comes in as Latin-1. Status codes raised: Connecting, Connected, ConnectFailed,
    /// Disconnected, ConfigurationIncomplete, AddressResolutionFailed.
    /// </summary>
    public class DotNetUdpClient : DorrorelCommunicationBase
    {
        static readonly Encoding Latin1 = Encoding.Latin1;
        readonly object _lock = new object();
        UdpClient _client;
        /// <summary>
        /// Cancelled by Disconnect to stop the receive loop; each Connect creates a new one.
        /// </summary>
        CancellationTokenSource _run;

        public string IpAddress { get; set; }
        public ushort Port { get; set; }

        /// <summary>Looks the name up (DNS) in the background and then sets IpAddress.</summary>
        public void ResolveHostname(string hostName)
        {
            var resolver = new FenmeVan.ResolveHostnameDriver();
            if (ClassLogger != null) resolver.ClassLogger = ClassLogger;
            ResolveInBackground(hostName, resolver.ResolveHostname, address => IpAddress = address, StatusCodes.AddressResolutionFailed);
        }

        public override void Connect()
        {
            UdpClient client;
            CancellationTokenSource run;
            lock (_lock)
            {
                // A socket is already open, so a second Connect does nothing and raises no status.
                if (_client != null) return;
                // Port 0 counts as unset, because a peer cannot be reached on port 0.
                if (string.IsNullOrEmpty(IpAddress) || Port == 0)
                {
                    ErrorMessage = "Address or port not set";
                    SetStatus(StatusCodes.ConfigurationIncomplete);
                    return;
                }
                // Raised while _lock is held, so a handler that calls Connect, Disconnect or Send
                // from another thread waits until this block ends.
                SetStatus(StatusCodes.Connecting);
                try
                {
                    // IPAddress.Parse accepts only a literal address. A host name throws here and
                    // is reported as ConnectFailed, so ResolveHostname must have set IpAddress
                    // first.
                    var remote = IPAddress.Parse(IpAddress);
                    // Port 0 lets the OS choose a free local port; an IPv6 peer is bound on
                    // IPv6Any and any other peer on Any.
                    client = new UdpClient(new IPEndPoint(remote.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0));
                    // Connect on a UDP socket sends nothing. It sets the default destination for
                    // Send and limits received datagrams to this peer.
                    client.Connect(remote, Port);
                }
                catch (Exception ex)
                {
                    ErrorMessage = ex.Message;
                    ClassLogger?.Error("UDP link to {Address}:{Port} failed: {Error}", IpAddress, Port, ex.Message);
                    SetStatus(StatusCodes.ConnectFailed);
                    return;
                }
                _client = client;
                _run = run = new CancellationTokenSource();
            }
            ErrorMessage = "";
            SetConnected(true);
            SetStatus(StatusCodes.Connected);
            // The token comes from this Connect's own source, so a Disconnect followed by a new
            // Connect stops only this loop.
            Task.Run(() => Receive(client, run.Token));
        }

        public override Task ConnectAsync() { Connect(); return Task.CompletedTask; }

        async Task Receive(UdpClient client, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // On Disconnect, the token or the disposed socket ends this call with an
                    // exception that is not a SocketException; the last catch then ends the loop.
                    var result = await client.ReceiveAsync(token);
                    ClassLogger?.Verbose("Received: [{Message}]", TextFunctions.ByteArrayToMixAscii(result.Buffer));
                    // Each datagram is raised whole, as one text with one char per byte.
                    RaiseDataReceived(Latin1.GetString(result.Buffer));
                }
                catch (SocketException ex)
                {
                    // A datagram refused by the peer (nobody listening) is reported on the next receive: not fatal.
                    ClassLogger?.Debug("UDP receive: {Error}", ex.Message);
                }
                catch (Exception) { return; }
            }
        }

        public override void Disconnect()
        {
            UdpClient client;
            lock (_lock)
            {
                client = _client;
                _client = null;
                _run?.Cancel();
                _run = null;
            }
            // When nothing is open, no status is raised, so Disconnect can be called repeatedly.
            if (client == null) return;
            client.Dispose();
            SetConnected(false);
            SetStatus(StatusCodes.Disconnected);
        }

        public override Task DisconnectAsync() { Disconnect(); return Task.CompletedTask; }

        public override void Send(string msg) { Send(Latin1.GetBytes(msg ?? "")); }

        public override void Send(byte[] msg)
        {
            UdpClient client;
            lock (_lock) client = _client;
            if (client == null)
            {
                ClassLogger?.Warning("Not connected: [{Message}] not sent", TextFunctions.ByteArrayToMixAscii(msg));
                return;
            }
            ClassLogger?.Verbose("Sending: [{Message}]", TextFunctions.ByteArrayToMixAscii(msg));
            // Each call sends the whole message as one datagram, with no framing or retry added.
            try { client.Send(msg, msg.Length); }
            catch (Exception ex) { ErrorMessage = ex.Message; ClassLogger?.Error("Send failed: {Error}", ex.Message); }
        }
    }
}
