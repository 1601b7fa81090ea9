using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dorrorel_Core.Functions;
using Dorrorel_Core.Interfaces.Communications;
using Serilog;

namespace Dorrorel_DotNetUdpClient
{
    /// <summary>
    /// A UDP link to one peer (IpAddress:Port): Connect opens a local socket (a free port) aimed at the peer and listens for its
    /// datagrams; text goes out and comes in as Latin-1. Status codes raised: Connecting, Connected, ConnectFailed,
    /// Disconnected, ConfigurationIncomplete, AddressResolutionFailed.
    /// </summary>
    public class DotNetUdpClient : IDorrorelCommunication
    {
        static readonly Encoding Latin1 = Encoding.Latin1;
        readonly object _lock = new object();
        ILogger _classLogger = Log.Logger.ForContext<DotNetUdpClient>();
        UdpClient _client;
        CancellationTokenSource _run;

        public string IpAddress { get; set; }
        public ushort Port { get; set; }

        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public event EventHandler<DataReceivedEventArgs> DataReceived;
        public event EventHandler<ConnectionChangedEventArgs> ConnectionChanged;

        public bool IsConnected { get; private set; }
        public StatusCodes Status { get; private set; } = StatusCodes.Disconnected;
        public string ErrorMessage { get; private set; } = "";

        public ILogger ClassLogger
        {
            get => _classLogger;
            set => _classLogger = value?.ForContext<DotNetUdpClient>();
        }

        /// <summary>Looks the name up (DNS) in the background and then sets IpAddress.</summary>
        public void ResolveHostname(string hostName)
        {
            var resolver = new FenmeVan.ResolveHostnameDriver();
            if (_classLogger != null) resolver.ClassLogger = _classLogger;
            Task.Run(async () =>
            {
                var address = await resolver.ResolveHostname(hostName);
                if (address != null) { IpAddress = address.ToString(); return; }
                ErrorMessage = "Failed to resolve " + hostName;
                SetStatus(StatusCodes.AddressResolutionFailed);
            });
        }

        public void Connect()
        {
            UdpClient client;
            CancellationTokenSource run;
            lock (_lock)
            {
                if (_client != null) return;
                if (string.IsNullOrEmpty(IpAddress) || Port == 0)
                {
                    ErrorMessage = "Address or port not set";
                    SetStatus(StatusCodes.ConfigurationIncomplete);
                    return;
                }
                SetStatus(StatusCodes.Connecting);
                try
                {
                    var remote = IPAddress.Parse(IpAddress);
                    client = new UdpClient(new IPEndPoint(remote.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0));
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
            Task.Run(() => Receive(client, run.Token));
        }

        public Task ConnectAsync() { Connect(); return Task.CompletedTask; }

        async Task Receive(UdpClient client, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    var result = await client.ReceiveAsync(token);
                    ClassLogger?.Verbose("Received: [{Message}]", TextFunctions.ByteArrayToMixAscii(result.Buffer));
                    DataReceived?.Invoke(this, new DataReceivedEventArgs(Latin1.GetString(result.Buffer)));
                }
                catch (SocketException ex)
                {
                    // A datagram refused by the peer (nobody listening) is reported on the next receive: not fatal.
                    ClassLogger?.Debug("UDP receive: {Error}", ex.Message);
                }
                catch (Exception) { return; }
            }
        }

        public void Disconnect()
        {
            UdpClient client;
            lock (_lock)
            {
                client = _client;
                _client = null;
                _run?.Cancel();
                _run = null;
            }
            if (client == null) return;
            client.Dispose();
            SetConnected(false);
            SetStatus(StatusCodes.Disconnected);
        }

        public Task DisconnectAsync() { Disconnect(); return Task.CompletedTask; }

        public void Send(string msg) { Send(Latin1.GetBytes(msg ?? "")); }

        public void Send(byte[] msg)
        {
            UdpClient client;
            lock (_lock) client = _client;
            if (client == null)
            {
                ClassLogger?.Warning("Not connected: [{Message}] not sent", TextFunctions.ByteArrayToMixAscii(msg));
                return;
            }
            ClassLogger?.Verbose("Sending: [{Message}]", TextFunctions.ByteArrayToMixAscii(msg));
            try { client.Send(msg, msg.Length); }
            catch (Exception ex) { ErrorMessage = ex.Message; ClassLogger?.Error("Send failed: {Error}", ex.Message); }
        }

        public Task SendAsync(string msg) { Send(msg); return Task.CompletedTask; }

        public Task SendAsync(byte[] msg) { Send(msg); return Task.CompletedTask; }

        void SetStatus(StatusCodes status)
        {
            Status = status;
            StatusChanged?.Invoke(this, new StatusChangedEventArgs { Status = status });
        }

        void SetConnected(bool connected)
        {
            if (IsConnected == connected) return;
            IsConnected = connected;
            ConnectionChanged?.Invoke(this, new ConnectionChangedEventArgs { IsConnected = connected });
        }
    }
}
