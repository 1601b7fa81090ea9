// Client of the conference devices' server-sent-events interface, as the bar library (043) uses it:
// HTTPS on port 443, HTTP Basic user "api". GET /api/ssc/state/subscriptions is the event stream; its first message
// carries the session id ({"sessionUUID":"..."}), the others one value each ({"<path>": value}). The session's paths
// are set with PUT /api/ssc/state/subscriptions/{id} (whole list), PUT .../{id}/add and .../{id}/remove (a list of
// paths), read with GET .../{id} and dropped with DELETE .../{id}. A setting is PUT /api/<path> with a JSON body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SennheiserSse.EventArguments;

namespace SennheiserSse
{
    public class SennSse
    {
        const string StreamPath = "/api/ssc/state/subscriptions";
        static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(10);

        readonly string _baseUri;
        readonly HttpClient _client;
        string _sessionUuid;
        int _streaming;

        /// <summary>The event stream opened (true) or ended or could not be opened (false).</summary>
        public event EventHandler<ConnectionEventArgs> ConnectionEvent;
        /// <summary>The stream's session id arrived: subscriptions can be sent from now on.</summary>
        public event EventHandler<LoggedInEventArgs> LoggedInEvent;
        /// <summary>A value message of the stream.</summary>
        public event EventHandler<DataEventArgs> DataEvent;
        /// <summary>The session's paths after an add or remove, as the device lists them.</summary>
        public event EventHandler<SubscriptionEventArgs> SubscriptionEvent;
        /// <summary>Errors and refusals; no method throws.</summary>
        public event EventHandler<MessageEventArgs> MessageEvent;

        /// <param name="baseUri">the device's host name or address</param>
        /// <param name="password">the password of the device's "api" user</param>
        public SennSse(string baseUri, string password)
        {
            _baseUri = "https://" + baseUri + ":443";
            // The devices have self-signed certificates.
            var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (m, c, ch, e) => true };
            _client = new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                Convert.ToBase64String(Encoding.ASCII.GetBytes("api:" + password)));
        }

        /// <summary>Opens the event stream and reads it until it ends; a second call while it runs does nothing.</summary>
        public async Task StartSubscriptions()
        {
            if (Interlocked.Exchange(ref _streaming, 1) == 1) return;
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, _baseUri + StreamPath);
                request.Headers.Accept.ParseAdd("text/event-stream");
                using (var response = await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        Message("event stream refused: " + (int)response.StatusCode + " " + response.ReasonPhrase);
                        return;
                    }
                    Raise(ConnectionEvent, new ConnectionEventArgs(true));
                    using (var reader = new StreamReader(await response.Content.ReadAsStreamAsync()))
                    {
                        // An event is its "data:" lines joined by newlines, ended by a blank line.
                        var data = new StringBuilder();
                        string line;
                        while ((line = await reader.ReadLineAsync()) != null)
                        {
                            if (line.StartsWith("data:"))
                                data.Append(data.Length > 0 ? "\n" : "").Append(line.Substring(5).TrimStart());
                            else if (line.Length == 0 && data.Length > 0)
                            {
                                Dispatch(data.ToString());
                                data.Clear();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Message("event stream: " + e.Message);
            }
            finally
            {
                _sessionUuid = null;
                Interlocked.Exchange(ref _streaming, 0);
                Raise(ConnectionEvent, new ConnectionEventArgs(false));
            }
        }

        void Dispatch(string data)
        {
            JObject json;
            try { json = JObject.Parse(data); }
            catch (JsonException) { Message("not a JSON object: " + data); return; }
            var id = json["sessionUUID"];
            if (id != null)
            {
                _sessionUuid = id.ToString();
                Raise(LoggedInEvent, new LoggedInEventArgs(true));
            }
            else Raise(DataEvent, new DataEventArgs(json));
        }

        /// <summary>Replaces the session's paths by a JSON list, e.g. ["/api/device/site","/api/device/state"].</summary>
        public async Task UpdateSubscriptions(string subscriptionList)
        {
            if (HasSession()) await Send(HttpMethod.Put, SessionPath(""), subscriptionList);
        }

        /// <summary>Adds one path to the session, then reports the session's paths.</summary>
        public async Task AddSubscriptions(string path)
        {
            if (HasSession() && await Send(HttpMethod.Put, SessionPath("/add"), JsonConvert.SerializeObject(new[] { path })) != null)
                await GetSubscriptions();
        }

        /// <summary>Drops one path from the session, then reports the session's paths.</summary>
        public async Task RemoveSubscriptions(string path)
        {
            if (HasSession() && await Send(HttpMethod.Put, SessionPath("/remove"), JsonConvert.SerializeObject(new[] { path })) != null)
                await GetSubscriptions();
        }

        async Task GetSubscriptions()
        {
            var body = await Send(HttpMethod.Get, SessionPath(""), null);
            if (body == null) return;
            try
            {
                var paths = JsonConvert.DeserializeObject<List<string>>(body);
                Raise(SubscriptionEvent, new SubscriptionEventArgs(paths.Select(p => "\"" + p + "\"").ToList()));
            }
            catch (JsonException) { Message("subscription list: " + body); }
        }

        /// <summary>Ends the session; the device then closes the event stream.</summary>
        public async Task StopSubscriptions()
        {
            if (HasSession() && await Send(HttpMethod.Delete, SessionPath(""), null) != null) _sessionUuid = null;
        }

        /// <summary>Sends a setting, e.g. ("/api/device/identification", "{\"visual\":true}").</summary>
        public async Task ChangeData(string path, string body)
        {
            await Send(HttpMethod.Put, path, body);
        }

        bool HasSession()
        {
            if (_sessionUuid == null) Message("no session: start the subscriptions first");
            return _sessionUuid != null;
        }

        string SessionPath(string tail) { return StreamPath + "/" + _sessionUuid + tail; }

        /// <summary>One request; the answer's body on success, else null (the reason goes to MessageEvent).</summary>
        async Task<string> Send(HttpMethod method, string path, string json)
        {
            try
            {
                using (var cancel = new CancellationTokenSource(RequestTimeout))
                using (var request = new HttpRequestMessage(method, _baseUri + path))
                {
                    if (json != null) request.Content = new StringContent(json, Encoding.UTF8, "application/json");
                    using (var response = await _client.SendAsync(request, cancel.Token))
                    {
                        var body = await response.Content.ReadAsStringAsync();
                        if (response.IsSuccessStatusCode) return body;
                        Message(method + " " + path + ": " + (int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                }
            }
            catch (Exception e)
            {
                Message(method + " " + path + ": " + e.Message);
            }
            return null;
        }

        void Message(string text) { Raise(MessageEvent, new MessageEventArgs(text)); }

        void Raise<T>(EventHandler<T> handler, T args)
        {
            if (handler != null) handler(this, args);
        }
    }
}
