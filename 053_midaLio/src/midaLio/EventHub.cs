/*
 * Runs mDNS discovery on a background thread and a timer, which share one UDP socket and one
 * target endpoint held in static fields. Initialise parses the target, binds the socket, starts
 * Listen and schedules Query. Listen decodes each datagram and finds the service instances that
 * pointer records name for the service type. It raises panelUpdated for each instance that has a
 * service record, TXT attributes with "id", and an address. Errors go to the debug log, and the
 * sent-query notice goes to the normal log.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Zenvatix.SimplSharp.Nanoleaf.Common;

namespace midaLio
{
    /// <summary>
    /// Browses mDNS for panels (service _nanoleafapi._tcp.local): it asks for unicast answers at once and then every
    /// minute, and raises a panel update for each announced panel (TXT attributes, address, port). The queries go to
    /// the setting NANOLEAF_MDNS ("address:port"), by default the mDNS group 224.0.0.251:5353.
    /// </summary>
    internal static class EventHub
    {
        private const string ServiceType = "_nanoleafapi._tcp.local";

        /// <summary>
        /// Static, so every subscriber receives every panel that any datagram announces, until it
        /// removes its handler.
        /// </summary>
        private static EventHandler<PanelEventArgs> panelUpdated;
        private static NanoleafLogDelegate logUpdate;
        private static NanoleafLogDelegate debugLogUpdate;
        private static UdpClient socket;
        private static IPEndPoint target;
        private static Crestron.SimplSharp.CTimer queryTimer;

        public static void AddPanelUpdatedHandler(EventHandler<PanelEventArgs> handler) => panelUpdated += handler;
        public static void RemovePanelUpdatedHandler(EventHandler<PanelEventArgs> handler) => panelUpdated -= handler;
        public static NanoleafLogDelegate GetLogUpdate() => logUpdate;
        public static void SetLogUpdate(NanoleafLogDelegate value) => logUpdate = value;
        public static NanoleafLogDelegate GetDebugLogUpdate() => debugLogUpdate;
        public static void SetDebugLogUpdate(NanoleafLogDelegate value) => debugLogUpdate = value;

        /// <summary>Starts browsing once; later calls do nothing.</summary>
        public static void Initialise()
        {
            // The socket doubles as the started flag: once it is assigned, later calls return
            // here.
            if (socket != null) return;
            try
            {
                var setting = Environment.GetEnvironmentVariable("NANOLEAF_MDNS") ?? "224.0.0.251:5353";
                target = IPEndPoint.Parse(setting);
                // Port 0 lets the OS pick the local port, and a source port other than 5353 makes
                // mDNS responders answer by unicast to it. A loopback target binds to loopback so
                // the query stays on the local host.
                socket = new UdpClient(new IPEndPoint(target.Address.Equals(IPAddress.Loopback) ? IPAddress.Loopback : IPAddress.Any, 0));
                new Thread(Listen) { IsBackground = true }.Start();
                // Due time 0 sends the first query at once, and the period of 60000 ms repeats it
                // every minute on the timer's thread.
                queryTimer = new Crestron.SimplSharp.CTimer(Query, null, 0, 60000);
            }
            catch (Exception ex)
            {
                debugLogUpdate?.Invoke("EventHub", "Initialise", "{0}", ex.Message);
            }
        }

        private static void Query(object state)
        {
            try
            {
                var query = new DnsPacket();
                query.Questions.Add(new ResourceRecord(DnsPacket.EncodeDomainName(ServiceType)));
                var bytes = query.ToBytes();
                // A failed send is only logged; the timer keeps firing, so the next minute tries
                // again.
                socket.Send(bytes, bytes.Length, target);
                logUpdate?.Invoke("EventHub", "Query", "mDNS query sent to {0}", target);
            }
            catch (Exception ex)
            {
                debugLogUpdate?.Invoke("EventHub", "Query", "{0}", ex.Message);
            }
        }

        private static void Listen()
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    // Blocks until a datagram arrives; the sender's endpoint is filled in but not
                    // used.
                    var data = socket.Receive(ref from);
                    var packet = new DnsPacket();
                    // A UDP payload always fits in a ushort, so the length cast cannot wrap.
                    packet.Decode(data, (ushort)data.Length);
                    foreach (var instance in packet.FindPointerTargets(ServiceType))
                    {
                        var attributes = packet.GetTextAttributes(instance);
                        var address = packet.GetAddress(instance);
                        // An instance is skipped unless all four hold: a service record, TXT
                        // attributes, an address, and an "id" attribute that identifies the panel.
                        if (!packet.HasService(instance) || attributes == null || address == null || !attributes.ContainsKey("id")) continue;
                        // The sender is null because the hub is static; handlers run on the
                        // listener thread, one call per qualifying instance.
                        panelUpdated?.Invoke(null, new PanelEventArgs(attributes, address, packet.GetPort(instance)));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from receiving or decoding lands here, so it is logged and the
                // listening thread ends.
                debugLogUpdate?.Invoke("EventHub", "Listen", "{0}", ex.Message);
            }
        }
    }
}
