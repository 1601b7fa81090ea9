// Stand-in for the conference bar that 043/046 drive, and (SennheiserSseDevice) the HTTPS server-sent-events
// interface it shares with the ceiling microphone (SennheiserCeiling.cs): HTTPS with a self-signed certificate,
// HTTP Basic user "api" (Password), the event stream GET /api/ssc/state/subscriptions (first message: the session
// id), the session's subscriptions (PUT /api/ssc/state/subscriptions/{id}[/add|/remove], GET, DELETE), and settings
// PUT /api/<path> (objects merged, arrays replaced, .../<list>/<n> sets one element of a list), each change pushed to
// the sessions that subscribed its path as data: {"<path>": value}. It keeps every path's value in memory.
// A line typed at its console, "set <path> <json>", is a change made on the device itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

namespace Devices
{
    public abstract class SennheiserSseDevice : TlsDevice
    {
        const string StreamPath = "/api/ssc/state/subscriptions";
        public string Password = "secret";
        readonly Dictionary<string, JsonNode> _state = new Dictionary<string, JsonNode>();
        readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();

        class Session
        {
            public string Id = Guid.NewGuid().ToString();
            public List<string> Paths = new List<string>();
            public Stream Stream;
        }

        /// <summary>The device's paths and their values at power-on, as one JSON object.</summary>
        protected abstract string InitialState { get; }

        protected SennheiserSseDevice()
        {
            foreach (var kv in JsonNode.Parse(InitialState).AsObject()) _state[kv.Key] = kv.Value.DeepClone();
        }

        /// <summary>The stored value of a path as JSON text, null when the device has no such path.</summary>
        public string Get(string path)
        {
            lock (_state) return _state.TryGetValue(path, out var v) ? v.ToJsonString() : null;
        }

        public override void Dispose()
        {
            base.Dispose();
            lock (_sessions) foreach (var s in _sessions.Values) s.Stream.Dispose();
        }

        public override void Command(string line)
        {
            var w = line.Split(' ', 3);
            if (w.Length == 3 && w[0] == "set") { lock (_state) _state[w[1]] = JsonNode.Parse(w[2]); Push(w[1]); }
            else base.Command(line);
        }

        protected override void Serve(TcpClient client)
        {
            try
            {
                var ssl = Secure(client);
                var (method, path, headers, text) = ReadRequest(ssl);
                headers.TryGetValue("authorization", out var auth);
                if (auth != "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("api:" + Password)))
                    Answer(ssl, 401, "Unauthorized", "{\"error\":\"unauthorized\"}", "WWW-Authenticate: Basic realm=\"api\"\r\n");
                else if (method == "GET" && path == StreamPath) { Stream(ssl); return; }
                else Route(ssl, method, path, text);
                ssl.Dispose();
            }
            catch (Exception e) { Report("connection: " + e.Message); }
            client.Close();
        }

        /// <summary>The event stream: a new session, its id first, then the pushed values until the client goes or the session is deleted.</summary>
        void Stream(SslStream ssl)
        {
            var session = new Session { Stream = ssl };
            var head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/event-stream\r\nCache-Control: no-cache\r\nConnection: close\r\n\r\n");
            lock (session) { ssl.Write(head, 0, head.Length); }
            lock (_sessions) _sessions[session.Id] = session;
            Send(session, "{\"sessionUUID\":\"" + session.Id + "\"}");
            try { while (ssl.Read(new byte[256], 0, 256) > 0) { } } catch (Exception) { }
            lock (_sessions) _sessions.Remove(session.Id);
            Report("session " + session.Id + " ended");
        }

        void Send(Session session, string json)
        {
            Report(">> data: " + json);
            var bytes = Encoding.UTF8.GetBytes("data: " + json + "\n\n");
            try { lock (session) { session.Stream.Write(bytes, 0, bytes.Length); session.Stream.Flush(); } }
            catch (Exception e) { Report("push: " + e.Message); }
        }

        /// <summary>Sends the value of a path to each session that subscribed it.</summary>
        void Push(string path, Session only = null)
        {
            string value = Get(path);
            if (value == null) return;
            Session[] all;
            lock (_sessions) all = _sessions.Values.Where(s => only == null || s == only).ToArray();
            foreach (var s in all)
                if (s.Paths.Contains(path)) Send(s, new JsonObject { [path] = JsonNode.Parse(value) }.ToJsonString());
        }

        void Route(Stream s, string method, string path, string body)
        {
            if (path.StartsWith(StreamPath + "/"))
            {
                var rest = path.Substring(StreamPath.Length + 1).Split('/');
                Session session;
                lock (_sessions) _sessions.TryGetValue(rest[0], out session);
                if (session == null) { Answer(s, 404, "Not Found", "{\"error\":\"no such session\"}"); return; }
                string op = rest.Length > 1 ? rest[1] : "";
                if (method == "GET" && op == "") { lock (session) Answer(s, 200, "OK", new JsonArray(session.Paths.Select(p => (JsonNode)p).ToArray()).ToJsonString()); return; }
                if (method == "DELETE" && op == "") { Answer(s, 200, "OK", "{}"); session.Stream.Dispose(); return; }
                if (method != "PUT" || (op != "" && op != "add" && op != "remove")) { Answer(s, 405, "Method Not Allowed", "{}"); return; }
                List<string> paths;
                try { paths = JsonNode.Parse(body).AsArray().Select(p => (string)p).ToList(); }
                catch (Exception) { Answer(s, 400, "Bad Request", "{\"error\":\"a list of paths is expected\"}"); return; }
                List<string> added;
                lock (session)
                {
                    var before = session.Paths.ToList();
                    if (op == "") session.Paths = paths.Distinct().ToList();
                    else if (op == "add") session.Paths = session.Paths.Concat(paths).Distinct().ToList();
                    else session.Paths = session.Paths.Except(paths).ToList();
                    added = session.Paths.Except(before).ToList();
                }
                Answer(s, 200, "OK", "{}");
                foreach (var p in added) Push(p, session);
                return;
            }
            // Any path held in the state accepts a PUT, including identity, firmware version and
            // level readings. On the real device these are values it only reports, not settings a
            // client can write.
            if (method != "PUT") { Answer(s, 405, "Method Not Allowed", "{}"); return; }
            JsonNode value;
            try { value = JsonNode.Parse(body); }
            catch (Exception) { Answer(s, 400, "Bad Request", "{\"error\":\"invalid JSON\"}"); return; }
            string changed = null;
            lock (_state)
            {
                int cut = path.LastIndexOf('/');
                if (_state.TryGetValue(path, out var old)) { _state[path] = Merge(old, value); changed = path; }
                else if (int.TryParse(path.Substring(cut + 1), out int i) && _state.TryGetValue(path.Substring(0, cut), out var list)
                    && list is JsonArray array && i >= 0 && i < array.Count)
                {
                    array[i] = Merge(array[i], value);
                    changed = path.Substring(0, cut);
                }
            }
            if (changed == null) { Answer(s, 404, "Not Found", "{\"error\":\"no such path\"}"); return; }
            Answer(s, 200, "OK", "{}");
            Push(changed);
        }

        /// <summary>Objects are merged member by member; anything else replaces the old value.</summary>
        static JsonNode Merge(JsonNode old, JsonNode value)
        {
            if (!(old is JsonObject o) || !(value is JsonObject v)) return value.DeepClone();
            var result = (JsonObject)o.DeepClone();
            foreach (var kv in v) result[kv.Key] = result.ContainsKey(kv.Key) ? Merge(result[kv.Key], kv.Value) : kv.Value.DeepClone();
            return result;
        }
    }

