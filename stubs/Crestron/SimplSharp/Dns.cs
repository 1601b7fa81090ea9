// Stand-in for the control system's name resolver (Crestron.SimplSharp.Dns, IPHostEntry), handed on to
// System.Net.Dns.
namespace Crestron.SimplSharp
{
    public class IPHostEntry
    {
        public string HostName { get; set; }
        public System.Net.IPAddress[] AddressList { get; set; }
    }

    public static class Dns
    {
        public static IPHostEntry GetHostEntry(string hostNameOrAddress)
        {
            var e = System.Net.Dns.GetHostEntry(hostNameOrAddress);
            return new IPHostEntry { HostName = e.HostName, AddressList = e.AddressList };
        }
    }
}
