/*
 * Sends and receives datagrams with one fixed remote endpoint. The endpoint comes from the
 * constructor or from Configure. Connect sets IsListening before starting a background loop that
 * raises DataReceived for each datagram, and the loop stops when IsListening is cleared or a
 * receive fails. Disconnect clears the flag and closes the client, which also ends a pending
 * receive, then drops the client so the next Connect builds a new one from the stored endpoint.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using EvsaTra.Utilities;

namespace EvsaTra.Transport
{
    public class UDPTransport : IDisposable
    {
        public event EventHandler<byte[]> DataReceived = delegate { };
        public event Action OnConnected = delegate { };
        public event Action OnDisconnected = delegate { };
        public bool IsListening { get; private set; }

        UdpClient client;
        private IPEndPoint udpEndpoint;

        public UDPTransport() { }

        public UDPTransport(string host, int port)
        {
            // IPAddress.Parse accepts only a numeric IP address; a host name throws a
            // FormatException.
            udpEndpoint = new IPEndPoint(IPAddress.Parse(host), port);
            // Like Connect and Configure, this creates a client that targets the endpoint remotely.
            if(client == null) client = new UdpClient(udpEndpoint.Address.ToString(), udpEndpoint.Port);

            this.IsListening = false;

        }

        public void Connect(IPEndPoint udpEndpoint)
        {
            if(IsListening)
                return; // Already connected

            // The argument is used only when no client exists yet; after the constructor or
            // Configure has run, the client keeps the endpoint it was built with.
            if (client == null) client = new UdpClient(udpEndpoint.Address.ToString(), udpEndpoint.Port);
            // Set before the loop starts, because ListenForData checks it on every pass and would
            // exit at once if it were false.
            IsListening = true;

            
            Task.Run(async () =>
            {
                await ListenForData();
            });
            

            OnConnected?.Invoke();
        }

        public void Connect()
        {
            Connect(udpEndpoint);
        }


        public void Disconnect()
        {
            if (!IsListening) return;

            IsListening = false;
            client.Close();

            OnDisconnected?.Invoke();

            client = null;

            
        }

        public bool Configure(string host, ushort port)
        {
            udpEndpoint = new IPEndPoint(IPAddress.Parse(host), port);
            if (client == null) client = new UdpClient(udpEndpoint.Address.ToString(), udpEndpoint.Port);
            return true;
        }

        public void SendMessage(string msg)
        {
            byte[] bMsg = msg.ToByteArray();
            SendMessage(bMsg);
        }

        public void SendMessage(byte[] bMsg)
        {
            client.Send(bMsg, bMsg.Length);

        }

        public async Task ListenForData()
        {
            byte[] buffer = new byte[1024];
            UdpClient listenClient = client;

            try
            {
                while (IsListening)
                {
                    // Closing the client in Disconnect makes this await throw, which lands in the
                    // general catch; the finally block then sees a null client and skips a second
                    // Disconnect.
                    var result = await listenClient.ReceiveAsync();
                    byte[] bytesRead = result.Buffer;


                    if (bytesRead.Length != 0)
                    {
                        OnDataReceived(bytesRead);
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
                // Any exit from the loop, whether normal or by exception, leaves the transport
                // disconnected, unless the client has since been replaced by a new Connect.
                if (client == listenClient) Disconnect();
            }
        }

        protected void OnDataReceived(byte[] message)
        {
            DataReceived?.Invoke(this, message);
        }

        public void Dispose()
        {
            // Disposes the client without clearing IsListening or raising OnDisconnected.
            client?.Dispose();
        }
    }
}
