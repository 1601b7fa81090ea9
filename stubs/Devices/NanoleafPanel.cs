// Stand-in for a Nanoleaf Shapes light panel's local API (HTTP): GET /api/v1/<token> (its state), PUT .../state
// (on, brightness, hue, sat, ct), PUT .../effects ({"select":name}) and the event stream GET .../events (server-sent
// "id:"/"data:" lines: 1 state, 3 effects, 4 touch). A brightness of 0 switches it off, a higher one on.
// Console lines: "gesture <n>" (a touch on the panel), "effect <name>" (a scene chosen on the panel), "port <n>" (the
// panel's API moves to another port, 0: a free one; its event streams end). Like a real panel it answers mDNS queries
// for _nanoleafapi._tcp.local (PTR, SRV with its API port, TXT id=<Id>, A 127.0.0.1) once StartMdns is called, or
// when started with a second argument: dotnet run --project stubs/Devices -- NanoleafPanel <port> <mDNS port>.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace Devices
{
    public class NanoleafPanel : HttpDevice
    {
        public string Token = "panel-token", Id = "AABBCCDDEEFF";
        public bool On;
        public int Brightness = 50, Hue, Saturation, ColourTemperature = 4000;
        public int CtMin = 1200, CtMax = 6500;
        public string ColourMode = "ct", Effect = "Northern Lights";
        public List<string> Effects = new List<string> { "Northern Lights", "Forest", "Sunset" };
        readonly List<HttpListenerResponse> _streams = new List<HttpListenerResponse>();
        public readonly MdnsDevice Mdns = new MdnsDevice { ServiceType = "_nanoleafapi._tcp.local" };

        public override void Start(int port, string[] more)
        {
            Start(port);
            if (more.Length > 0) StartMdns(int.Parse(more[0]));
        }

        /// <summary>Answers mDNS queries for this panel on a UDP port of 127.0.0.1 (0: a free one, see Mdns.Port).</summary>
        public void StartMdns(int port)
        {
            Mdns.Name = "Shapes-" + Id;
            Mdns.ServicePort = Port;
            Mdns.Text["id"] = Id;
            Mdns.Log += Report;
            Mdns.Start(port);
            Report("mDNS responder on 127.0.0.1:" + Mdns.Port);
        }

        /// <summary>The panel's API moves to another port; mDNS answers give the new one.</summary>
        void Move(int port)
        {
            EndStreams();
            base.Dispose();
            base.Start(port);
            Mdns.ServicePort = Port;
            Report("moved to 127.0.0.1:" + Port);
        }

        string StateJson()
        {
            lock (this)
                return new JsonObject
                {
                    ["name"] = "Shapes", ["serialNo"] = "S1234567", ["manufacturer"] = "Nanoleaf", ["model"] = "NL42",
                    ["state"] = new JsonObject
                    {
                        ["on"] = new JsonObject { ["value"] = On },
                        ["brightness"] = Ranged(Brightness, 0, 100), ["hue"] = Ranged(Hue, 0, 360),
                        ["sat"] = Ranged(Saturation, 0, 100), ["ct"] = Ranged(ColourTemperature, CtMin, CtMax),
                        ["colorMode"] = ColourMode
                    },
                    ["effects"] = new JsonObject { ["select"] = Effect, ["effectsList"] = new JsonArray(Effects.Select(e => (JsonNode)e).ToArray()) }
                }.ToJsonString();
        }

        static JsonObject Ranged(int v, int min, int max) { return new JsonObject { ["value"] = v, ["min"] = min, ["max"] = max }; }

        protected override void Handle(HttpListenerContext ctx, string body)
        {
            var path = ctx.Request.Url.AbsolutePath;
            var prefix = "/api/v1/" + Token;
            if (!path.StartsWith(prefix)) { Reply(ctx, 401, ""); return; }
            var rest = path.Substring(prefix.Length);
            var method = ctx.Request.HttpMethod;
            if (method == "GET" && rest == "") Reply(ctx, 200, StateJson());
            else if (method == "GET" && rest == "/events") OpenStream(ctx.Response);
            else if (method == "PUT" && rest == "/state") { SetState(JsonNode.Parse(body).AsObject()); Reply(ctx, 204, ""); }
            else if (method == "PUT" && rest == "/effects")
            {
                var name = (string)JsonNode.Parse(body)["select"];
                if (!Effects.Contains(name)) { Reply(ctx, 400, ""); return; }
                SelectEffect(name);
                Reply(ctx, 204, "");
            }
            else Reply(ctx, 404, "");
        }

        void SetState(JsonObject body)
        {
            foreach (var item in body)
            {
                int v = item.Value["value"] is JsonValue jv && jv.TryGetValue(out int i) ? i : 0;
                switch (item.Key)
                {
                    case "on": SetOn((bool)item.Value["value"]); break;
                    case "brightness":
                        if (v <= 0) { SetOn(false); break; }
                        SetOn(true);
                        lock (this) Brightness = Math.Min(v, 100);
                        Push(1, 2, Brightness); break;
                    case "hue": Mode("hs"); lock (this) Hue = Math.Clamp(v, 0, 360); Push(1, 3, Hue); break;
                    case "sat": Mode("hs"); lock (this) Saturation = Math.Clamp(v, 0, 100); Push(1, 4, Saturation); break;
                    case "ct": Mode("ct"); lock (this) ColourTemperature = Math.Clamp(v, CtMin, CtMax); Push(1, 5, ColourTemperature); break;
                }
            }
        }

        void SetOn(bool on) { lock (this) { if (On == on) return; On = on; } Push(1, 1, on); }

        void Mode(string mode) { lock (this) { if (ColourMode == mode) return; ColourMode = mode; } Push(1, 6, mode); }

        void SelectEffect(string name) { Mode("effect"); lock (this) Effect = name; Push(3, 1, name); }

        void OpenStream(HttpListenerResponse response)
        {
            response.ContentType = "text/event-stream";
            response.SendChunked = true;
            response.OutputStream.Flush();
            lock (_streams) _streams.Add(response);
        }

        /// <summary>Sends one event to every open event stream.</summary>
        void Push(int id, int attr, JsonNode value)
        {
            var ev = id == 4 ? new JsonObject { ["gesture"] = attr, ["panelId"] = 1 } : new JsonObject { ["attr"] = attr, ["value"] = value };
            var data = new JsonObject { ["events"] = new JsonArray(ev) };
            var text = "id: " + id + "\ndata: " + data.ToJsonString() + "\n\n";
            Report(">> event " + text.Replace("\n", " ").Trim());
            var bytes = Encoding.UTF8.GetBytes(text);
            lock (_streams)
                foreach (var s in _streams.ToArray())
                {
                    try { s.OutputStream.Write(bytes, 0, bytes.Length); s.OutputStream.Flush(); }
                    catch (Exception) { _streams.Remove(s); }
                }
        }

        public override void Command(string line)
        {
            var w = line.Split(' ', 2);
            if (w[0] == "gesture" && w.Length > 1) Push(4, int.Parse(w[1]), null);
            else if (w[0] == "effect" && w.Length > 1) SelectEffect(w[1]);
            else if (w[0] == "port" && w.Length > 1) Move(int.Parse(w[1]));
            else base.Command(line);
        }

        void EndStreams()
        {
            lock (_streams)
            {
                foreach (var s in _streams) { try { s.Abort(); } catch (Exception) { } }
                _streams.Clear();
            }
        }

        public override void Dispose()
        {
            EndStreams();
            base.Dispose();
            Mdns.Dispose();
        }
    }
}
