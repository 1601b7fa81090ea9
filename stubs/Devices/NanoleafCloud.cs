// Stand-in for the Nanoleaf cloud account service that 053's CloudClient speaks to (a sign-in service: a plain
// stand-in over HTTP on 127.0.0.1): POST /login {"email","password",...} gives {"auth_token"} when the account's
// email and password match; GET /devices with that bearer token lists the account's panels with their local
// address, port, token and MAC in "customData". Console lines: "account <email> <password>",
// "panel <id> <ip> <port> <token> <mac>".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

namespace Devices
{
    public class NanoleafCloud : HttpDevice
    {
        public string Email = "user@example.com", Password = "password";
        public readonly List<string[]> Panels = new List<string[]>();
        readonly HashSet<string> _tokens = new HashSet<string>();

        public void AddPanel(string id, string ip, int port, string token, string mac)
        {
            lock (Panels) Panels.Add(new[] { id, ip, port.ToString(), token, mac });
        }

        protected override void Handle(HttpListenerContext ctx, string body)
        {
            var path = ctx.Request.Url.AbsolutePath;
            if (ctx.Request.HttpMethod == "POST" && path == "/login")
            {
                var login = JsonNode.Parse(body);
                if ((string)login["email"] != Email || (string)login["password"] != Password) { Reply(ctx, 401, ""); return; }
                var token = Guid.NewGuid().ToString("N");
                lock (_tokens) _tokens.Add(token);
                Reply(ctx, 200, new JsonObject { ["auth_token"] = token }.ToJsonString());
            }
            else if (ctx.Request.HttpMethod == "GET" && path == "/devices")
            {
                var auth = ctx.Request.Headers["Authorization"] ?? "";
                bool known;
                lock (_tokens) known = auth.StartsWith("Bearer ") && _tokens.Contains(auth.Substring(7));
                if (!known) { Reply(ctx, 401, ""); return; }
                JsonNode[] devices;
                lock (Panels)
                    devices = Panels.Select(p => (JsonNode)new JsonObject
                    {
                        ["id"] = p[0], ["type"] = "action.devices.types.LIGHT", ["name"] = new JsonObject { ["name"] = "Shapes " + p[0] },
                        ["deviceInfo"] = new JsonObject { ["manufacturer"] = "Nanoleaf", ["model"] = "NL42" },
                        ["customData"] = new JsonObject { ["ip"] = p[1], ["port"] = int.Parse(p[2]), ["token"] = p[3], ["mac"] = p[4] }
                    }).ToArray();
                Reply(ctx, 200, new JsonObject { ["agentUserId"] = Email, ["devices"] = new JsonArray(devices) }.ToJsonString());
            }
            else Reply(ctx, 404, "");
        }

        public override void Command(string line)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w[0] == "account" && w.Length == 3) { Email = w[1]; Password = w[2]; }
            else if (w[0] == "panel" && w.Length == 6) AddPanel(w[1], w[2], int.Parse(w[3]), w[4], w[5]);
            else base.Command(line);
        }
    }
}
