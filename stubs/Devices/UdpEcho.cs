// Stand-in for any UDP peer of the generic UDP client (030): sends each datagram back to its sender.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Devices
{
    public class UdpEcho : DeviceStandIn
    {
        UdpClient _udp;

        public override void Start(int port)
        {
            _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            Port = ((IPEndPoint)_udp.Client.LocalEndPoint).Port;
            new Thread(() =>
            {
                while (true)
                {
                    IPEndPoint from = null;
                    try
                    {
                        var data = _udp.Receive(ref from);
                        Report("<< " + Encoding.Latin1.GetString(data));
                        _udp.Send(data, data.Length, from);
                    }
                    catch (SocketException) { }
                    catch (Exception) { return; }
                }
            }) { IsBackground = true }.Start();
        }

        public override void Dispose() { _udp?.Dispose(); }
    }
}
