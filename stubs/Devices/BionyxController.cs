// Stand-in for the Bionyx fingerprint access controller: on each scan it POSTs a JSON event (type 10 = finger,
// result 10 = match, 30 = no match) to the processor's CWS path /cws/callerioX on 127.0.0.1:<port>, with
// "Authorization: Bearer <token>" once a token is set. Console lines: "token <t>",
// "scan <acqDevId> <userId or -> <fingerIndex -5..-1|1..5> [result]". It reports the HTTP status of each POST.
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;

namespace Devices
{
    public class BionyxController : DeviceStandIn
    {
        public string Token = "";
        readonly HttpClient _http = new HttpClient();

        /// <summary>port: the processor's CWS port that events are posted to.</summary>
        public override void Start(int port) { Port = port; }

        public int Scan(string acqDevId, string userId, int fingerIndex, int result = 10)
        {
            var body = new JsonObject
            {
                ["type"] = 10, ["result"] = result, ["time"] = DateTime.Now.ToString("s"), ["ctlDevId"] = "ctl1", ["acqDevId"] = acqDevId,
                ["params"] = new JsonObject { ["userId"] = userId == "-" || userId == "" ? null : userId, ["fingerIndex"] = fingerIndex }
            }.ToJsonString();
            var post = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:" + Port + "/cws/callerioX") { Content = new StringContent(body, Encoding.UTF8, "application/json") };
            if (Token.Length > 0) post.Headers.TryAddWithoutValidation("Authorization", "Bearer " + Token);
            Report(">> " + body);
            var status = (int)_http.Send(post).StatusCode;
            Report("<< " + status);
            return status;
        }

        public override void Command(string line)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w[0] == "token") Token = w.Length > 1 ? w[1] : "";
            else if (w[0] == "scan" && w.Length >= 4) Scan(w[1], w[2], int.Parse(w[3]), w.Length > 4 ? int.Parse(w[4]) : 10);
            else base.Command(line);
        }

        public override void Dispose() { _http.Dispose(); }
    }
}
