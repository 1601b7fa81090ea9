// Stand-in for Crestron.SimplSharp.CrestronEthernetHelper: this machine's Ethernet parameters, from its first running
// non-loopback adapter (System.Net.NetworkInformation); the MAC is the setting CRESTRON_MAC, else that adapter's,
// as "xx:xx:xx:xx:xx:xx": never made up.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Crestron.SimplSharp
{
    /// <summary>
    /// Every parameter comes from one adapter picked from this machine's network state, and
    /// GetEthernetParameter ignores adapterId, unlike a processor, which reports the adapter whose
    /// id is passed.
    /// </summary>
    public enum EthernetAdapterType { EthernetUnknownAdapter = 0, EthernetLANAdapter = 1, EthernetCSAdapter = 2, EthernetLAN2Adapter = 3 }

    public static class CrestronEthernetHelper
    {
        public enum ETHERNET_PARAMETER_TO_GET { GET_CURRENT_IP_ADDRESS = 0, GET_MAC_ADDRESS = 2, GET_HOSTNAME = 5, GET_DOMAIN_NAME = 6 }

        public static short GetAdapterdIdForSpecifiedAdapterType(EthernetAdapterType type) { return (short)(type == EthernetAdapterType.EthernetCSAdapter ? 1 : 0); }

        static NetworkInterface Adapter()
        {
            var all = NetworkInterface.GetAllNetworkInterfaces();
            return all.FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                                           && n.GetPhysicalAddress().GetAddressBytes().Length == 6) ?? all.FirstOrDefault();
        }

        public static string GetEthernetParameter(ETHERNET_PARAMETER_TO_GET parameter, short adapterId)
        {
            var nic = Adapter();
            switch (parameter)
            {
                case ETHERNET_PARAMETER_TO_GET.GET_MAC_ADDRESS:
                    var mac = Environment.GetEnvironmentVariable("CRESTRON_MAC");
                    if (!string.IsNullOrEmpty(mac)) return mac;
                    var b = nic?.GetPhysicalAddress().GetAddressBytes() ?? new byte[0];
                    return string.Join(":", b.Select(x => x.ToString("x2")));
                case ETHERNET_PARAMETER_TO_GET.GET_HOSTNAME:
                    return System.Net.Dns.GetHostName();
                case ETHERNET_PARAMETER_TO_GET.GET_DOMAIN_NAME:
                    return IPGlobalProperties.GetIPGlobalProperties().DomainName;
                default:
                    var ip = nic?.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                    return ip == null ? "0.0.0.0" : ip.Address.ToString();
            }
        }
    }
}
