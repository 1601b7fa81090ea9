/*
 * Logs into a cloud account to get a bearer token, then lists the account's devices as panels with
 * their local address, port, token and MAC. ConnectToApi must succeed before DiscoverDevices
 * returns anything; until then discovery gives null. Both calls block on the async HTTP results
 * and report failures through the optional logger instead of throwing. The base address is read
 * from the environment on each call.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Zenvatix.SimplSharp.Nanoleaf.Common;

namespace midaLio
{
    /// <summary>
    /// Logs into the Nanoleaf cloud account and lists its panels with how to reach them locally. The service's base
    /// address is the setting NANOLEAF_CLOUD_URL (e.g. https://host:port); without it nothing is called.
    /// Login: POST {base}/login {"email","password","client_id","client_secret"} gives {"auth_token"}.
    /// Discovery: GET {base}/devices with "Authorization: Bearer token" gives {"agentUserId","devices":[...]}.
    /// </summary>
    internal sealed class CloudClient
    {
        private readonly string email;
        private readonly string password;
        private readonly string clientId;
        private readonly string clientSecret;
        private readonly HttpClient httpClient = new HttpClient();
        private NanoleafLogDelegate logger;
        /// <summary>
        /// Null means not logged in; only a successful login response sets it.
        /// </summary>
        private string authToken;

        public CloudClient(string email, string password, string clientId, string clientSecret)
        {
            this.email = email;
            this.password = password;
            this.clientId = clientId;
            this.clientSecret = clientSecret;
        }

        public NanoleafLogDelegate GetLogger() => logger;

        public void SetLogger(NanoleafLogDelegate logger) => this.logger = logger;

        public bool IsLoggedIn() => authToken != null;

        private static string BaseAddress => (Environment.GetEnvironmentVariable("NANOLEAF_CLOUD_URL") ?? "").TrimEnd('/');

        public void ConnectToApi()
        {
            // Cleared first so a skipped or failed login leaves IsLoggedIn false even after an
            // earlier success.
            authToken = null;
            if (BaseAddress.Length == 0)
            {
                logger?.Invoke("CloudClient", "ConnectToApi", "No cloud address set (NANOLEAF_CLOUD_URL)");
                return;
            }
            try
            {
                var body = JsonConvert.SerializeObject(new Dictionary<string, string>
                {
                    { "email", email }, { "password", password }, { "client_id", clientId }, { "client_secret", clientSecret }
                });
                // Result blocks the caller; a network failure surfaces as an AggregateException
                // whose message is logged below.
                var response = httpClient.PostAsync(BaseAddress + "/login", new StringContent(body, Encoding.UTF8, "application/json")).Result;
                if (!response.IsSuccessStatusCode)
                {
                    logger?.Invoke("CloudClient", "ConnectToApi", "Login refused: {0}", response.StatusCode);
                    return;
                }
                // A response body that deserializes to null leaves authToken null.
                authToken = JsonConvert.DeserializeObject<AuthCredentials>(response.Content.ReadAsStringAsync().Result)?.AuthToken;
            }
            catch (Exception ex)
            {
                logger?.Invoke("CloudClient", "ConnectToApi", "{0}", ex.Message);
            }
        }

        /// <summary>The account's panels; null when not logged in or the list cannot be had.</summary>
        public List<DiscoveredPanel> DiscoverDevices()
        {
            if (!IsLoggedIn()) return null;
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, BaseAddress + "/devices");
                // The token goes on this request only, not as a default header of the shared
                // client.
                request.Headers.Add("Authorization", "Bearer " + authToken);
                var response = httpClient.SendAsync(request).Result;
                if (!response.IsSuccessStatusCode)
                {
                    logger?.Invoke("CloudClient", "DiscoverDevices", "Discovery refused: {0}", response.StatusCode);
                    return null;
                }
                var sync = JsonConvert.DeserializeObject<SyncResponse>(response.Content.ReadAsStringAsync().Result);
                var panels = new List<DiscoveredPanel>();
                // A missing device list counts as empty, so a logged-in account with no devices
                // gives an empty list, not null.
                foreach (var device in sync?.Devices ?? new HueDevice[0])
                {
                    var local = device.CustomData;
                    // Devices without local connection data cannot be reached directly and are
                    // skipped.
                    if (local == null) continue;
                    panels.Add(new DiscoveredPanel(device.Id, local.Ip, local.Port, local.Token, local.Mac));
                }
                return panels;
            }
            catch (Exception ex)
            {
                logger?.Invoke("CloudClient", "DiscoverDevices", "{0}", ex.Message);
                // Any failure, including a body that is not valid JSON, is logged and gives null.
                return null;
            }
        }
    }
}
