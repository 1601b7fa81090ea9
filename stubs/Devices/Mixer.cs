// Stand-in for the digital mixing console that 061 BraveLix drives: its line protocol over TCP (devstatus, scpmode,
// devinfo, get/set on MIXER:Current paths, scenes). It keeps every value set and answers from that state.
// A line typed at its console, "set MIXER:Current/<Path> <x> <y> <value>", is a change on the desk: it is stored
// and sent to every client as NOTIFY.
using System.Collections.Generic;
using System.Net.Sockets;

namespace Devices
{
    public class Mixer : TcpLineDevice
    {
        readonly Dictionary<string, string> _state = new Dictionary<string, string>();
        readonly Dictionary<string, string> _scenes = new Dictionary<string, string>();
        public string ProductName = "TF5", Version = "V4.12", ProtocolVersion = "1.0", ParamSetVersion = "1.0";

        /// <summary>The stored value of a path and channel, "0" when never set.</summary>
        public string Get(string path, string x, string y)
        {
            lock (_state) return _state.TryGetValue(path + " " + x + " " + y, out var v) ? v : "0";
        }

        void Set(string path, string x, string y, string value) { lock (_state) _state[path + " " + x + " " + y] = value; }

        protected override void Handle(NetworkStream client, string line)
        {
            var w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "devstatus" when w.Length > 1:
                    Send(client, "OK devstatus " + w[1] + " \"normal\""); break;
                case "scpmode":
                    Send(client, "OK " + line); break;
                case "devinfo" when w.Length > 1:
                    var text = w[1] == "protocolver" ? ProtocolVersion : w[1] == "paramsetver" ? ParamSetVersion
                        : w[1] == "productname" ? ProductName : w[1] == "version" ? Version : null;
                    Send(client, text == null ? "ERROR devinfo UnknownAddress" : "OK devinfo " + w[1] + " \"" + text + "\""); break;
                case "get" when w.Length >= 4:
                    Send(client, "OK get " + w[1] + " " + w[2] + " " + w[3] + " " + Get(w[1], w[2], w[3])); break;
                case "set" when w.Length >= 5:
                    Set(w[1], w[2], w[3], w[4]);
                    Send(client, "OK set " + w[1] + " " + w[2] + " " + w[3] + " " + w[4]); break;
                case "sscurrent_ex" when w.Length >= 2:
                    lock (_scenes) Send(client, "OK sscurrent_ex " + w[1] + " " + (_scenes.TryGetValue(w[1], out var n) ? n : "0")); break;
                case "ssrecall_ex" when w.Length >= 3:
                    lock (_scenes) _scenes[w[1]] = w[2];
                    Send(client, "OK " + line);
                    Send(client, "NOTIFY sscurrent_ex " + w[1] + " " + w[2]); break;
                case "ssupdate_ex" when w.Length >= 3:
                    Send(client, "OK " + line); break;
                default:
                    Send(client, "ERROR " + w[0] + " UnknownCommand"); break;
            }
        }

        /// <summary>A change made on the desk itself: stored and notified to every client.</summary>
        public override void Command(string line)
        {
            var w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (w.Length >= 5 && w[0] == "set")
            {
                Set(w[1], w[2], w[3], w[4]);
                Broadcast("NOTIFY " + string.Join(" ", w, 0, 5));
            }
            else base.Command(line);
        }
    }
}
