// Stand-in for a device that advertises itself over mDNS (what 019/025 look up, and the responder of a NanoleafPanel):
// an mDNS responder on 127.0.0.1 (UDP, the given port; 0 takes a free one) that answers one-shot queries for the
// service list, its service type (ServiceType, "_dorrorel._tcp.local" unless set) and its instance
// "<Name>.<ServiceType>": PTR, SRV (ServicePort, else its own port), TXT (Text, when it has attributes) and A
// (127.0.0.1), all in the answer section. "name <text>" at its console advertises another instance name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Makaretu.Dns;

namespace Devices
{
    public class MdnsDevice : UdpDevice
    {
        public string ServiceType = "_dorrorel._tcp.local";
        public string Name = "simpl-device";
        public int ServicePort;
        public readonly Dictionary<string, string> Text = new Dictionary<string, string>();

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
                    answer.Answers.Add(new SRVRecord { Name = instance, Target = host, Port = (ushort)(ServicePort > 0 ? ServicePort : Port) });
                    if (Text.Count > 0) answer.Answers.Add(new TXTRecord { Name = instance, Strings = Text.Select(t => t.Key + "=" + t.Value).ToList() });
                    answer.Answers.Add(new ARecord { Name = host, Address = IPAddress.Loopback });
                }
            }
            if (answer.Answers.Count == 0) return;
            Report(">> " + string.Join(", ", answer.Answers.Select(r => r.ToString())));
            SendTo(answer.ToByteArray(), from);
        }

        public override void Command(string line)
        {
            if (line.StartsWith("name ")) Name = line.Substring(5).Trim();
            else base.Command(line);
        }
    }
}
