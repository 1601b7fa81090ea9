// Stand-in for a professional display on its simple IP control protocol (what 027 drives, TCP 20060 on the real
// display): 24-byte frames "*S" + C/E/A/N + POWR/VOLU/AMUT/PMUT/INPT + 16-character parameter + LF. It keeps power,
// volume, audio and picture mute and input; a control is answered with zeros (or F's when refused) and, when it
// changes the state, notified to every client; an enquiry is answered with the value.
// Console lines "POWR 1", "VOLU 30", ... change the state on the display itself (notified).
using System.Collections.Generic;
using System.Net.Sockets;

namespace Devices
{
    public class SonyDisplay : TcpLineDevice
    {
        readonly Dictionary<string, long> _state = new Dictionary<string, long>
        {
            ["POWR"] = 0, ["VOLU"] = 20, ["AMUT"] = 0, ["PMUT"] = 0, ["INPT"] = 100000001
        };

        public long Get(string function) { lock (_state) return _state[function]; }

        protected override void Handle(NetworkStream client, string line)
        {
            if (line.Length < 23 || !line.StartsWith("*S")) return;
            char type = line[2];
            string function = line.Substring(3, 4), parameter = line.Substring(7, 16);
            lock (_state)
            {
                if (!_state.ContainsKey(function)) { Send(client, "*SA" + function + "FFFFFFFFFFFFFFFF"); return; }
                if (type == 'E') { Send(client, "*SA" + function + _state[function].ToString("D16")); return; }
                if (type != 'C') return;
                bool valid = long.TryParse(parameter, out var value)
                    && (function == "VOLU" ? value <= 100 : function == "INPT" ? value / 100000000 == 1 && value % 100000000 is >= 1 and <= 4 : value <= 1);
                // Only power commands are taken while the display is off.
                if (!valid || (_state["POWR"] == 0 && function != "POWR")) { Send(client, "*SA" + function + "FFFFFFFFFFFFFFFF"); return; }
                Send(client, "*SA" + function + "0000000000000000");
                Change(function, value);
            }
        }

        void Change(string function, long value)
        {
            if (_state[function] == value) return;
            _state[function] = value;
            Broadcast("*SN" + function + value.ToString("D16"));
        }

        public override void Command(string line)
        {
            var w = line.Split(' ');
            if (w.Length == 2 && long.TryParse(w[1], out var v)) lock (_state) { if (_state.ContainsKey(w[0])) { Change(w[0], v); return; } }
            base.Command(line);
        }
    }
}
