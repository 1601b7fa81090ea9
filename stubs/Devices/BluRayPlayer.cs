// Stand-in for a Blu-ray player on its ASCII control commands (what 028 drives through the SIMPL socket):
// "!7" + command + CR both ways. It keeps power, tray, disc (one BD: 3 titles, 12 chapters, 2 h), transport and
// the playing time (running while it plays). Answers: PWRQ/PWR01/PWR00 -> PWRxx; STQ and transport/tray commands
// -> ST + transport (PL, PA, ST, FF, FR) + media (BD, NO, OP); TMQ and SKF/SKR -> TM + title, titles, chapter,
// chapters, elapsed, remaining (hhmmss); KEYxx -> echoed. Only power commands are taken while it is off (ER).
// Console lines "eject" (disc out) and "insert" change the player itself.
using System;
using System.Net.Sockets;

namespace Devices
{
    public class BluRayPlayer : TcpLineDevice
    {
        static readonly TimeSpan Length = TimeSpan.FromHours(2);
        readonly object _gate = new object();
        public bool PoweredOn;
        public string Transport = "ST", Media = "BD", LastKey = "";
        public int Chapter = 1;
        TimeSpan _elapsed;
        DateTime _playingSince;

        protected override string NewLine { get { return "\r"; } }

        TimeSpan Elapsed()
        {
            var t = Transport == "PL" ? _elapsed + (DateTime.UtcNow - _playingSince) : _elapsed;
            return t > Length ? Length : t;
        }

        void SetTransport(string t)
        {
            _elapsed = Elapsed();
            _playingSince = DateTime.UtcNow;
            Transport = t;
            if (t == "ST") _elapsed = TimeSpan.Zero;
        }

        string Status() { return "!7ST" + Transport + Media; }

        string Time()
        {
            var e = Elapsed();
            return "!7TM0103" + Chapter.ToString("D3") + "012" + e.ToString("hhmmss") + (Length - e).ToString("hhmmss");
        }

        protected override void Handle(NetworkStream client, string line)
        {
            if (!line.StartsWith("!7")) return;
            var c = line.Substring(2);
            lock (_gate)
            {
                if (c == "PWR01" || c == "PWR00") { PoweredOn = c == "PWR01"; if (!PoweredOn) SetTransport("ST"); Send(client, "!7" + c); return; }
                if (c == "PWRQ") { Send(client, PoweredOn ? "!7PWR01" : "!7PWR00"); return; }
                if (!PoweredOn) { Send(client, "!7ER"); return; }
                bool disc = Media == "BD";
                switch (c)
                {
                    case "STQ": Send(client, Status()); return;
                    case "TMQ": Send(client, Time()); return;
                    case "PLY" when disc: SetTransport("PL"); break;
                    case "PAS" when disc: SetTransport("PA"); break;
                    case "STP": SetTransport("ST"); break;
                    case "SCF" when disc: SetTransport("FF"); break;
                    case "SCR" when disc: SetTransport("FR"); break;
                    case "SKF" when disc: Chapter = Math.Min(12, Chapter + 1); Send(client, Time()); return;
                    case "SKR" when disc: Chapter = Math.Max(1, Chapter - 1); Send(client, Time()); return;
                    case "OPN": SetTransport("ST"); Media = "OP"; break;
                    case "CLS" when Media == "OP": Media = "BD"; break;
                    default:
                        if (c.StartsWith("KEY") && c.Length > 3) { LastKey = c.Substring(3); Send(client, line); return; }
                        Send(client, "!7ER"); return;
                }
                Send(client, Status());
            }
        }

        public override void Command(string line)
        {
            lock (_gate)
            {
                if (line == "eject") { SetTransport("ST"); Media = "NO"; Broadcast(Status()); }
                else if (line == "insert") { Media = "BD"; Broadcast(Status()); }
                else base.Command(line);
            }
        }
    }
}
