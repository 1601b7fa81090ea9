// Stand-in for any UDP peer of the generic UDP client (030): sends each datagram back to its sender.
using System.Net;
using System.Text;

namespace Devices
{
    public class UdpEcho : UdpDevice
    {
        protected override void Receive(byte[] data, IPEndPoint from)
        {
            Report("<< " + Encoding.Latin1.GetString(data));
            SendTo(data, from);
        }
    }
}
