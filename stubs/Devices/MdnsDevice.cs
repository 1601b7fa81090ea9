// Stand-in for a device that advertises itself over mDNS (what 019/025 look up): an mDNS responder on 127.0.0.1 (UDP,
// the given port; 0 takes a free one) that answers one-shot queries for the service list, its service type
// "_dorrorel._tcp.local" and its instance "<Name>._dorrorel._tcp.local" (SRV and A records: 127.0.0.1).
// "name <text>" at its console advertises another instance name.
using System;
using System.Linq;
using System.Net;
using Makaretu.Dns;

namespace Devices
{
    public class MdnsDevice : UdpDevice
    {
        const string ServiceType = "_dorrorel._tcp.local";
        public string Name = "simpl-device";

        protected override void Receive(byte[] data, IPEndPoint from)
        {
            var query = new Message();
            try { query.Read(data, 0, data.Length); } catch (Exception) { return; }
            if (query.IsResponse) return;
            var answer = query.CreateResponse();
            var instance = new DomainName(Name + "." + ServiceType);
            var host = new DomainName(Name + ".local");
            foreach (var q in query.Questions)
            {
                Report("<< query " + q.Name + " " + q.Type);
                var name = q.Name.ToString();
                if (name.Equals("_services._dns-sd._udp.local", StringComparison.OrdinalIgnoreCase))
                    answer.Answers.Add(new PTRRecord { Name = q.Name, DomainName = ServiceType });
                else if (name.Equals(ServiceType, StringComparison.OrdinalIgnoreCase))
                {
                    answer.Answers.Add(new PTRRecord { Name = ServiceType, DomainName = instance });
                    answer.AdditionalRecords.Add(new SRVRecord { Name = instance, Target = host, Port = (ushort)Port });
                    answer.AdditionalRecords.Add(new ARecord { Name = host, Address = IPAddress.Loopback });
                }
            }
            if (answer.Answers.Count == 0) return;
            Report(">> " + string.Join(", ", answer.Answers.Concat(answer.AdditionalRecords).Select(r => r.ToString())));
            SendTo(answer.ToByteArray(), from);
        }

        public override void Command(string line)
        {
            if (line.StartsWith("name ")) Name = line.Substring(5).Trim();
            else base.Command(line);
        }
    }
}
