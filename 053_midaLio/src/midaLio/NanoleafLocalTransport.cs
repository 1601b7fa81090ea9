/*
 * Talks to a panel controller over its local HTTP API. Request paths embed the access token. State
 * and effect changes are sent as PUTs on a Crestron pool thread, and failures are reported through
 * an optional logger delegate. A separate long-lived GET to the events endpoint is read as a
 * server-sent stream; each id: and data: pair is parsed and turned into calls on the public On…
 * delegates. StartEventStream sets the active flag and queues WatchEventStream; StopEventStream
 * clears the flag and aborts the open request. GetPanelInfo is the blocking call and returns a
 * parsed status or null.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Net.Http;
using System.Threading;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Crestron.SimplSharp;
using Zenvatix.SimplSharp.Nanoleaf.Common;
using Zenvatix.SimplSharp.Nanoleaf.LocalApiResponses;

namespace midaLio
{
    internal sealed class NanoleafLocalTransport
    {
        private NanoleafLogDelegate logger = null;
        private HttpClient httpClient = null;
        /// <summary>
        /// host and port are kept for MatchesHost comparisons; requests themselves are built from
        /// baseUri.
        /// </summary>
        private string host = null;
        private int port = -1;
        private Uri baseUri = null;
        private string accessToken = null;

        /// <summary>
        /// Values reach these callbacks already scaled. Brightness and saturation arrive as 0–1
        /// fractions, hue as a fraction of 360, and colour temperature unscaled.
        /// </summary>
        public NanoleafDoubleDelegate OnBrightnessChanged;
        public NanoleafLongDelegate OnColourTemperatureChanged;
        public NanoleafDoubleDelegate OnSaturationChanged;
        public NanoleafDoubleDelegate OnHueChanged;
        public NanoleafStringDelegate OnEffectChanged;
        public NanoleafStringArrayDelegate OnEffectsListChanged;
        public NanoleafBoolDelegate OnPowerChanged;
        public NanoleafIntDelegate OnGestureChanged;
        public NanoleafDelegate OnModeReset;
        public NanoleafBoolDelegate OnStreamingStateChanged;

        /// <summary>
        /// Loop condition of WatchEventStream. Clearing it ends the reconnect loop once the current
        /// read returns.
        /// </summary>
        private bool eventStreamActive = false;

        /// <summary>
        /// Kept so StopEventStream can abort it and unblock the reader thread.
        /// </summary>
        private HttpWebRequest eventStreamRequest = null;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="host"></param>
        /// <param name="port"></param>
        /// <param name="accessToken"></param>
        public NanoleafLocalTransport(string host, int port, string accessToken)
        {
            this.host = host;
            this.port = port;

            this.baseUri = new Uri(String.Format("http://{0}:{1}", host, port));

            this.httpClient = new HttpClient();

            this.accessToken = accessToken;
        }

        public NanoleafLogDelegate GetLogger()
        {
            return this.logger;
        }

        public void SetLogger(NanoleafLogDelegate logger)
        {
            this.logger = logger;
        }

        public bool MatchesHost(string host, int port)
        {
            // Uses non-short-circuit &, so both comparisons run. String == is ordinal and
            // case-sensitive.
            return this.host == host & this.port == port;
        }

        public bool MatchesHostAndToken(string host, int port, string accessToken)
        {
            return this.MatchesHost(host, port) & this.accessToken == accessToken;
        }

        /// <summary>
        /// Call API
        /// </summary>
        /// <param name="path"></param>
        /// <param name="body"></param>
        /// <param name="verb"></param>
        /// <returns></returns>
        private HttpResponseMessage SendRequest(string path, string body, HttpVerb verb)
        {
            // An absolute path such as /api/v1/x replaces any path on baseUri while keeping its
            // scheme, host and port.
            Uri link = new Uri(this.baseUri, path);
            // A null body sends no content. StringContent defaults to a text/plain media type with
            // UTF-8 encoding.
            HttpContent data = body != null ? new StringContent(body, Encoding.UTF8) : null;

            switch (verb)
            {
                case HttpVerb.POST:
                    // .Result blocks the calling thread until the response arrives.
                    // SendRequestAsync runs this on a pool thread, while GetPanelInfo blocks its
                    // own caller.
                    return this.httpClient.PostAsync(link, data).Result;

                case HttpVerb.GET:
                    return this.httpClient.GetAsync(link).Result;

                case HttpVerb.PUT:
                    return this.httpClient.PutAsync(link, data).Result;

                // Any other verb yields null, which SendRequestAsync logs as unreachable.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Keeps the token out of logged URLs by replacing every occurrence. For example, path
        /// /api/v1/abc/state with token abc becomes /api/v1/&lt;token&gt;/state. With no token or a
        /// null path, the path is returned unchanged.
        /// </summary>
        private string RedactToken(string path)
        {
            if (string.IsNullOrEmpty(this.accessToken) || path == null)
            {
                return path;
            }
            return path.Replace(this.accessToken, "<token>");
        }

        private void SendRequestAsync(TransportRequest request)
        {
            // Queues the work and returns at once, so callers get no result or error. The callback
            // runs on the pool thread only for 2xx responses.
            CrestronInvoke.BeginInvoke(delegate (object state)
            {
                try
                {
                    HttpResponseMessage httpResponseMessage = this.SendRequest(request.GetPath(), request.GetBody(), request.GetVerb());
                    if (httpResponseMessage == null)
                    {
                        this.GetLogger()?.Invoke("NanoleafLocalTransport", "SendRequestAsync", "Shape is unreachable");
                    }
                    else if (!httpResponseMessage.IsSuccessStatusCode)
                    {
                        // Logs the status code and the full URL with the token redacted; the
                        // callback is not invoked.
                        this.GetLogger()?.Invoke("NanoleafLocalTransport", "SendRequestAsync", "Response Code \"{0}\" for request \"{1}\"",
                            httpResponseMessage.StatusCode,
                            new Uri(this.baseUri, this.RedactToken(request.GetPath())));
                    }
                    else
                    {
                        // Reads the body synchronously before handing it on. A null callback means
                        // the response is dropped.
                        request.GetCallback()?.Invoke(httpResponseMessage.Content.ReadAsStringAsync().Result);
                    }

                }
                catch (Exception ex)
                {
                    // Catches failures from the request, from reading the body and from the
                    // callback itself, so none escape the pool thread.
                    this.GetLogger()?.Invoke("NanoleafLocalTransport", "SendRequestAsync", "{0} - {1}", ex.Message, ex.StackTrace);
                }

            });
        }

        public string GetAccessToken()
        {
            return this.accessToken;
        }

        public PanelStatus GetPanelInfo()
        {
            try
            {
                // Blocks the caller until the body is read. Network or JSON errors fall into the
                // catch and give null.
                string response = this.SendRequest("/api/v1/" + this.accessToken, null, HttpVerb.GET).Content.ReadAsStringAsync().Result;
                PanelStatus panelStatus = JsonConvert.DeserializeObject<PanelStatus>(response);
                // DeserializeObject returns null for an empty body or a literal null; that case is
                // logged and null is returned.
                if (panelStatus == null)
                {
                    this.GetLogger()?.Invoke("NanoleafLocalTransport", "GetPanelInfo", "Panel Info response could not be deserialised.");
                }
                return panelStatus;
            }
            catch (Exception ex)
            {
                this.GetLogger()?.Invoke("NanoleafLocalTransport", "GetPanelInfo", ex.Message);
                return null;
            }
        }

        public void SetBrightness(int value, long? duration)
        {
            string body;
            // Duration is added only when supplied. For example, value 50 with duration 10 gives
            // {"brightness":{"value":50,"duration":10}}; the doubled braces in the format produce
            // literal braces.
            if (!duration.HasValue)
            {
                body = string.Format("{{\"brightness\":{{\"value\":{0}}}}}", value);
            }
            else
            {
                body = string.Format("{{\"brightness\":{{\"value\":{0},\"duration\":{1}}}}}", value, duration);
            }
            TransportRequest request = new TransportRequest();
            // Each state setter PUTs a one-attribute body to /api/v1/{token}/state with no
            // callback, so only failures surface, through the logger.
            request.SetPath("/api/v1/" + this.accessToken + "/state");
            request.SetBody(body);
            request.SetCallback(null);
            request.SetVerb(HttpVerb.PUT);
            SendRequestAsync(request);
        }

        public void IncrementBrightness(int increment)
        {
            TransportRequest request = new TransportRequest();
            request.SetPath("/api/v1/" + this.accessToken + "/state");
            // The increment is formatted as given, so -10 gives {"brightness":{"increment":-10}}.
            request.SetBody(string.Format("{{\"brightness\":{{\"increment\":{0}}}}}", increment));
            request.SetCallback(null);
            request.SetVerb(HttpVerb.PUT);
            SendRequestAsync(request);
        }

        public void SetColourTemperature(int value)
        {
            TransportRequest request = new TransportRequest();
            request.SetPath("/api/v1/" + this.accessToken + "/state");
            request.SetBody(string.Format("{{\"ct\":{{\"value\":{0}}}}}", value));
            request.SetCallback(null);
            request.SetVerb(HttpVerb.PUT);
            SendRequestAsync(request);
        }

        public void IncrementColourTemperature(int increment)
        {
            TransportRequest request = new TransportRequest();
            request.SetPath("/api/v1/" + this.accessToken + "/state");
            request.SetBody(string.Format("{{\"ct\":{{\"increment\":{0}}}}}", increment));
            request.SetCallback(null);
            request.SetVerb(HttpVerb.PUT);
            SendRequestAsync(request);
        }

        public void SetSaturation(int value)
        {
            TransportRequest request = new TransportRequest();
            request.SetPath("/api/v1/" + this.accessToken + "/state");
            request.SetBody(string.Format("{{\"sat\":{{\"value\":{0}}}}}", value));
            request.SetCallback(null);
            request.SetVerb(HttpVerb.PUT);
            SendRequestAsync(request);
        }

        public void SetHue(int value)
        {
            TransportRequest request = new TransportRequest();
            request.SetPath("/api/v1/" + this.accessToken + "/state");
            request.SetBody(string.Format("{{\"hue\":{{\"value\":{0}}}}}", value));
            request.SetCallback(null);
            request.SetVerb(HttpVerb.PUT);
            SendRequestAsync(request);
        }

        public void SetEffect(string effectName)
        {
            TransportRequest request = new TransportRequest();
            request.SetPath("/api/v1/" + this.accessToken + "/effects");
            // JsonConvert.ToString quotes and escapes the name, so names containing quotes or
            // backslashes still produce valid JSON.
            request.SetBody("{\"select\":" + JsonConvert.ToString(effectName) + "}");
            request.SetCallback(null);
            request.SetVerb(HttpVerb.PUT);
            SendRequestAsync(request);
        }

        public void StartEventStream()
        {
            // The flag is set before the watcher is queued, so its loop sees true on the first
            // check.
            this.eventStreamActive = true;
            this.OnStreamingStateChanged.Invoke(true);

            CrestronInvoke.BeginInvoke(this.WatchEventStream);
        }

        public void StopEventStream()
        {
            // Clearing the flag alone would leave the watcher blocked in a read. Abort makes that
            // read throw, the catch swallows the "aborted" message, and the loop then exits on the
            // false flag.
            this.eventStreamActive = false;

            if (this.eventStreamRequest != null)
            {
                this.eventStreamRequest.Abort();
            }

            this.OnStreamingStateChanged.Invoke(false);
        }
        
        private bool ParseBool(JToken token)
        {
            // bool.Parse is case-insensitive and throws on any other text; DeserialiseEvent's
            // catch logs that.
            return bool.Parse(token.ToString());
        }

        private int ParseInt(JToken token)
        {
            // Throws FormatException for text such as a decimal; DeserialiseEvent's catch handles
            // it.
            return int.Parse(token.ToString());
        }

        private void DeserialiseEvent(string data, int eventType)
        {
            try
            {
                EventstreamEvent[] events;

                // Only type 4 is parsed with the gesture shape. Every other id, including unknown
                // ones, is parsed as attribute events before the switch.
                if (eventType == 4)
                {
                    events = JsonConvert.DeserializeObject<EventstreamResponse<GestureEvent>>(data).Events;
                }
                else
                {
                    events = JsonConvert.DeserializeObject<EventstreamResponse<AttributeEvent>>(data).Events;
                }

                switch (eventType)
                {
                    //state
                    case 1:

                        foreach (AttributeEvent attributeEvent in events.Cast<AttributeEvent>())
                        {
                            switch (attributeEvent.Attr)
                            {
                                //onOff
                                case 1:
                                    OnPowerChanged?.Invoke(ParseBool(attributeEvent.Value));
                                    break;
                                //brightness
                                case 2:
                                    // Example: 75 becomes 0.75. Dividing by 100.0 makes the result
                                    // a double rather than an integer.
                                    OnBrightnessChanged?.Invoke(ParseInt(attributeEvent.Value) / 100.0);
                                    break;
                                //hue
                                case 3:
                                    // Example: hue 180 becomes 0.5.
                                    OnHueChanged?.Invoke(ParseInt(attributeEvent.Value) / 360.0);
                                    break;
                                //sat
                                case 4:
                                    OnSaturationChanged?.Invoke(ParseInt(attributeEvent.Value) / 100.0);
                                    break;
                                //ct
                                case 5:
                                    // The int is passed through unscaled, widened to long.
                                    OnColourTemperatureChanged?.Invoke(ParseInt(attributeEvent.Value));
                                    break;
                                //colorMode
                                case 6:
                                    // Zeroes the values of modes that are no longer active. hs
                                    // clears colour temperature, ct clears hue and saturation, and
                                    // effect clears all three. OnModeReset fires only for hs and
                                    // ct; other values are ignored.
                                    if (attributeEvent.Value.ToString() == "hs")
                                    {
                                        OnModeReset?.Invoke();
                                        OnColourTemperatureChanged?.Invoke(0L);
                                    }
                                    else if (attributeEvent.Value.ToString() == "ct")
                                    {
                                        OnModeReset?.Invoke();
                                        OnHueChanged?.Invoke(0.0);
                                        OnSaturationChanged?.Invoke(0.0);
                                    }
                                    else if (attributeEvent.Value.ToString() == "effect")
                                    {
                                        OnColourTemperatureChanged?.Invoke(0L);
                                        OnHueChanged?.Invoke(0.0);
                                        OnSaturationChanged?.Invoke(0.0);
                                    }
                                    break;
                            }
                        }

                        break;

                    //panelLayout
                    case 2:
                        // Layout events are parsed but produce no callback.
                        break;

                    //effects
                    case 3:

                        // Ordering by a bool descending puts effectsList (attr 2) entries before
                        // select (attr 1) entries, because true sorts above false. Subscribers
                        // therefore get the new list before the selected effect from the same
                        // event.
                        foreach (AttributeEvent attributeEvent in events.Cast<AttributeEvent>().OrderByDescending(e => e.Attr == 2).ToArray())
                        {
                            switch (attributeEvent.Attr)
                            {
                                //select
                                case 1:
                                    OnEffectChanged?.Invoke(attributeEvent.Value.ToString());
                                    break;
                                //effectsList
                                case 2:
                                    // ToObject throws if the value is not a string array; the
                                    // catch below logs it.
                                    string[] effects = attributeEvent.Value.ToObject<string[]>();
                                    OnEffectsListChanged?.Invoke(effects);

                                    break;
                            }
                        }
                        break;

                    //touch
                    case 4:
                        foreach (GestureEvent gestureEvent in events.Cast<GestureEvent>())
                        {
                            // Each gesture in the batch is forwarded in arrival order.
                            OnGestureChanged?.Invoke(gestureEvent.Gesture);
                        }
                        break;

                    default:
                        // Events for an unknown type are still parsed first, so a parse error is
                        // logged by the catch instead of this line.
                        this.GetLogger()?.Invoke("NanoleafLocalTransport", "EventDeserialiser", "Unknown event type - {0}", eventType);
                        break;
                }
            }
            catch (Exception exception)
            {
                this.GetLogger()?.Invoke("NanoleafLocalTransport", "EventDeserialiser", "{0} - {1}", exception.Message, exception.StackTrace);
            }
        }

        /// <summary>
        /// Reconnect loop: while the flag is set, it opens the event stream and reads it line by
        /// line until the server closes it or the request is aborted, then opens it again.
        /// </summary>
        private void WatchEventStream(object state)
        {
            Stream stream = null;

            try
            {
                while (this.eventStreamActive)
                {
                    try
                    {
                        if (this.accessToken != null)
                        {
                            // The ids requested are the four event types that DeserialiseEvent
                            // switches on.
                            Uri link = new Uri(this.baseUri, "/api/v1/" + this.accessToken + "/events?id=1,2,3,4");

                            //request new event
                            this.eventStreamRequest = (HttpWebRequest)HttpWebRequest.Create(link);
                            this.eventStreamRequest.Method = "GET";
                            this.eventStreamRequest.KeepAlive = true;
                            // -1 is an infinite timeout, so GetResponse and the reads wait for the
                            // server indefinitely; only Abort or the server ends them.
                            this.eventStreamRequest.Timeout = -1;
                            stream = ((HttpWebResponse)this.eventStreamRequest.GetResponse()).GetResponseStream();

                            StreamReader sr = new StreamReader(stream);

                            // eventType holds the id from the most recent id: line. For example,
                            // "id: 1" followed by "data: {…}" calls DeserialiseEvent with type 1.
                            // Data lines before any id: are dropped. A non-numeric id throws, and
                            // the connection is reopened.
                            int eventType = -1;
                            string line;
                            while ((line = sr.ReadLine()) != null)
                            {
                                if (line.StartsWith("id:"))
                                {
                                    eventType = int.Parse(line.Replace("id:", "").Trim());
                                }
                                else if (line.StartsWith("data:") & eventType != -1)
                                {
                                    this.DeserialiseEvent(line.Replace("data:", "").Trim(), eventType);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reporting is queued on another pool thread so the watcher can reconnect
                        // at once. Messages containing "timed out" or "aborted", including the
                        // abort from StopEventStream, are not logged.
                        CrestronInvoke.BeginInvoke(delegate (object reportState)
                        {
                            string message = ex.Message.ToLower();
                            if (!message.Contains("timed out") & !message.Contains("aborted"))
                            {
                                this.GetLogger()?.Invoke("NanoleafLocalTransport", "WatchEventStream", "{0} - {1}", ex.Message, ex.StackTrace);
                            }
                        });
                    }
                }
            }
            finally
            {
                // Closes the last opened response stream once the loop exits.
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }
        }
    }
}
