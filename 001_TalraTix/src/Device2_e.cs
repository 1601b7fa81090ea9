/*
 * Builds a text script with one section per device, giving its IPID, type, IP address, and a table
 * entry pointing at the controller address.
 */
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using System.Text;

namespace TalraTix {
    public static class Device2_e
    {
        public static string GetIPTableScript(this IEnumerable<Device2> devs, string controllerIP)
        {
            var rv = new StringBuilder();
            foreach (var p in devs)
            {
                // The ID is written as two hex digits here but in decimal in the entry line below.
                // For example, 10 appears as "0A" here and as "10" there.
                rv.AppendLine($@"[Set IPID {p.RegisterID.ToString("X2")}-{p.DType}]");
                rv.AppendLine($@"Connect=auto {p.IPAddress}");
                rv.AppendLine($@"RunAsSingleTransaction=on");
                rv.AppendLine(string.Format("EthernetIPTableAdvSetEntries (\"entry_type,master,ip_id,{0},address,\"{1}\"\")", p.RegisterID, controllerIP));
            }

            return rv.ToString();
        }

    }
}
