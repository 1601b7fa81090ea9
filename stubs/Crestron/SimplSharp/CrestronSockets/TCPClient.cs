// Stand-in for Crestron.SimplSharp.CrestronSockets.TCPClient, handed on to System.Net.Sockets. An exception thrown
// by a caller's callback is caught and logged; it does not end the program.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Crestron.SimplSharp.CrestronSockets
{
    public enum SocketStatus
    {
        SOCKET_STATUS_NO_CONNECT = 0, SOCKET_STATUS_WAITING = 1, SOCKET_STATUS_CONNECTED = 2, SOCKET_STATUS_CONNECT_FAILED = 3,
        SOCKET_STATUS_BROKEN_REMOTELY = 4, SOCKET_STATUS_BROKEN_LOCALLY = 5, SOCKET_STATUS_DNS_LOOKUP = 6,
        SOCKET_STATUS_DNS_FAILED = 7, SOCKET_STATUS_DNS_RESOLVED = 8, SOCKET_STATUS_LINK_LOST = 9, SOCKET_STATUS_SOCKET_NOT_EXIST = 10
    }

    public enum SocketErrorCodes
    {
        SOCKET_OK = 0, SOCKET_NOT_CONNECTED = 1, SOCKET_ALREADY_CONNECTED = 2, SOCKET_CONNECTION_IN_PROGRESS = 3,
        SOCKET_OPERATION_PENDING = 4, SOCKET_CONNECT_FAILED = 5, SOCKET_INVALID_ADDRESS_SPECIFIED = 6
    }

    public delegate void TCPClientSocketStatusChangeEventHandler(TCPClient myTCPClient, SocketStatus clientSocketStatus);
    public delegate void TCPClientConnectCallback(TCPClient myTCPClient);
    public delegate void TCPClientReceiveCallback(TCPClient myTCPClient, int numberOfBytesReceived);

    public class TCPClient : IDisposable
    {
        TcpClient _tcp;
        NetworkStream _stream;
        SocketStatus _status = SocketStatus.SOCKET_STATUS_NO_CONNECT;
        readonly int _port;

        public TCPClient(string addressToConnectTo, int portNumber, int bufferSize)
        {
            AddressClientConnectedTo = addressToConnectTo; _port = portNumber;
            IncomingDataBuffer = new byte[bufferSize];
        }

        public event TCPClientSocketStatusChangeEventHandler SocketStatusChange;
        public string AddressClientConnectedTo { get; private set; }
        public byte[] IncomingDataBuffer { get; private set; }
        public SocketStatus ClientStatus { get { return _status; } }

        void SetStatus(SocketStatus s)
        {
            if (_status == s) return;
            _status = s;
            Guard("SocketStatusChange", () => SocketStatusChange?.Invoke(this, s));
        }

        static void Guard(string what, Action a)
        {
            try { a(); } catch (Exception e) { ErrorLog.Exception("TCPClient " + what + " callback", e); }
        }

        public SocketErrorCodes ConnectToServer()
        {
            if (_status == SocketStatus.SOCKET_STATUS_CONNECTED) return SocketErrorCodes.SOCKET_ALREADY_CONNECTED;
            try
            {
                var tcp = new TcpClient();
                tcp.Connect(AddressClientConnectedTo, _port);
                _tcp = tcp; _stream = tcp.GetStream();
                SetStatus(SocketStatus.SOCKET_STATUS_CONNECTED);
                return SocketErrorCodes.SOCKET_OK;
            }
            catch (Exception)
            {
                SetStatus(SocketStatus.SOCKET_STATUS_CONNECT_FAILED);
                return SocketErrorCodes.SOCKET_CONNECT_FAILED;
            }
        }

        public SocketErrorCodes ConnectToServerAsync(TCPClientConnectCallback callback)
        {
            if (_status == SocketStatus.SOCKET_STATUS_CONNECTED) return SocketErrorCodes.SOCKET_ALREADY_CONNECTED;
            Task.Run(() => { ConnectToServer(); Guard("connect", () => callback?.Invoke(this)); });
            return SocketErrorCodes.SOCKET_OPERATION_PENDING;
        }

        public SocketErrorCodes DisconnectFromServer()
        {
            var tcp = _tcp; _tcp = null; _stream = null;
            if (tcp == null) return SocketErrorCodes.SOCKET_NOT_CONNECTED;
            tcp.Close();
            SetStatus(SocketStatus.SOCKET_STATUS_NO_CONNECT);
            return SocketErrorCodes.SOCKET_OK;
        }

        public SocketErrorCodes SendData(byte[] data, int length)
        {
            var stream = _stream;
            if (stream == null) return SocketErrorCodes.SOCKET_NOT_CONNECTED;
            try { stream.Write(data, 0, length); return SocketErrorCodes.SOCKET_OK; }
            catch (Exception) { Broken(); return SocketErrorCodes.SOCKET_NOT_CONNECTED; }
        }

        /// <summary>Blocks until data comes; returns the byte count, 0 when the link is closed.</summary>
        public int ReceiveData()
        {
            var stream = _stream;
            if (stream == null) return 0;
            try
            {
                int n = stream.Read(IncomingDataBuffer, 0, IncomingDataBuffer.Length);
                if (n == 0) Broken();
                return n;
            }
            catch (Exception) { Broken(); return 0; }
        }

        public SocketErrorCodes ReceiveDataAsync(TCPClientReceiveCallback callback)
        {
            if (_stream == null) return SocketErrorCodes.SOCKET_NOT_CONNECTED;
            Task.Run(() => { int n = ReceiveData(); Guard("receive", () => callback(this, n)); });
            return SocketErrorCodes.SOCKET_OPERATION_PENDING;
        }

        void Broken()
        {
            var tcp = _tcp; _tcp = null; _stream = null;
            if (tcp == null) return;
            tcp.Close();
            SetStatus(SocketStatus.SOCKET_STATUS_BROKEN_REMOTELY);
        }

        public void Dispose() { DisconnectFromServer(); }
    }
}
