using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Dorrorel_TascamBdmp4KBluRayDriver
{
    /// <summary>Wakes a device by its MAC address: sends the Wake-on-LAN magic packet (6 x FF, then the MAC 16 times) as a UDP datagram to the LAN broadcast, port 9.</summary>
    public class WakeOnLanSender
    {
        static readonly IPEndPoint Target = new IPEndPoint(IPAddress.Broadcast, 9);

        public void Wake(string macAddress)
        {
            var hex = new string((macAddress ?? "").Where(Uri.IsHexDigit).ToArray());
            if (hex.Length != 12) throw new ArgumentException("not a MAC address: " + macAddress);
            var mac = Enumerable.Range(0, 6).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
            var packet = Enumerable.Repeat((byte)0xFF, 6).Concat(Enumerable.Repeat(mac, 16).SelectMany(m => m)).ToArray();
            using (var udp = new UdpClient())
            {
                udp.EnableBroadcast = true;
                udp.Send(packet, packet.Length, Target);
            }
        }
    }
}
