// Stand-in for any TCP peer of the generic TCP client (029): an echo server that sends each line back.
using System.Net.Sockets;

namespace Devices
{
    public class Echo : TcpLineDevice
    {
        protected override void Handle(NetworkStream client, string line) { Send(client, line); }
    }
}
