/*
 * Sends GET or POST requests to a host given by a numeric IP and port, and can turn the response
 * stream into an object, for example through ParseXML. A req_ describes the resource, query
 * parameters, method and form body; Cl_ turns it into an HttpRequestMessage, sends it on one
 * HttpClient and tracks busy and online state; ARest wraps each send with its own
 * CancellationTokenSource. Starting a new ARest call cancels the token of the call still in
 * flight, kept in lastTask, and records lastReq, lastResp and timestamps. Results reach the caller
 * through a callback, and Execute blocks on that same async path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace TalraTix
{
    public class ARest : IDisposable
    {
        public class opts
        {
            public string IP;
            public int Port;
            public bool IsHttps;
            /// <summary>
            /// Applied by the ARest constructor as the HttpClient timeout of the Cl_ it creates.
            /// </summary>
            public int TimeoutSec = DEFAULT_TIMEOUT_SEC;

            public opts(string ip, int port, bool isHttps = false)
            {
                IP = ip;
                Port = port;
                IsHttps = isHttps;
            }

            public override string ToString() => (IsHttps ? "https://" : "http://") + $"{IP}:{Port}";
        }
        public class parameter_
        {
            public string Name;
            public string Value;

            public parameter_(string name, string value)
            {
                Name = name;
                Value = value;
            }
        }

        public class req_
        {
            public class FormArgs : Dictionary<string, string> { }
            /// <summary>
            /// Only sizes ARest's cancellation token; when null, ExecuteAsync falls back to the
            /// client timeout, while Execute first sets it to DEFAULT_TIMEOUT_SEC.
            /// </summary>
            public TimeSpan? Timeout;
            public string Resource;
            public Method_ Method;
            /// <summary>
            /// Only together with a getContent delegate does this switch sending to
            /// ResponseHeadersRead, so the body is streamed rather than buffered first.
            /// </summary>
            public bool WaitForContent;

            /// <summary>
            /// Keeps the raw fields and the encoded body side by side; _executeAsync attaches
            /// FormContent only when the method is Post.
            /// </summary>
            public void SetContent(Dictionary<string, string> args)
            {
                IReadOnlyDictionary<string, string> autoBox = args;
                FormFields = args;
                FormContent = new FormUrlEncodedContent(autoBox);
            }
            public IReadOnlyDictionary<string, string> FormFields { get; private set; }
            public FormUrlEncodedContent FormContent { get; private set; }
            public bool GetContent = true;
            public readonly List<parameter_> Parameters = new List<parameter_>();

            public req_(string resource, Method_? method = null)
            {
                Resource = resource;
                // A null method means GET.
                Method = method ?? Method_.Get;
            }

            /// <summary>
            /// Resource plus URL-encoded values; names are appended as they are. E.g. Resource
            /// "status" with (a,"x y") and (b,"1") gives "status?a=x+y&amp;b=1".
            /// </summary>
            public string GetQry()
            {
                if (Parameters.Count == 0) return Resource;
                var sb = new StringBuilder(Resource);
                for (var i = 0; i < Parameters.Count; i++)
                {
                    sb.Append(i == 0 ? "?" : "&");
                    sb.Append(Parameters[i].Name);
                    sb.Append("=");
                    sb.Append(HttpUtility.UrlEncode(Parameters[i].Value));
                }
                return sb.ToString();
            }
            /// <summary>
            /// Lets a plain resource string be passed wherever a req_ is expected, as a GET with no
            /// parameters.
            /// </summary>
            public static implicit operator req_(string resource) => new req_(resource);
        }


        public class resp_
        {
            public readonly req_ req;
            /// <summary>
            /// Holds the HttpResponseMessage from _executeAsync; typed object, so StatusCode checks
            /// the type.
            /// </summary>
            public readonly object Resp;
            public readonly bool IsSuccessful;
            public object Content;

            public string StatusCode
            {
                get
                {
                    // Returns "null" with no response, the enum name such as "OK" for an
                    // HttpResponseMessage, otherwise the type name after a warning.
                    return getStatusCode<HttpResponseMessage>(r0 => r0.StatusCode.ToString());
                }
            }
            private string getStatusCode<T>(Func<T, string> get)
            {
                if (Resp == null)
                    return "null";
                if (Resp is T r)
                    return get(r);
                AM.Warn("resp_.getStatusCode wrong type " + Resp.GetType());
                return Resp.GetType().ToString();
            }

            public resp_(req_ req, object resp, bool isSuccessStatusCode, object content = null)
            {
                this.req = req; Resp = resp; IsSuccessful = isSuccessStatusCode; Content = content;
            }
        }
        public class Cl_ : IDisposable
        {
            public const float TCP_ALIVE_SEC0 = 2f;
            public const float TCP_ALIVE_SEC1 = 2f;
            public Debug_ Debug;
            public readonly HttpClient Cl;
            public readonly string IP;
            public readonly int Port;
            public readonly bool IsHttps;
            private readonly Uri BaseAddress;
            private int portIx;
            private int portCount;
            private IPAddress addr;

            public event Action<bool> OnlineStateChanged;
            public bool IsOnline { get; private set; }
            /// <summary>
            /// Seconds after the last received response during which the client still counts as
            /// online, even when requests fail.
            /// </summary>
            public int OfflineSecs = 120;
            /// <summary>
            /// Starting at MinValue makes the elapsed time huge, so the client stays offline until
            /// a first response arrives.
            /// </summary>
            private DateTime LastRx = DateTime.MinValue;

            public override string ToString() => "Cl_(" + BaseAddressStr + ")";

            public string BaseAddressStr => Cl.BaseAddress.AbsoluteUri;

            public bool HttpVersion10 = true;
            public readonly AMSafeBase Sync = new AMSafeBase("");
            public bool IsBusy { get; private set; }

            /// <summary>
            /// Adds debug logging and online tracking around _executeAsync, and returns null if it
            /// throws. Online is true when a response arrived or the last one is under OfflineSecs
            /// old: a success at t and a failure at t+60 s keeps it online, while a failure at
            /// t+121 s turns it offline and raises OnlineStateChanged(false).
            /// </summary>
            public async Task<resp_> ExecuteAsync(req_ req, Func<Stream, object> getContent, CancellationTokenSource cts)
            {
                var onl = false;
                var now = default(DateTime);
                var msg = "";
                resp_ resp = null;
                try
                {
                    if (Debug)
                    {
                        now = AM.Now;
                        var param = req.Parameters.FirstOrDefault();
                        msg = BaseAddressStr + " " + req.Method + " " + req.Resource + (param == null ? "" : "?" + param.Name + "=" + param.Value);
                        AM.Notice(msg);
                    }
                    resp = await _executeAsync(req, getContent, cts);
                    if (resp?.Resp != null)
                    {
                        LastRx = AM.Now;
                        onl = true;
                    }

                    return resp;
                }
                catch (Exception ex)
                {
                    AM.LogIfNotCanceled(ex, this + ".ExecuteAsync " + req.GetQry());
                }
                finally
                {
                    // Cleared here, after the send, so the next _executeAsync does not treat this
                    // finished request as still pending.
                    IsBusy = false;
                    if (Debug)
                        AM.Notice(msg + " Code:[" + resp?.StatusCode + "] elapsed " + AM.GetElapsed(now));
                    onl |= ((AM.Now - LastRx).TotalSeconds < OfflineSecs);
                    if (onl != IsOnline)
                    {
                        IsOnline = onl;
                        OnlineStateChanged?.Invoke(onl);
                    }
                }
                return null;
            }


            public bool ProcessBusy => false;

            private readonly int[] Ports = new int[2];
            public Cl_(string ip, int port, bool https = false)
            {
                IP = ip;
                Port = port;
                IsHttps = https;
                BaseAddress = new Uri((IsHttps ? "https://" : "http://") + $"{IP}:{Port}");
                // IP must be a dotted numeric address; each part goes through byte.Parse, so a
                // host name throws here.
                addr = new IPAddress(IP.Split('.').Select(x => byte.Parse(x)).ToArray());

                Cl = new HttpClient()
                {
                    BaseAddress = BaseAddress,
                };
                Cl.DefaultRequestHeaders.Add("Connection", "keep-alive");
            }

            public TimeSpan Timeout { get => Cl.Timeout; set => Cl.Timeout = value; }

            public void CancelPendingRequests() => Cl.CancelPendingRequests();

            /// <summary>
            /// If a previous send is still marked busy, CancelPendingRequests cancels every request
            /// on the shared HttpClient, that one included, before this send starts.
            /// </summary>
            public async Task<resp_> _executeAsync(req_ req, Func<Stream, object> getContent, CancellationTokenSource cts)
            {
                if (IsBusy)
                    CancelPendingRequests();
                IsBusy = true;
                var c = getContent != null && req.WaitForContent;
                resp_ resp = null;
                var hco = c ? HttpCompletionOption.ResponseHeadersRead : HttpCompletionOption.ResponseContentRead;
                var qry = req.GetQry();
                object o = null;
                try
                {
                    // The message starts as GET; the switch only changes it for Post, so any other
                    // Method_ value is sent as GET.
                    var rm = new HttpRequestMessage(HttpMethod.Get, qry);
                    rm.Version = HttpVersion10 ? HttpVersion.Version10 : HttpVersion.Version11;

                    switch (req.Method)
                    {
                        case Method_.Get: rm.Method = HttpMethod.Get; break;
                        case Method_.Post: rm.Method = HttpMethod.Post; break;
                    }

                    if (req.Method == Method_.Post && req.FormContent != null)
                    {
                        rm.Content = req.FormContent;
                    }

                    var r0 = await Cl.SendAsync(rm, hco, cts.Token);
                    var rh = r0.RequestMessage.Headers;
                    var host = rh.Host;

                    // The body is read only on a success status; a failed status still yields a
                    // resp_, with IsSuccessful false and Content null.
                    if (r0?.IsSuccessStatusCode ?? false)
                    {
                        if (getContent != null)
                        {
                            var stream = await r0.Content.ReadAsStreamAsync();
                            // The delegate runs on the open stream, and its result becomes
                            // resp_.Content.
                            o = getContent(stream);
                        }
                        else
                        {
                            var body = await r0.Content.ReadAsStringAsync();
                            if (Debug)
                                AM.Notice(body);
                        }
                    }
                    resp = new resp_(req, r0, r0?.IsSuccessStatusCode ?? false, o);
                }
                catch (Exception ex)
                {
                    AM.LogIfNotCanceled(ex, this + ".Execute " + qry);
                    // Callers get null, not a resp_, when sending or reading throws, cancellation
                    // included.
                    return null;
                }

                return resp;
            }

            public void Dispose() => Cl.Dispose();
        }
        public enum Method_
        {
            Get,
            Post,
            Put,
            Delete,
            Head,
            Options,
            Patch,
            Merge,
            Copy,
            Search
        }
        /// <summary>
        /// Cl_.Debug reads this field through a lambda, so setting it later also switches the
        /// client's logging.
        /// </summary>
        public Debug_ Debug;

        public readonly Cl_ Cl;
        public readonly opts Options;
        public override string ToString()
        {
            var r = Options.ToString();
            if (!Debug || lastReq == null)
                return r;
            var sb = new StringBuilder(r);
            sb.Append(" " + lastReq.Method);
            sb.Append(" " + lastReq.Resource);
            var param = lastReq.Parameters.FirstOrDefault();
            if (param != null)
                sb.Append("?" + param.Name + "=" + param.Value);

            return sb.ToString();
        }
        public const int DEFAULT_TIMEOUT_SEC = 10;
        /// <summary>
        /// Token source of the ARest call in flight; a new call cancels and replaces it, and the
        /// call that owns it clears it when done.
        /// </summary>
        public CancellationTokenSource lastTask;

        public ARest(string ip, int port, bool isHttps = false, Func<bool> debug = null)
            : this(new opts(ip, port, isHttps), debug)
        {
        }
        /// <summary>
        /// Only used to compute nextTx, PaceMS after the last send.
        /// </summary>
        public int PaceMS = 50;
        public readonly AMSafeBase Sync = new AMSafeBase("");
        public DateTime lastTX { get; private set; } = DateTime.Now;
        public DateTime lastRX { get; private set; } = DateTime.Now;
        public DateTime lastRXOK { get; private set; } = DateTime.Now;
        public DateTime nextTx { get; private set; } = DateTime.Now;
        public ARest(opts opt, Func<bool> debug = null)
        {

            Options = opt;
            Cl = new Cl_(opt.IP, opt.Port, opt.IsHttps) { Timeout = TimeSpan.FromSeconds(opt.TimeoutSec) };
            Debug = new Debug_(debug);
            Cl.Debug = new Debug_(() => Debug);
        }

        public req_ lastReq { get; private set; }
        public resp_ lastResp { get; private set; }

        public bool IsRunning => lastTask != null;
        /// <summary>
        /// Prefix match on the last resource, e.g. IsLast("stat") is true after a request for
        /// "status?a=1".
        /// </summary>
        public bool IsLast(string qry) => lastReq?.Resource?.StartsWith(qry) == true;

        public void Cancel()
        {
            // Exchange takes the source and nulls the field in one step, so two callers cannot
            // both get and cancel the same source.
            Interlocked.Exchange(ref lastTask, null)?.Cancel();
        }

        /// <summary>
        /// Blocking variant; content is null if the request failed or the parsed object is not a T.
        /// </summary>
        public resp_ ExecuteXML<T>(req_ req, out T content, Method_? method = null) where T : class
        {
            var r = Execute(req, s => s.ParseXML<T>(), method);
            content = r?.Content as T;
            return r;
        }
        public Task ExecuteAsyncXML<T>(req_ req, Action<resp_> cb, Method_? method = null) where T : class
        {
            return ExecuteAsync(req, s => s.ParseXML<T>(), cb, method);
        }

        public resp_ Execute(req_ req, Func<Stream, object> getContent, Method_? method = null)
        {
            resp_ r = null;
            if (!req.Timeout.HasValue)
                req.Timeout = TimeSpan.FromSeconds(DEFAULT_TIMEOUT_SEC);
            // r is assigned by the callback, which runs in ExecuteAsync's finally before the task
            // completes, so it is set by the time Wait returns.
            var tsk = Task.Run(() => ExecuteAsync(req, getContent, rr => { r = rr; }, method));
            tsk.Wait();
            return r;
        }

        /// <summary>
        /// Reports through cb, with null on failure, instead of a return value; a method argument
        /// overwrites req.Method permanently.
        /// </summary>
        public async Task ExecuteAsync(req_ req, Func<Stream, object> getContent, Action<resp_> cb, Method_? method = null)
        {
            CancellationTokenSource cts0 = null;
            if (method.HasValue)
                req.Method = method.Value;
            try
            {
                var timeout0 = (req.Timeout.HasValue ? req.Timeout.Value : Cl.Timeout);
                // The token fires one second after the request timeout, e.g. a default 10 s
                // timeout gives 11 s.
                var timeout = timeout0.Add(TimeSpan.FromSeconds(1));
                lastTX = AM.Now;
                nextTx = lastTX.AddMilliseconds(PaceMS);
                lastReq = req;
                cts0 = new CancellationTokenSource(timeout);
                // Cancels the previous call's token, so only the newest call keeps running; the
                // swap happens inside Sync.DoCatch.
                Sync.DoCatch(() =>
                {
                    if (lastTask != null)
                    {
                        if (Debug)
                            AM.Warn(this + ".Execute cancelling old task");
                        lastTask.Cancel();
                    }
                    lastTask = cts0;
                });
                resp_ r0 = null;
                // Cleared before sending, so lastResp is null while a request is pending or after
                // one that threw.
                lastResp = null;
                resp_ r = r0;
                try
                {
                    try
                    {
                        r0 = await Cl.ExecuteAsync(req, getContent, cts0);
                        r = lastResp = r0;
                        if (lastResp?.IsSuccessful == true)
                            lastRXOK = AM.Now;
                        // Returning here still runs the finally below, so cb receives r.
                        return;
                    }
                    catch (Exception ex)
                    {
                        AM.LogIfNotCanceled(ex, this + ".ExecuteAsync ex0", cts0.Token);
                    }
                }
                catch (Exception ex)
                {
                    AM.Ex(ex, this + ".ExecuteAsync ex1");
                }
                finally
                {
                    Sync.DoCatch(() =>
                    {
                        // A newer call has already replaced lastTask; clearing it would hide that
                        // call from Cancel and IsRunning.
                        if (lastTask != null && lastTask != cts0)
                        {
                            if (Debug)
                                AM.Warn(this + ".Execute lastTask != cts00");
                        }
                        else
                            lastTask = null;
                    });
                    // Called once per call that reaches this try; if something throws earlier, cb
                    // is skipped and Execute returns null.
                    cb(r);
                }
            }
            catch (Exception ex)
            {
                AM.Ex(ex, this + ".ExecuteAsync");
            }
        }
        public void Dispose()
        {
            // The in-flight token is cancelled before the client is disposed.
            Cancel();
            Cl.Dispose();
        }

        /// <summary>
        /// Always false, since Cl_.ProcessBusy is a constant false.
        /// </summary>
        public bool ProcessBusy => Cl.ProcessBusy;

    }
}
