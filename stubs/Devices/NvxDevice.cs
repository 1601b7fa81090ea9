// Stand-in for a DM-NVX encoder/decoder's web API as 024 uses it (HTTPS, self-signed certificate, JSON under
// "Device"): POST /userlogin.html (login=<user>&&passwd=<password>; 403 when wrong) opens a session (cookie userid,
// header CREST-XSRF-TOKEN), GET /logout ends it; with a session: GET /Device/DeviceInfo, DeviceSpecific,
// DeviceCapabilities, EdidMgmnt, AudioVideoInputOutput/GlobalConfig and .../Inputs; POST .../GlobalConfig
// {GlobalEdid, GlobalEdidType} (all inputs follow it) and .../Inputs [..., {Ports:[..., {Edid:{Name, Type}}]}].
// It keeps the EDID tables and each input's current EDID. Console: "edid <name>" adds a custom EDID.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text.Json.Nodes;

namespace Devices
{
    public class NvxDevice : TlsDevice
    {
        public string User = "admin", Password = "secret", Name = "NVX-STANDIN", Mode = "Transmitter";
        public string GlobalEdid = "DM Default", GlobalEdidType = "System";
        public readonly Dictionary<string, List<string>> Tables = new Dictionary<string, List<string>>
        {
            ["System"] = new List<string> { "DM Default", "4K60 HDR", "1080p Stereo" },
            ["Copy"] = new List<string> { "Copy of Display" },
            ["Custom"] = new List<string>()
        };
        /// <summary>The current EDID of each input's (single) port.</summary>
        public readonly string[] InputEdid = { "DM Default", "DM Default" };
        readonly HashSet<string> _sessions = new HashSet<string>();
        protected override void Serve(TcpClient client)
        {
            try
            {
                using var ssl = Secure(client);
                var (method, path, headers, text) = ReadRequest(ssl);
                headers.TryGetValue("cookie", out var cookie);
                var session = (cookie ?? "").Split(';').Select(c => c.Trim()).FirstOrDefault(c => c.StartsWith("userid="))?.Substring(7);
                int code = 200;
                string answer, extra = "";
                lock (_sessions) answer = Route(method, path, text, session, ref code, ref extra);
                Answer(ssl, code, code == 200 ? "OK" : "Error", answer, extra);
            }
            catch (Exception e) { Report("connection: " + e.Message); }
            client.Close();
        }

        string Route(string method, string path, string body, string session, ref int code, ref string extra)
        {
            if (path == "/userlogin.html")
            {
                if (method == "GET") return "";
                var form = body.Split("&&").Select(p => p.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
                if (!form.TryGetValue("login", out var u) || !form.TryGetValue("passwd", out var p) || u != User || p != Password) { code = 403; return "{\"error\":\"login failed\"}"; }
                var id = Guid.NewGuid().ToString("N");
                _sessions.Add(id);
                extra = $"Set-Cookie: userid={id}; Path=/; Secure\r\nCREST-XSRF-TOKEN: {Guid.NewGuid():N}\r\n";
                return "";
            }
            if (session == null || !_sessions.Contains(session)) { code = 401; return "{\"error\":\"not logged in\"}"; }
            if (path == "/logout") { _sessions.Remove(session); return ""; }
            // A POST here needs only the session cookie. No CREST-XSRF-TOKEN header is checked,
            // but the real device expects that token to come back as an X-CREST-XSRF-TOKEN header
            // on requests that change settings.
            if (method == "POST") return Post(path, JsonNode.Parse(body)?["Device"]);
            JsonNode value = path switch
            {
                "/Device/DeviceInfo" => new JsonObject { ["Name"] = Name, ["Model"] = "DM-NVX-360" },
                "/Device/DeviceSpecific" => new JsonObject { ["DeviceMode"] = Mode },
                "/Device/DeviceCapabilities" => new JsonObject { ["PortConfig"] = new JsonObject { ["NumberOfHdmiInputs"] = InputEdid.Length, ["NumberOfDmOutputs"] = 0, ["NumberOfHdmiOutputs"] = 1 } },
                "/Device/EdidMgmnt" => new JsonObject
                {
                    ["CopyEdidList"] = Table("Copy"), ["SystemEdidList"] = Table("System"), ["CustomEdidList"] = Table("Custom")
                },
                "/Device/AudioVideoInputOutput/GlobalConfig" => new JsonObject { ["GlobalEdid"] = GlobalEdid, ["GlobalEdidType"] = GlobalEdidType },
                "/Device/AudioVideoInputOutput/Inputs" => new JsonArray(InputEdid.Select(e => (JsonNode)new JsonObject
                {
                    ["Ports"] = new JsonArray(new JsonObject { ["Edid"] = new JsonObject { ["CurrentEdid"] = e } })
                }).ToArray()),
                _ => null
            };
            if (value == null) { code = 404; return "{\"error\":\"no such path\"}"; }
            var names = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            for (var i = names.Length - 1; i >= 0; i--) value = new JsonObject { [names[i]] = value };
            return value.ToJsonString();
        }

        JsonObject Table(string type)
        {
            var o = new JsonObject();
            var list = Tables[type];
            for (var i = 0; i < list.Count; i++) o["Edid" + (i + 1)] = new JsonObject { ["Name"] = list[i] };
            return o;
        }

        string Post(string path, JsonNode device)
        {
            string Result(int id, string info) => new JsonObject
            {
                ["Actions"] = new JsonArray(new JsonObject { ["Results"] = new JsonArray(new JsonObject { ["Path"] = path, ["StatusId"] = id, ["StatusInfo"] = info }) })
            }.ToJsonString();
            bool Known(string name, string type) => name != null && type != null && Tables.TryGetValue(type, out var t) && t.Contains(name);
            var avio = device?["AudioVideoInputOutput"];
            if (path == "/Device/AudioVideoInputOutput/GlobalConfig" && avio?["GlobalConfig"] is JsonObject g)
            {
                string name = (string)g["GlobalEdid"], type = (string)g["GlobalEdidType"];
                if (!Known(name, type)) return Result(1, "Unknown EDID");
                GlobalEdid = name; GlobalEdidType = type;
                for (var i = 0; i < InputEdid.Length; i++) InputEdid[i] = name;
                return Result(0, "OK");
            }
            if (path == "/Device/AudioVideoInputOutput/Inputs" && avio?["Inputs"] is JsonArray inputs)
            {
                for (var i = 0; i < inputs.Count; i++)
                {
                    var edid = inputs[i]?["Ports"]?[0]?["Edid"];
                    if (edid == null) continue;
                    if (i >= InputEdid.Length) return Result(1, "No such input");
                    if (!Known((string)edid["Name"], (string)edid["Type"])) return Result(1, "Unknown EDID");
                    InputEdid[i] = (string)edid["Name"];
                }
                return Result(0, "OK");
            }
            return Result(1, "Not supported");
        }

        public override void Command(string line)
        {
            if (line.StartsWith("edid ")) lock (_sessions) Tables["Custom"].Add(line.Substring(5));
            else base.Command(line);
        }
    }
}
