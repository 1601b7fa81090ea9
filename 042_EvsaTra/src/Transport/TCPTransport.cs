/*
 * Wraps TcpClient for text exchange with a remote host. Connect opens the socket, wraps it in a
 * stream and starts a background read loop that raises DataReceived for each chunk of text read.
 * Disconnect closes the socket and raises OnDisconnected, whether it is called directly or run by
 * the read loop when that loop ends. Configure only stores settings for the parameterless Connect,
 * and they take effect on its next call.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace EvsaTra.Transport
{
    public class TCPTransport : TcpClient, ITCPTransport
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it never meets a null delegate, even
        /// with no subscribers.
        /// </summary>
        public event EventHandler<string> DataReceived = delegate { };
        public event Action OnConnected = delegate { };
        public event Action OnDisconnected = delegate { };

        NetworkStream stream;

        private string host = "";
        private int port = 0;
        private string username = "";
        private string password = "";

        public TCPTransport() { }

        public TCPTransport(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        public void Connect(string host, int port)
        {
            base.Connect(host, port);
            Console.WriteLine($"Connected: {this.Connected.ToString()}");
            if (this.Connected)
            {
                // Passing true makes the stream own the socket. The read task is started but not
                // awaited, so Connect returns while reading goes on in the background.
                this.stream = new NetworkStream(Client, true);
                Task listening = StartListening();
                OnConnected?.Invoke();
            }
        }

        public void Connect()
        {
            Connect(host, port);
        }

        public void Disconnect()
        {
            // Only the socket is closed, not this client, so a later Connect opens a fresh one.
            Client.Close();
            Client = null;
            Active = false;
            stream = null;

            OnDisconnected?.Invoke();
        }

        public bool Configure(string host, ushort port, string user, string password)
        {
            this.host = host;
            this.port = port;
            this.username = user;
            this.password = password;
            return true;
        }

        public bool IsConnected()
        {
            return this.Connected;
        }

        public void SendMessage(string msg)
        {
            byte[] bMsg = Encoding.ASCII.GetBytes(msg);
            // Needs a prior successful Connect, since stream is null before it and after
            // Disconnect; characters outside ASCII are sent as '?'.
            stream.Write(bMsg, 0, bMsg.Length);
        }

        public void SendMessage(byte[] msg, int length)
        {
            stream.Write(msg, 0, length);
        }

        public async Task StartListening()
        {
            byte[] buffer = new byte[1024];
            NetworkStream listenStream = stream;

            try
            {
                while (true)
                {
                    // Reads up to 1024 bytes at a time with no framing, so one event can carry
                    // part of a device message or several messages; a return of 0 means the remote
                    // end closed.
                    int bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length);
                    if (bytesRead > 0)
                    {

                        string receivedMessage = Encoding.ASCII.GetString(buffer, 0, bytesRead);
                        OnDataReceived(receivedMessage);
                    }
                    else
                    {
                        Console.WriteLine("Connection closed by server.");
                        break;
                    }
                }
            }
            catch (IOException ex)
            {
                Console.WriteLine($"Connection lost: {ex.Message}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Unexpected error: {ex.Message}");
            }
            finally
            {
                // This runs on every exit, so OnDisconnected fires even after an error, unless
                // Disconnect has already run or a new Connect has since replaced the stream.
                if (stream == listenStream) Disconnect();
            }
        }

        protected void OnDataReceived(string message)
        {
            DataReceived?.Invoke(this, message);
        }
    }
}