    public class SennheiserBar : SennheiserSseDevice
    {
        protected override string InitialState { get { return @"{
  ""/api/device/state"": {""state"": ""Ok"", ""warnings"": []},
  ""/api/device/site"": {""deviceName"": ""Bar Room 1"", ""location"": ""Room 1"", ""position"": ""Front""},
  ""/api/device/identification"": {""visual"": false},
  ""/api/device/identity"": {""product"": ""Conference Bar"", ""serial"": ""BAR0001""},
  ""/api/firmware/update/state"": {""deviceVersion"": ""1.2.0""},
  ""/api/device/leds/ring"": {""brightness"": 3},
  ""/api/device/feedback"": {""soundPrompts"": true},
  ""/api/audio/soundProfile"": {""preset"": ""speech""},
  ""/api/audio/outputs/speaker"": {""volume"": 40},
  ""/api/audio/outputs/speaker/customEq"": [0, 0, 0, 0, 0, 0, 0],
  ""/api/audio/inputs/internalMic"": {""enabled"": true},
  ""/api/audio/inputs/internalMic/level"": {""peak"": -40},
  ""/api/audio/inputs/internalMic/mute"": {""enabled"": false},
  ""/api/audio/inputs/internalMic/customEq"": [0, 0, 0, 0, 0, 0, 0],
  ""/api/audio/inputs/internalMic/noiseGate"": {""enabled"": false},
  ""/api/audio/inputs/internalMic/beam"": {""position"": 90},
  ""/api/audio/inputs/internalMic/exclusionZones"": [{""enabled"": false}, {""enabled"": false}, {""enabled"": false}],
  ""/api/audio/inputs/internalMic/priorityZones"": [{""enabled"": false}],
  ""/api/audio/inputs/usb"": {""level"": -20},
  ""/api/audio/inputs/bluetooth"": {""level"": -30},
  ""/api/audio/inputs/usb/speakerMicLevels"": {""signalLevel"": -35},
  ""/api/interfaces/bluetooth"": {""enabled"": false},
  ""/api/video/input/internalCamera"": {""enabled"": true},
  ""/api/video/input/internalCamera/aiAccess"": {""autoFramingEnabled"": false, ""personTilingEnabled"": false},
  ""/api/video/input/internalCamera/movement"": {""panPosition"": 0, ""tiltPosition"": 0, ""zoomPosition"": 100}
}"; } }
    }
}
