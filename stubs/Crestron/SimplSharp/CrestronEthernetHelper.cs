// Stand-in for Crestron.SimplSharp.CrestronEthernetHelper: this machine's Ethernet parameters (the setting
// CRESTRON_MAC, else the first non-loopback interface's MAC, as "xx:xx:xx:xx:xx:xx"): never made up.
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace Crestron.SimplSharp
{
    public static class CrestronEthernetHelper
    {
        public enum ETHERNET_PARAMETER_TO_GET { GET_MAC_ADDRESS = 5 }

        public static string GetEthernetParameter(ETHERNET_PARAMETER_TO_GET parameter, short adapterId)
        {
            var mac = Environment.GetEnvironmentVariable("CRESTRON_MAC");
            if (!string.IsNullOrEmpty(mac)) return mac;
            var nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length == 6);
            return nic == null ? "" : string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("x2")));
        }
    }
}
