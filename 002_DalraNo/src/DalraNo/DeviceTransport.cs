/*
 * Wraps one Crestron TCPClient that sends text commands and raises incoming bytes as
 * ReceiveEventArgs. A change to connected arms the first asynchronous read and reports through
 * ClientConnected. Each completed read then re-arms the next one, forming the receive loop. The
 * constructor only prepares the client; Start has to be called to connect, and Stop both
 * disconnects and detaches the status handler.
 */
using System;
using Crestron.SimplSharp.CrestronSockets;
using System.Text;

namespace DalraNo {

    internal class DeviceTransport {

        private readonly string _ip;
        private readonly int _port;
        private readonly TCPClient _client;
        /// <summary>
        /// Size of the client's incoming buffer, which Recv copies from.
        /// </summary>
        private readonly int _tcpBufferSize = 8096;
        private readonly Log log;

        public delegate void ClientConnectedHandler(ConnectedEventArgs e);
        public event ClientConnectedHandler ClientConnected;
        public delegate void ReceiveHandler(ReceiveEventArgs e);
        public event ReceiveHandler Receive;

        public DeviceTransport(string ip, ushort port, Log logger) {
            _ip = ip;
            _port = port;
            log = logger;

            log.Notice("Initialising Transport for CALLABEX Device on {0}:{1}", ip, port);

            _client = new TCPClient(ip, port, _tcpBufferSize);
            _client.SocketStatusChange += SocketStatusChange;
        }

        public void Start() {
            SocketErrorCodes err = _client.ConnectToServer();
            log.Notice(string.Format("CONNECT: {0}", err.ToString()));
        }

        public void Stop() {
            _client.DisconnectFromServer();
            _client.SocketStatusChange -= SocketStatusChange;
        }

        /// <summary>
        /// Appends a carriage return to each command and sends it as UTF-8. On SOCKET_NOT_CONNECTED
        /// it calls Start to reconnect, and the command that failed is not sent again.
        /// </summary>
        public void Send(string command) {
            log.Notice(string.Format("SEND: {0}", command));

            byte[] b = Encoding.UTF8.GetBytes($"{command}\r");
            SocketErrorCodes res = _client.SendData(b, b.Length);

            if (res == SocketErrorCodes.SOCKET_NOT_CONNECTED)
                Start();
            else
                log.Notice(string.Format("SEND: {0}", res.ToString()));
        }

        /// <summary>
        /// Copies the bytes out of IncomingDataBuffer before re-arming, because the next read
        /// writes into that same buffer. A zero-byte completion returns without re-arming, so
        /// reading resumes only after the next connected status.
        /// </summary>
        private void Recv(TCPClient client, int totalBytes) {
            if (totalBytes == 0)
                return;

            byte[] b = new byte[totalBytes];
            Array.Copy(client.IncomingDataBuffer, 0, b, 0, totalBytes);

            // Subscribers run synchronously on this callback, so the next read is armed only after
            // parsing finishes.
            Receive?.Invoke(new ReceiveEventArgs(b));

            _client.ReceiveDataAsync(Recv);
        }

        /// <summary>
        /// Handles only connected and no-connect; every other status is just logged.
        /// </summary>
        private void SocketStatusChange(TCPClient client, SocketStatus status) {
            log.Notice("TCP_STATUS: {0}", status.ToString());

            switch (status) {
                case SocketStatus.SOCKET_STATUS_CONNECTED:
                    var recvRes = _client.ReceiveDataAsync(Recv);
                    log.Notice("CLIENT_CONN_STATE: {0}", recvRes.ToString());
                    log.Notice("CLIENT_IP: {0}", client.AddressClientConnectedTo);
                    ClientConnected(new ConnectedEventArgs(client.AddressClientConnectedTo, true));
                    break;
                case SocketStatus.SOCKET_STATUS_NO_CONNECT:
                    ClientConnected(new ConnectedEventArgs(client.AddressClientConnectedTo, false));
                    break;
            }
        }

    }
}
