// Stand-in for a NETIO power strip (PDU) and its JSON API over HTTP: GET /netio.json answers the state (Agent,
// GlobalMeasure, Outputs, Inputs), POST /netio.json {"Outputs":[{"ID":n,"Action":a,"Name":s}]} changes it
// (Action 0 off, 1 on, 2 short off, 3 short on, 4 toggle, 5 no change) and answers the new state. Basic
// authentication with User/Password; a wrong one gets 401. Each outlet draws a fixed load while it is on.
// Console: "name <id> <text>" renames an outlet, "on|off <id>" switches it (as on the strip's own panel).
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Devices
{
    public class NetioPdu : HttpDevice
    {
        public class Outlet { public int Id; public string Name; public int State; public int Delay = 2000; public int Watts; }
        public class Input { public int Id; public string Name; public int Count; public int TempC = 21; }

        public string User = "admin", Password = "admin";
        public readonly Outlet[] Outlets = Enumerable.Range(1, 8).Select(i => new Outlet { Id = i, Name = "output_" + i, Watts = 10 * i }).ToArray();
        public readonly Input[] Inputs = Enumerable.Range(1, 2).Select(i => new Input { Id = i, Name = "input_" + i }).ToArray();
        const int Voltage = 230;
        readonly DateTime _start = DateTime.UtcNow;

        protected override void Handle(HttpListenerContext c, string body)
        {
            var req = c.Request;
            var auth = req.Headers["Authorization"];
            if (auth != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(User + ":" + Password))) { Reply(c, 401, ""); return; }
            if (req.Url.AbsolutePath != "/netio.json") { Reply(c, 404, ""); return; }
            if (req.HttpMethod == "POST")
            {
                try { foreach (var o in JsonNode.Parse(body)["Outputs"].AsArray()) Apply(o); }
                catch (Exception) { Reply(c, 400, ""); return; }
            }
            Reply(c, 200, State());
        }

        void Apply(JsonNode o)
        {
            var outlet = Outlets.FirstOrDefault(x => x.Id == (int)o["ID"]) ?? throw new ArgumentException("no such outlet");
            lock (Outlets)
            {
                if (o["Name"] != null) outlet.Name = (string)o["Name"];
                if (o["Delay"] != null) outlet.Delay = (int)o["Delay"];
                int action = o["Action"] == null ? 5 : (int)o["Action"];
                switch (action)
                {
                    case 0: case 1: outlet.State = action; break;
                    case 2: case 3: // short off / short on: back to the other state after Delay
                        outlet.State = action == 2 ? 0 : 1;
                        System.Threading.Tasks.Task.Delay(outlet.Delay).ContinueWith(_ => { lock (Outlets) outlet.State = action == 2 ? 1 : 0; });
                        break;
                    case 4: outlet.State ^= 1; break;
                }
            }
        }

        /// <summary>The device's JSON document, built from the current state.</summary>
        public string State()
        {
            lock (Outlets)
            {
                int Current(Outlet o) => o.State * o.Watts * 1000 / Voltage; // mA
                var doc = new
                {
                    Agent = new
                    {
                        Model = "PowerPDU 8QS", DeviceName = "netio-standin", MAC = "02:00:00:00:00:01", SerialNumber = "STANDIN0001",
                        JSONVer = "2.1", Time = DateTime.Now.ToString("s"), Uptime = (long)(DateTime.UtcNow - _start).TotalSeconds,
                        Version = "3.4.0", OemID = "0", VendorID = "0", NumOutputs = Outlets.Length, NumInputs = Inputs.Length
                    },
                    GlobalMeasure = new
                    {
                        Voltage = Voltage.ToString(), Frequency = "50", TotalCurrent = Outlets.Sum(Current),
                        TotalLoad = Outlets.Sum(o => o.State * o.Watts), TotalEnergy = "0", EnergyStart = _start.ToString("s")
                    },
                    Outputs = Outlets.Select(o => new { ID = o.Id, o.Name, o.State, Action = 6, o.Delay, Current = Current(o), Load = o.State * o.Watts }),
                    Inputs = Inputs.Select(i => new { ID = i.Id, i.Name, State = 0, S0Counter = i.Count, TempertureC = i.TempC, TemperatureF = i.TempC * 9 / 5 + 32 })
                };
                return JsonSerializer.Serialize(doc);
            }
        }

        public override void Command(string line)
        {
            var w = line.Split(' ', 3);
            var o = w.Length > 1 && int.TryParse(w[1], out var id) ? Outlets.FirstOrDefault(x => x.Id == id) : null;
            lock (Outlets)
            {
                if (w[0] == "name" && o != null && w.Length > 2) o.Name = w[2];
                else if ((w[0] == "on" || w[0] == "off") && o != null) o.State = w[0] == "on" ? 1 : 0;
                else base.Command(line);
            }
        }
    }
}
