// Base of the UDP device stand-ins (UdpEcho, VisionaryCodec, DanteLoudspeaker, MdnsDevice): a socket on 127.0.0.1;
// each datagram goes to Receive, which may answer with SendTo.
using System;
using System.Net;
using System.Net.Sockets;

namespace Devices
{
    public abstract class UdpDevice : DeviceStandIn
    {
        UdpClient _udp;

        public override void Start(int port)
        {
            _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            Port = ((IPEndPoint)_udp.Client.LocalEndPoint).Port;
            Run(() =>
            {
                while (true)
                {
                    IPEndPoint from = null;
                    byte[] data;
                    try { data = _udp.Receive(ref from); }
                    catch (SocketException) { continue; }
                    catch (Exception) { return; }
                    try { Receive(data, from); }
                    catch (Exception e) { Report("error: " + e.Message); }
                }
            });
        }

        /// <summary>Answers one datagram.</summary>
        protected abstract void Receive(byte[] data, IPEndPoint from);

        protected void SendTo(byte[] data, IPEndPoint to)
        {
            try { _udp.Send(data, data.Length, to); } catch (Exception) { }
        }

        public override void Dispose() { _udp?.Dispose(); }
    }
}
