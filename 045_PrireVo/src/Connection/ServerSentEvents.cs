/*
 * Keeps a long-lived HTTPS event stream open to a device and feeds each JSON payload it receives
 * to the shared feedback processor, while separate short HTTP calls manage which API paths that
 * stream reports. The stream is opened by StartSubscriptions; the device's session id then arrives
 * through the session-id event, and its handler pushes the full subscription list with
 * UpdateSubscriptions. The add, remove, update, get, stop and change calls all do nothing until
 * that session id is set, and the id is cleared again when the stream ends. GetSubscriptions
 * reloads the list from the device and turns the presence of two paths into tracking flags on the
 * TCCM object. Every request uses Basic authentication with the user "api" and the configured
 * password.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Crestron.SimplSharp;
using Newtonsoft.Json;
using PrireVo.EventArguments;
using PrireVo.Events;
using PrireVo.JSON;
using System.Net.Http.Headers;
using System.Net.Http;
using System.IO;
using System.Text;
using PrireVo.Commands;
using IxroRex.Connection;

namespace PrireVo.Connection
{
    /// <summary>
    /// One instance drives one device. BaseURI and Password must be set before StartSubscriptions,
    /// because every request URI and authorization header is built from them at call time.
    /// </summary>
    public class ServerSentEvents
    {
        public string BaseURI = "";
        public string Password = "";
        /// <summary>
        /// Gate for every call except StartSubscriptions: while it is null those calls return
        /// without sending anything. It is set by the session-id event and set back to null when
        /// the stream ends.
        /// </summary>
        private string SessionUUID;
        public string DeviceName;
        public string DeviceLocation;
        public string DevicePosition;
        private TCCM Tccm { get; set; }
        private ProcessFeedback _feedback { get; set; }
        private UpdateSessionStatusEvent SessionStatusEvent { get; set; }
        private UpdateSessionIDEvent SessionIDEvent { get; set; }
        /// <summary>
        /// Paths shared by BuildSubscriptions and GetSubscriptions. After BuildSubscriptions each
        /// item is wrapped in double quotes; after GetSubscriptions each item is a bare path,
        /// exactly as the device returned it.
        /// </summary>
        IList<string> SubscriptionList = new List<string>();
        private bool _debug = false;

        /// <summary>
        /// The session-id handler is wired up here, so a session id can arrive at any time after
        /// construction. Once it does, the subscription list is pushed without further calls.
        /// </summary>
        public ServerSentEvents(TCCM tccm, ProcessFeedback processFeedback, UpdateSessionStatusEvent sessionStatusEvent, UpdateSessionIDEvent sessionIDEvent)
        {
            Tccm = tccm;
            _feedback = processFeedback;
            SessionStatusEvent = sessionStatusEvent;
            SessionIDEvent = sessionIDEvent;
            SessionIDEvent.SessionIDUpdate += new EventHandler<UpdateSessionIDEventArgs>(SessionIDEventUpdate);
        }

        /// <summary>
        /// A null or empty id is still stored, which turns the request methods off. Only a
        /// non-empty id triggers UpdateSubscriptions, and its task is not awaited, so this handler
        /// returns before the PUT finishes.
        /// </summary>
        private void SessionIDEventUpdate(object sender, UpdateSessionIDEventArgs e)
        {
            if (_debug) CrestronConsole.PrintLine("e.StringData: {0}\n", e.SessionUUIDData);
            SessionUUID = e.SessionUUIDData;

            if (!String.IsNullOrEmpty(SessionUUID))
            {
                UpdateSubscriptions();
            }
        }

        /// <summary>
        /// The returned task runs for as long as the device keeps the stream open. It completes
        /// only when the stream ends or an exception is caught.
        /// </summary>
        public async Task StartSubscriptions()
        {
            if(_debug) CrestronConsole.PrintLine("SSE StartSubscriptions\n");
            var handler = new HttpClientHandler()
            {
                ClientCertificateOptions = ClientCertificateOption.Manual,
                ServerCertificateCustomValidationCallback = (httpRequestMessage, cert, cetChain, policyErrors) =>
                {
                    // Trust the certificate always
                    return true;
                }
            };
            using (var client = new HttpClient(handler))
            {
                // The response body never ends on its own, so any finite timeout would abort a
                // healthy stream.
                client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;

                var request = new HttpRequestMessage(HttpMethod.Get, "https://" + BaseURI + ":443/api/ssc/state/subscriptions");
                // For example, Password "pw" is encoded from the text "api:pw".
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes("api:" + Password)));
                request.Headers.Add("Accept", "text/event-stream");
                request.Headers.Add("Connection", "keep-alive");

                if (_debug) CrestronConsole.PrintLine("Sending Request");

                try
                {

                    // ResponseHeadersRead lets SendAsync return as soon as the headers arrive,
                    // instead of waiting to buffer a body that does not finish.
                    using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                    {
                        if (_debug) CrestronConsole.PrintLine("StartSubscriptions Request Sent\n");
                        // The connected state is reported only for a success status code. The read
                        // loop below still runs on a failure status and reads whatever body the
                        // device sends.
                        if (response.IsSuccessStatusCode) SessionStatusEvent.UpdateSessionState(true);
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            // Each line is handled on its own: lines that are not "data:" lines,
                            // such as event names, ids or blank separators, are skipped. Several
                            // data lines in one event are not joined together.
                            while (!reader.EndOfStream)
                            {
                                string line = await reader.ReadLineAsync();
                                if (line.StartsWith("data:"))
                                {
                                    // For example, the line 'data: {"a":1}' gives '{"a":1}'. An
                                    // empty remainder is dropped.
                                    string eventData = line.Substring("data:".Length).Trim();
                                    if (!string.IsNullOrEmpty(eventData))
                                    {
                                        if(_debug) CrestronConsole.PrintLine("SSE Data: {0}\n", eventData);
                                        // Text that is not valid JSON is dropped without a
                                        // message. Valid text is parsed into a dynamic object and
                                        // handed to the feedback processor on this same reading
                                        // thread.
                                        if (JSONValidator.IsValidJson(eventData) == true)
                                        {
                                            dynamic jsonValues = JsonConvert.DeserializeObject(eventData);
                                            _feedback.ProcessData(jsonValues);
                                        }
                                    }

                                }

                            }
                        };
                    }
                    // The stream closed normally, so the id is cleared, which stops the other
                    // calls, and the disconnected state is reported. A later StartSubscriptions
                    // plus a new session-id event is needed to resume.
                    if (_debug) CrestronConsole.PrintLine("StartSubscriptions Request Ended\n");
                    // client has disconnected, clear the session id
                    SessionUUID = null;
                    SessionStatusEvent.UpdateSessionState(false);
                }
                catch (IOException)
                {
                    // A broken connection is handled the same way as a normal end.
                    if (_debug) CrestronConsole.PrintLine("StartSubscriptions Request Ended\n");
                    // client has disconnected, clear the session id
                    SessionUUID = null;
                    SessionStatusEvent.UpdateSessionState(false);
                }
                catch (Exception e)
                {
                    // Any other exception is only logged: the session id is kept and no
                    // disconnected state is reported here.
                    ErrorLog.Error("StartSubscriptions e.message: {0}\n", e.Message);
                    CrestronConsole.PrintLine("StartSubscriptions e.message: {0}\n", e.Message);
                }
            }
        }
        
        /// <summary>
        /// Sends a single path to the device's add endpoint and does not change SubscriptionList
        /// directly. The local list is refreshed only through GetSubscriptions, which runs after a
        /// 200 reply.
        /// </summary>
        public async Task AddSubscriptions(String command)
        {
            if (SessionUUID != null)
            {
                var handler = new HttpClientHandler()
                {
                    ClientCertificateOptions = ClientCertificateOption.Manual,
                    ServerCertificateCustomValidationCallback = (httpRequestMessage, cert, cetChain, policyErrors) =>
                    {
                        // Trust the certificate always
                        return true;
                    }
                };
                using (var client = new HttpClient(handler))
                {
                    // For example, command "/api/audio/inputs/microphone/level" becomes the body
                    // ["/api/audio/inputs/microphone/level"]. Any quotes already in the command
                    // are removed first.
                    String Command = "[" + FormatListItem(command) + "]";
                    if (_debug) CrestronConsole.PrintLine("Command: {0}\n",Command);
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes("api:" + Password)));

                    var content = new StringContent(Command, System.Text.Encoding.UTF8, "application/json");

                    string uri = "https://" + BaseURI + ":443/api/ssc/state/subscriptions/" + SessionUUID + "/add";

                    using (var response = await client.PutAsync(uri, content))
                    {
                        if (_debug) CrestronConsole.PrintLine("Add response: {0}\n", response.StatusCode);
                        // Only exactly 200 counts as success. Other codes are printed in debug
                        // mode and otherwise ignored, so the local list stays stale.
                        if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            if (_debug) CrestronConsole.PrintLine("Add Success!\n");
                            await GetSubscriptions();
                        }
                    }
                    client.Dispose();
                }

            }
            else
            {
            }
        }

        /// <summary>
        /// The mirror of AddSubscriptions. It uses the same one-item JSON array body, sends it to
        /// the /remove endpoint, and refreshes the list only on a 200 reply.
        /// </summary>
        public async Task RemoveSubscriptions(String command)
        {
            if (SessionUUID != null)
            {
                var handler = new HttpClientHandler()
                {
                    ClientCertificateOptions = ClientCertificateOption.Manual,
                    ServerCertificateCustomValidationCallback = (httpRequestMessage, cert, cetChain, policyErrors) =>
                    {
                        // Trust the certificate always
                        return true;
                    }
                };

                using (var client = new HttpClient(handler))
                {
                    String Command = "[" + FormatListItem(command) + "]";
                    if (_debug) CrestronConsole.PrintLine("Command: {0}\n", Command);
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes("api:" + Password)));

                    var content = new StringContent(Command, System.Text.Encoding.UTF8, "application/json");

                    string uri = "https://" + BaseURI + ":443/api/ssc/state/subscriptions/" + SessionUUID + "/remove";

                    using (var response = await client.PutAsync(uri, content))
                    {
                        if (_debug) CrestronConsole.PrintLine("PUT response: {0}\n", response.StatusCode);
                        if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            if (_debug) CrestronConsole.PrintLine("PUT Success!\n");
                            await GetSubscriptions();
                        }
                    }
                    client.Dispose();
                }

            }
            else
            {
            }
        }

        /// <summary>
        /// Removes every double quote and then wraps the result in one pair, so calling it twice
        /// gives the same result. For example, both /api/x and "/api/x" become "/api/x" with
        /// quotes. A null command throws at Replace.
        /// </summary>
        private String FormatListItem(String command)
        {
            command = command.Replace("\"", "");
            command = String.Format("\"{0}\"", command);
            return command;
        }

        /// <summary>
        /// Builds the JSON array body for UpdateSubscriptions. The existing entries are quoted and
        /// de-duplicated in their current order, and then each of the 13 fixed paths below that is
        /// still missing is appended. The result replaces SubscriptionList, so the list holds
        /// quoted items afterwards.
        /// </summary>
        public String BuildSubscriptions()
        {
            // Normalizing the items first makes bare paths from GetSubscriptions and quoted ones
            // from an earlier build compare equal. Without it, Distinct and the Contains checks
            // below would let duplicates through.
            SubscriptionList = SubscriptionList.Select(FormatListItem).Distinct().ToList();
            if (!SubscriptionList.Contains(FormatListItem("/api/device/site")))
            {
                SubscriptionList.Add(FormatListItem("/api/device/site"));
            }

            if (!SubscriptionList.Contains(FormatListItem("/api/device/identification")))
            {
                SubscriptionList.Add(FormatListItem("/api/device/identification"));
            }

            if (!SubscriptionList.Contains(FormatListItem("/api/device/state")))
            {
                SubscriptionList.Add(FormatListItem("/api/device/state"));
            }

            if (!SubscriptionList.Contains(FormatListItem("/api/device/identity")))
            {
                SubscriptionList.Add(FormatListItem("/api/device/identity"));
            }

            if (!SubscriptionList.Contains(FormatListItem("/api/firmware/update/state")))
            {
                SubscriptionList.Add(FormatListItem("/api/firmware/update/state"));
            }

            if (!SubscriptionList.Contains(FormatListItem("/api/device/leds/ring")))
            {
                SubscriptionList.Add(FormatListItem("/api/device/leds/ring"));
            }

            if (!SubscriptionList.Contains(FormatListItem("/api/audio/outputs/analog")))
            {
                SubscriptionList.Add(FormatListItem("/api/audio/outputs/analog"));
            }

            if (!SubscriptionList.Contains(FormatListItem("/api/audio/outputs/global/mute")))
            {
                SubscriptionList.Add(FormatListItem("/api/audio/outputs/global/mute"));
            }

            if (!SubscriptionList.Contains(FormatListItem("/api/audio/equalizer")))
            {
                SubscriptionList.Add(FormatListItem("/api/audio/equalizer"));
            }

            if (!SubscriptionList.Contains(FormatListItem("/api/audio/outputs/dante/local")))
            {
                SubscriptionList.Add(FormatListItem("/api/audio/outputs/dante/local"));
            }

            if (!SubscriptionList.Contains(FormatListItem("/api/audio/inputs/microphone/beam")))
            {
                SubscriptionList.Add(FormatListItem("/api/audio/inputs/microphone/beam"));
            }

            if (!SubscriptionList.Contains(FormatListItem("/api/audio/inputs/microphone/exclusionZones")))
            {
                SubscriptionList.Add(FormatListItem("/api/audio/inputs/microphone/exclusionZones"));
            }

            if (!SubscriptionList.Contains(FormatListItem("/api/audio/inputs/microphone/priorityZones")))
            {
                SubscriptionList.Add(FormatListItem("/api/audio/inputs/microphone/priorityZones"));
            }

            // For example, a list holding only /api/x gives
            // ["/api/x","/api/device/site",...,"/api/audio/inputs/microphone/priorityZones"]. The
            // microphone level and beam direction paths are not among the defaults, so they appear
            // only if the device already listed them.
            String joinedList = String.Join(",", SubscriptionList);
            joinedList = "[" + joinedList + "]";
            if (_debug) CrestronConsole.PrintLine("joinedList: {0}\n", joinedList);

            return joinedList;

        }

        /// <summary>
        /// Replaces the device's whole subscription set for this session with the built list. The
        /// reply is only printed in debug mode, and GetSubscriptions is not called here.
        /// </summary>
        public async Task UpdateSubscriptions()
        {
            if (SessionUUID != null)
            {
                var handler = new HttpClientHandler()
                {
                    ClientCertificateOptions = ClientCertificateOption.Manual,
                    ServerCertificateCustomValidationCallback = (httpRequestMessage, cert, cetChain, policyErrors) =>
                    {
                        // Trust the certificate always
                        return true;
                    }
                };
                using (var client = new HttpClient(handler))
                {
                    string subscribeList = BuildSubscriptions();
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes("api:" + Password)));

                    var content = new StringContent(subscribeList, System.Text.Encoding.UTF8, "application/json");

                    string uri = "https://" + BaseURI + ":443/api/ssc/state/subscriptions/" + SessionUUID;

                    using (var response = await client.PutAsync(uri, content))
                    {
                        if (_debug) CrestronConsole.PrintLine("Update response: {0}\n", response.StatusCode);
                        if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            if (_debug) CrestronConsole.PrintLine("Update Success!\n");
                        }
                    }
                    client.Dispose();
                }

            }
            else
            {
            }
        }

        /// <summary>
        /// On a 200 reply, replaces SubscriptionList with the device's own JSON array of bare
        /// paths. Each tracking flag is set to 1 when its path is present and 0 otherwise, and the
        /// matching TCCM trigger is fired after each flag so the new value is pushed out. On any
        /// other status nothing changes.
        /// </summary>
        public async Task GetSubscriptions()
        {
            if (SessionUUID != null)
            {
                var handler = new HttpClientHandler()
                {
                    ClientCertificateOptions = ClientCertificateOption.Manual,
                    ServerCertificateCustomValidationCallback = (httpRequestMessage, cert, cetChain, policyErrors) =>
                    {
                        // Trust the certificate always
                        return true;
                    }
                };
                using (var client = new HttpClient(handler))
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes("api:" + Password)));

                    string uri = "https://" + BaseURI + ":443/api/ssc/state/subscriptions/" + SessionUUID;

                    using (var response = await client.GetAsync(uri))
                    {
                        if (_debug) CrestronConsole.PrintLine("GetSubscriptions response: {0}\n", response.StatusCode);
                        if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            string responseBody = await response.Content.ReadAsStringAsync();

                            try
                            {
                                // Any failure from here on is caught below, whether a malformed
                                // body or an exception raised by the TCCM calls. It is printed
                                // only in debug mode, and any flags not yet set keep their old
                                // values.
                                SubscriptionList.Clear();
                                SubscriptionList = JsonConvert.DeserializeObject<List<string>>(responseBody);

                                foreach(String item in SubscriptionList)
                                {
                                    if (_debug) CrestronConsole.PrintLine("GetSubscriptions item: {0}\n", item);
                                }

                                // This comparison uses the unquoted constant, which matches the
                                // bare paths just deserialized.
                                if (SubscriptionList.Contains(APICommands.apiAudioInputsMicLevel))
                                {
                                    Tccm.AudioTracking = (short)1;
                                }
                                else
                                {
                                    Tccm.AudioTracking = (short)0;
                                }

                                Tccm.triggerAudioInputsMicLevel();
                                if (SubscriptionList.Contains(APICommands.apiAudioInputMicBeam))
                                {
                                    Tccm.PositionTracking = (short)1;
                                }
                                else
                                {
                                    Tccm.PositionTracking = (short)0;
                                }
                                Tccm.triggerBeamDirection();
                            }
                            catch(Exception e)
                            {
                                if (_debug) CrestronConsole.PrintLine("GetSubscriptions e.Message: {0}\n", e.Message);
                            }
                        }
                    }
                    client.Dispose();
                }

            }
            else
            {
            }
        }

        /// <summary>
        /// Deletes the session's subscriptions on the device. SessionUUID is not cleared here; only
        /// the end of the stream in StartSubscriptions clears it.
        /// </summary>
        public async Task StopSubscriptions()
        {
            if (SessionUUID != null)
            {
                var handler = new HttpClientHandler()
                {
                    ClientCertificateOptions = ClientCertificateOption.Manual,
                    ServerCertificateCustomValidationCallback = (httpRequestMessage, cert, cetChain, policyErrors) =>
                    {
                        // Trust the certificate always
                        return true;
                    }
                };
                using (var client = new HttpClient(handler))
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes("api:" + Password)));

                    string uri = "https://" + BaseURI + ":443/api/ssc/state/subscriptions/" + SessionUUID;

                    using (var response = await client.DeleteAsync(uri))
                    {
                        if (_debug) CrestronConsole.PrintLine("DELETE response: {0}\n", response.StatusCode);
                        if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            if (_debug) CrestronConsole.PrintLine("DELETE Success!\n");

                        }
                    }
                    client.Dispose();
                }

            }
            else
            {
            }
        }

        /// <summary>
        /// Writes a setting by sending body unchanged as a JSON PUT to the given API path. The
        /// session id is not part of this request, but a null id still makes the call do nothing.
        /// </summary>
        public async Task ChangeData(String command, String body)
        {
            if (_debug) CrestronConsole.PrintLine("ChangeData Body: " + body + "\n");
            if (SessionUUID != null)
            {
                var handler = new HttpClientHandler()
                {
                    ClientCertificateOptions = ClientCertificateOption.Manual,
                    ServerCertificateCustomValidationCallback = (httpRequestMessage, cert, cetChain, policyErrors) =>
                    {
                        // Trust the certificate always
                        return true;
                    }
                };
                using (var client = new HttpClient(handler))
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes("api:" + Password)));

                    var content = new StringContent(body, System.Text.Encoding.UTF8, "application/json");

                    string uri = "https://" + BaseURI + ":443" + command;

                    using (var response = await client.PutAsync(uri, content))
                    {
                        if (_debug) CrestronConsole.PrintLine("ChangeData response: {0}\n", response.StatusCode);
                        if (response.StatusCode != System.Net.HttpStatusCode.OK)
                        {
                            if (_debug) CrestronConsole.PrintLine("ChangeData Success!\n");
                        }
                    }
                    client.Dispose();
                }

            }
            else
            {
            }
        }
    }
}
