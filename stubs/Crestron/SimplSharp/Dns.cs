// Stand-in for the control system's name resolver (Crestron.SimplSharp.Dns, IPHostEntry), handed on to
// System.Net.Dns.
namespace Crestron.SimplSharp
{
    public class IPHostEntry
    {
        public System.Net.IPAddress[] AddressList { get; set; }
    }

    public static class Dns
    {
        public static IPHostEntry GetHostEntry(string hostNameOrAddress)
        {
            return new IPHostEntry { AddressList = System.Net.Dns.GetHostEntry(hostNameOrAddress).AddressList };
        }
    }
}
