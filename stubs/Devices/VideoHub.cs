// Stand-in for a video hub router on its Ethernet text protocol (what 022 drives, TCP 9990 on the real hub): blocks
// of "HEADER:" + lines + a blank line. On connection it sends the preamble, its device block, labels, locks and
// routing, then "END PRELUDE:". A request block is answered ACK (then the change goes to every client) or NAK; a
// header alone asks for that whole block. Locks show as O to the client that owns them and L to the others.
// Console lines "route <out> <in>" and "label in|out <n> <text>" are changes made on the hub itself (0-based).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

namespace Devices
{
    public class VideoHub : TcpLineDevice
    {
        /// <summary>
        /// The size is fixed at 16 by 16, with no monitoring outputs, processing units or serial
        /// ports, so a request for any header that Block does not list is answered NAK.
        /// </summary>
        public const int Inputs = 16, Outputs = 16;
        readonly object _gate = new object();
        readonly List<NetworkStream> _clients = new List<NetworkStream>();
        public readonly int[] Routing = Enumerable.Range(0, Outputs).ToArray();
        public readonly string[] InputLabels = Enumerable.Range(1, Inputs).Select(i => "Input " + i).ToArray();
        public readonly string[] OutputLabels = Enumerable.Range(1, Outputs).Select(i => "Output " + i).ToArray();
        readonly NetworkStream[] _lockOwner = new NetworkStream[Outputs];

        protected override string NewLine { get { return "\n\n"; } }

        string DeviceBlock()
        {
            // The identity is fixed: each run reports this same model, friendly name and unique
            // ID. Labels and routing start from their defaults (output n from input n) rather than
            // from stored settings.
            return "VIDEOHUB DEVICE:\nDevice present: true\nModel name: Videohub 16x16 stand-in\nFriendly name: Test Hub\n" +
                   "Unique ID: 7C2E0D000001\nVideo inputs: " + Inputs + "\nVideo processing units: 0\nVideo outputs: " + Outputs +
                   "\nVideo monitoring outputs: 0\nSerial ports: 0";
        }

        string Block(string header, NetworkStream client)
        {
            switch (header)
            {
                case "VIDEOHUB DEVICE": return DeviceBlock();
                case "INPUT LABELS": return header + ":\n" + string.Join("\n", InputLabels.Select((l, i) => i + " " + l));
                case "OUTPUT LABELS": return header + ":\n" + string.Join("\n", OutputLabels.Select((l, i) => i + " " + l));
                case "VIDEO OUTPUT LOCKS": return header + ":\n" + string.Join("\n", _lockOwner.Select((o, i) => i + " " + LockChar(o, client)));
                case "VIDEO OUTPUT ROUTING": return header + ":\n" + string.Join("\n", Routing.Select((r, i) => i + " " + r));
                default: return null;
            }
        }

        static string LockChar(NetworkStream owner, NetworkStream client) { return owner == null ? "U" : owner == client ? "O" : "L"; }

        protected override void OnConnected(NetworkStream client)
        {
            lock (_gate)
            {
                _clients.Add(client);
                Send(client, "PROTOCOL PREAMBLE:\nVersion: 2.8");
                foreach (var h in new[] { "VIDEOHUB DEVICE", "INPUT LABELS", "OUTPUT LABELS", "VIDEO OUTPUT LOCKS", "VIDEO OUTPUT ROUTING" })
                    Send(client, Block(h, client));
                Send(client, "END PRELUDE:");
            }
        }

        protected override void Handle(NetworkStream client, string block)
        {
            var lines = block.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
            var header = lines[0].TrimEnd(':');
            lock (_gate)
            {
                if (header == "PING") { Send(client, "ACK"); return; }
                var dump = Block(header, client);
                if (dump == null) { Send(client, "NAK"); return; }
                if (lines.Count == 1) { Send(client, "ACK"); Send(client, dump); return; }
                var changes = new List<Action>();
                foreach (var line in lines.Skip(1))
                {
                    var w = line.Split(new[] { ' ' }, 2);
                    if (w.Length < 2 || !int.TryParse(w[0], out var n) || n < 0) { Send(client, "NAK"); return; }
                    switch (header)
                    {
                        case "VIDEO OUTPUT ROUTING":
                            if (n >= Outputs || !int.TryParse(w[1], out var input) || input < 0 || input >= Inputs
                                || (_lockOwner[n] != null && _lockOwner[n] != client)) { Send(client, "NAK"); return; }
                            changes.Add(() => Routing[n] = input); break;
                        case "VIDEO OUTPUT LOCKS":
                            if (n >= Outputs) { Send(client, "NAK"); return; }
                            var c = w[1].Trim();
                            if (c == "F") changes.Add(() => _lockOwner[n] = null);
                            else if (c == "O" && (_lockOwner[n] == null || _lockOwner[n] == client)) changes.Add(() => _lockOwner[n] = client);
                            else if (c == "U" && (_lockOwner[n] == null || _lockOwner[n] == client)) changes.Add(() => _lockOwner[n] = null);
                            else { Send(client, "NAK"); return; }
                            break;
                        case "INPUT LABELS":
                            if (n >= Inputs) { Send(client, "NAK"); return; }
                            changes.Add(() => InputLabels[n] = w[1]); break;
                        case "OUTPUT LABELS":
                            if (n >= Outputs) { Send(client, "NAK"); return; }
                            changes.Add(() => OutputLabels[n] = w[1]); break;
                        default: Send(client, "NAK"); return;
                    }
                }
                Send(client, "ACK");
                changes.ForEach(a => a());
                Notify(header, lines.Skip(1).Select(l => int.Parse(l.Split(' ')[0])).ToList());
            }
        }

        /// <summary>Sends the changed lines of a block to every client (locks as each client sees them).</summary>
        void Notify(string header, List<int> ports)
        {
            foreach (var c in _clients.ToList())
            {
                var body = ports.Select(n => n + " " + (header == "VIDEO OUTPUT ROUTING" ? Routing[n].ToString()
                    : header == "VIDEO OUTPUT LOCKS" ? LockChar(_lockOwner[n], c)
                    : header == "INPUT LABELS" ? InputLabels[n] : OutputLabels[n]));
                try { Send(c, header + ":\n" + string.Join("\n", body)); } catch (Exception) { _clients.Remove(c); }
            }
        }

        public override void Command(string line)
        {
            var w = line.Split(new[] { ' ' }, 4);
            lock (_gate)
            {
                if (w.Length == 3 && w[0] == "route") { Routing[int.Parse(w[1])] = int.Parse(w[2]); Notify("VIDEO OUTPUT ROUTING", new List<int> { int.Parse(w[1]) }); }
                else if (w.Length == 4 && w[0] == "label" && w[1] == "in") { InputLabels[int.Parse(w[2])] = w[3]; Notify("INPUT LABELS", new List<int> { int.Parse(w[2]) }); }
                else if (w.Length == 4 && w[0] == "label" && w[1] == "out") { OutputLabels[int.Parse(w[2])] = w[3]; Notify("OUTPUT LABELS", new List<int> { int.Parse(w[2]) }); }
                else base.Command(line);
            }
        }
    }
}
