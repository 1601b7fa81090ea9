// Stand-in for the Zeroconf library (not served by any registry): the two calls 019 makes, browsing the advertised
// service types and resolving their instances to hosts, as real mDNS queries (messages built and read by
// Makaretu.Dns). They go as one-shot unicast queries (RFC 6762 section 5.1) to QueryEndPoint, 127.0.0.1:5353 unless
// set (e.g. the MdnsDevice stand-in's port), instead of to the multicast group: no traffic leaves this machine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Makaretu.Dns;

namespace Zeroconf
{
    /// <summary>An advertised service instance: its instance name and the address of its host.</summary>
    public interface IZeroconfHost
    {
        string DisplayName { get; }
        string IPAddress { get; }
    }

    class ZeroconfHost : IZeroconfHost
    {
        public string DisplayName { get; set; }
        public string IPAddress { get; set; }
    }

    public static class ZeroconfResolver
    {
        /// <summary>Where the queries go (a responder on this machine).</summary>
        public static IPEndPoint QueryEndPoint { get; set; } = new IPEndPoint(System.Net.IPAddress.Loopback, 5353);

        const string ServicesName = "_services._dns-sd._udp.local";

        /// <summary>The advertised service types (keys, e.g. "_http._tcp.local."), each with the addresses that answered.</summary>
        public static async Task<ILookup<string, string>> BrowseDomainsAsync()
        {
            var found = new List<KeyValuePair<string, string>>();
            await Query(new[] { ServicesName }, (message, from) =>
            {
                foreach (var ptr in message.Answers.OfType<PTRRecord>().Where(p => p.Name.ToString().Equals(ServicesName, StringComparison.OrdinalIgnoreCase)))
                    found.Add(new KeyValuePair<string, string>(ptr.DomainName.ToString() + ".", from));
            });
            return found.Distinct().ToLookup(p => p.Key, p => p.Value);
        }

        /// <summary>Asks for the instances of each service type and returns those whose host address was given.</summary>
        public static async Task<IReadOnlyList<IZeroconfHost>> ResolveAsync(IEnumerable<string> protocols)
        {
            var names = protocols.Select(p => p.TrimEnd('.')).Distinct().ToArray();
            var hosts = new Dictionary<string, ZeroconfHost>(StringComparer.OrdinalIgnoreCase);
            if (names.Length == 0) return new List<IZeroconfHost>();
            await Query(names, (message, from) =>
            {
                var records = message.Answers.Concat(message.AdditionalRecords).ToList();
                foreach (var ptr in records.OfType<PTRRecord>().Where(p => names.Contains(p.Name.ToString(), StringComparer.OrdinalIgnoreCase)))
                {
                    var instance = ptr.DomainName;
                    var srv = records.OfType<SRVRecord>().FirstOrDefault(s => Equals(s.Name, instance));
                    var address = srv == null ? null : records.OfType<AddressRecord>().FirstOrDefault(a => Equals(a.Name, srv.Target));
                    var label = instance.Labels.Count > 0 ? instance.Labels[0] : instance.ToString();
                    hosts[instance.ToString()] = new ZeroconfHost
                    {
                        DisplayName = label,
                        IPAddress = address?.Address.ToString() ?? ""
                    };
                }
            });
            return hosts.Values.Cast<IZeroconfHost>().ToList();
        }

        /// <summary>Sends one query and passes each answer that comes within two seconds to onAnswer.</summary>
        static async Task Query(string[] names, Action<Message, string> onAnswer)
        {
            using (var udp = new UdpClient(new IPEndPoint(System.Net.IPAddress.Loopback, 0)))
            using (var window = new CancellationTokenSource())
            {
                var query = new Message();
                foreach (var name in names) query.Questions.Add(new Question { Name = name, Type = DnsType.PTR, Class = DnsClass.IN });
                var bytes = query.ToByteArray();
                await udp.SendAsync(bytes, bytes.Length, QueryEndPoint);
                window.CancelAfter(TimeSpan.FromSeconds(2));
                while (true)
                {
                    UdpReceiveResult result;
                    try { result = await udp.ReceiveAsync(window.Token); }
                    catch (OperationCanceledException) { return; }
                    catch (SocketException) { continue; }
                    var message = new Message();
                    try { message.Read(result.Buffer, 0, result.Buffer.Length); }
                    catch (Exception) { continue; }
                    if (message.IsResponse) onAnswer(message, result.RemoteEndPoint.Address.ToString());
                }
            }
        }
    }
}
