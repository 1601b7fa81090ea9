using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Dorrorel_NvxEdidManagement.Models;
using Serilog;

namespace Dorrorel_NvxEdidManagement
{
    /// <summary>
    /// The EDID settings of a DM-NVX over its web API (HTTPS, JSON under "Device"): a session opened by
    /// POST /userlogin.html (login=&lt;user&gt;&amp;&amp;passwd=&lt;password&gt;; the device answers with a session cookie and
    /// a CREST-XSRF-TOKEN header), then GET /Device/DeviceInfo, /Device/DeviceSpecific, /Device/DeviceCapabilities,
    /// /Device/EdidMgmnt, /Device/AudioVideoInputOutput/GlobalConfig and .../Inputs, and POSTs of partial objects to
    /// the last two; GET /logout ends it. The device's certificate is its own (self-signed): it is accepted.
    /// The address may carry a port ("host:port").
    /// </summary>
    public class NvxEdidManagement
    {
        ILogger _classLogger = Log.Logger.ForContext<NvxEdidManagement>();
        HttpClient _client;

        public ILogger ClassLogger
        {
            get => _classLogger;
            set => _classLogger = value?.ForContext<NvxEdidManagement>();
        }

        /// <summary>Logs in; throws HttpRequestException when the device refuses the user or cannot be reached.</summary>
        public async Task ConnectAsync(string ipAddress, string userName, string password)
        {
            _client?.Dispose();
            _client = null;
            var handler = new HttpClientHandler { CookieContainer = new CookieContainer(), ServerCertificateCustomValidationCallback = (m, c, ch, e) => true };
            var client = new HttpClient(handler) { BaseAddress = new Uri("https://" + ipAddress + "/"), Timeout = TimeSpan.FromSeconds(10) };
            try
            {
                (await client.GetAsync("userlogin.html")).EnsureSuccessStatusCode();
                var login = new StringContent($"login={Uri.EscapeDataString(userName ?? "")}&&passwd={Uri.EscapeDataString(password ?? "")}", Encoding.UTF8, "application/x-www-form-urlencoded");
                using var response = await client.PostAsync("userlogin.html", login);
                if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.Unauthorized)
                    throw new HttpRequestException("Login refused for user " + userName, null, response.StatusCode);
                response.EnsureSuccessStatusCode();
                if (response.Headers.TryGetValues("CREST-XSRF-TOKEN", out var token))
                    client.DefaultRequestHeaders.Add("X-CREST-XSRF-TOKEN", token.First());
            }
            catch (Exception)
            {
                client.Dispose();
                throw;
            }
            _classLogger?.Debug("Logged in to {Address}", ipAddress);
            _client = client;
        }

        public async Task DisconnectAsync()
        {
            var client = _client;
            _client = null;
            if (client == null) return;
            try { await client.GetAsync("logout"); }
            finally { client.Dispose(); }
        }

        HttpClient Client => _client ?? throw new InvalidOperationException("Not logged in to the device");

        /// <summary>The object at path (below "Device") of the device's answer to GET /Device/&lt;path&gt;.</summary>
        async Task<JsonNode> GetAsync(string path)
        {
            var client = Client;
            _classLogger?.Verbose("GET {Path}", path);
            using var response = await client.GetAsync("Device/" + path);
            response.EnsureSuccessStatusCode();
            JsonNode node = JsonNode.Parse(await response.Content.ReadAsStringAsync())?["Device"];
            foreach (var name in path.Split('/')) node = node?[name];
            return node;
        }

        /// <summary>POSTs {"Device":{...path...: value}}; throws InvalidOperationException when the device does not accept it.</summary>
        async Task PostAsync(string path, JsonNode value)
        {
            var client = Client;
            var names = path.Split('/');
            for (var i = names.Length - 1; i >= 0; i--) value = new JsonObject { [names[i]] = value };
            var body = new JsonObject { ["Device"] = value }.ToJsonString();
            _classLogger?.Verbose("POST {Path} {Body}", path, body);
            using var response = await client.PostAsync("Device/" + path, new StringContent(body, Encoding.UTF8, "application/json"));
            response.EnsureSuccessStatusCode();
            var results = JsonNode.Parse(await response.Content.ReadAsStringAsync())?["Actions"]?[0]?["Results"]?.AsArray();
            var failed = results?.FirstOrDefault(r => (int?)r?["StatusId"] != 0);
            if (failed != null) throw new InvalidOperationException((string)failed["StatusInfo"] ?? "Rejected by the device");
        }

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        static T As<T>(JsonNode node) => node == null ? default : node.Deserialize<T>(Options);

        public async Task<DeviceInfo?> GetDeviceInformationAsync() => As<DeviceInfo>(await GetAsync("DeviceInfo"));
        public async Task<DeviceSpecific?> GetDeviceSpecificAsync() => As<DeviceSpecific>(await GetAsync("DeviceSpecific"));
        public async Task<DeviceCapabilities?> GetDeviceCapabilitiesAsync() => As<DeviceCapabilities>(await GetAsync("DeviceCapabilities"));
        public async Task<EdidManagement?> GetEdidManagementAsync() => As<EdidManagement>(await GetAsync("EdidMgmnt"));
        public async Task<GlobalConfig?> GetGlobalConfigurationAsync() => As<GlobalConfig>(await GetAsync("AudioVideoInputOutput/GlobalConfig"));

        public async Task<IReadOnlyList<Input>> GetInputsAsync() =>
            As<List<Input>>(await GetAsync("AudioVideoInputOutput/Inputs")) ?? new List<Input>();

        /// <summary>Sets the EDID all inputs use; type is the table it comes from ("Copy", "System" or "Custom").</summary>
        public Task SetGlobalEdidAsync(string name, string type)
        {
            return PostAsync("AudioVideoInputOutput/GlobalConfig", new JsonObject { ["GlobalEdid"] = name, ["GlobalEdidType"] = type });
        }

        /// <summary>Sets the EDID of one port of one input (both 0-based).</summary>
        public Task ApplyEdidAsync(int input, int port, string name, string type)
        {
            // Entries before the one that changes are sent empty: the device leaves them as they are.
            var ports = new JsonArray();
            for (var i = 0; i < port; i++) ports.Add(new JsonObject());
            ports.Add(new JsonObject { ["Edid"] = new JsonObject { ["Name"] = name, ["Type"] = type } });
            var inputs = new JsonArray();
            for (var i = 0; i < input; i++) inputs.Add(new JsonObject());
            inputs.Add(new JsonObject { ["Ports"] = ports });
            return PostAsync("AudioVideoInputOutput/Inputs", inputs);
        }
    }
}
