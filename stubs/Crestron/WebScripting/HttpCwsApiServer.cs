// Stand-in for Crestron.WebScripting.HttpCwsApiServer, the processor's CWS web server, handed on to
// System.Net.HttpListener on 127.0.0.1: Register serves http://127.0.0.1:<Port>/cws<path>/. Port is
// CRESTRON_CWS_PORT, else a free port picked at first use (shared by all servers of the program).
// A request goes to the first route whose template fits, else to HttpRequestHandler, else to ReceivedRequestEvent;
// the reply is sent when that returns. Authentication is not modelled.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace Crestron.WebScripting
{
    public class HttpCwsApiServer : IDisposable
    {
        static int _port;
        static readonly object PortLock = new object();

        /// <summary>Host side: the TCP port of the CWS server on 127.0.0.1.</summary>
        public static int Port
        {
            get
            {
                lock (PortLock)
                {
                    if (_port == 0)
                    {
                        int p;
                        if (!int.TryParse(Environment.GetEnvironmentVariable("CRESTRON_CWS_PORT"), out p) || p <= 0)
                        {
                            var l = new TcpListener(IPAddress.Loopback, 0);
                            l.Start();
                            p = ((IPEndPoint)l.LocalEndpoint).Port;
                            l.Stop();
                        }
                        _port = p;
                    }
                    return _port;
                }
            }
        }

        readonly string _path;
        HttpListener _listener;
        readonly List<string> _longPollUrls = new List<string>();

        public HttpCwsApiServer(string path)
        {
            _path = "/" + (path ?? "").Trim('/');
            Routes = new HttpCwsApiRouteCollection();
        }

        public event HttpCwsApiRequestEventHandler ReceivedRequestEvent;
        public object PassThroughObj { get; set; }
        public IHttpCwsApiHandler HttpRequestHandler { get; set; }
        public HttpCwsApiRouteCollection Routes { get; private set; }
        internal bool AllRouteAuthentication { get; private set; }

        /// <summary>The server's base URL, e.g. http://127.0.0.1:port/cws/path/.</summary>
        internal string BaseUrl { get { return "http://127.0.0.1:" + Port + "/cws" + (_path == "/" ? "" : _path) + "/"; } }

        public bool Register()
        {
            lock (Routes)
            {
                if (_listener != null) return true;
                try
                {
                    var listener = new HttpListener();
                    listener.Prefixes.Add(BaseUrl);
                    listener.Start();
                    _listener = listener;
                }
                catch (Exception e)
                {
                    Crestron.SimplSharp.ErrorLog.Error("HttpCwsApiServer.Register {0}: {1}", BaseUrl, e.Message);
                    return false;
                }
            }
            new Thread(Listen) { IsBackground = true, Name = "CWS " + _path }.Start(_listener);
            return true;
        }

        public bool Register(bool programZero) { return Register(); }

        public bool Unregister()
        {
            HttpListener l;
            lock (Routes) { l = _listener; _listener = null; }
            if (l == null) return false;
            try { l.Close(); } catch (Exception) { }
            return true;
        }

        public void Dispose() { Unregister(); }

        public void SetAllRouteAuthentication(bool state) { AllRouteAuthentication = state; }
        public void AddUrlsForLongPollSessionTimeout(string url) { lock (_longPollUrls) _longPollUrls.Add(url); }
        public void AddRoute(HttpCwsApiRoute route) { Routes.Add(route); }
        public void RemoveRoute(HttpCwsApiRoute route) { Routes.Remove(route); }

        void Listen(object state)
        {
            var listener = (HttpListener)state;
            while (true)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(c));
            }
        }

        void Serve(HttpListenerContext c)
        {
            var basePath = "/cws" + (_path == "/" ? "" : _path);
            var path = c.Request.Url.AbsolutePath;
            if (!string.Equals(path, basePath, StringComparison.OrdinalIgnoreCase) && !path.StartsWith(basePath + "/", StringComparison.OrdinalIgnoreCase))
            {
                c.Response.StatusCode = 404;
                c.Response.Close();
                return;
            }
            var pathInfo = path.Length > basePath.Length ? path.Substring(basePath.Length) : "";
            var context = new HttpCwsApiContext(this, c, pathInfo);
            try
            {
                var route = FindRoute(pathInfo, context.Request);
                if (route != null && route.RouteHandler != null)
                {
                    context.CurrentHandler = route.RouteHandler;
                    route.RouteHandler.ProcessRequest(context);
                }
                else if (HttpRequestHandler != null)
                {
                    context.CurrentHandler = HttpRequestHandler;
                    HttpRequestHandler.ProcessRequest(context);
                }
                else if (ReceivedRequestEvent != null)
                    ReceivedRequestEvent(this, new HttpCwsApiRequestEventArgs(context));
                else
                    context.Response.StatusCode = 404;
            }
            catch (Exception e)
            {
                Crestron.SimplSharp.ErrorLog.Exception("HttpCwsApiServer request " + path, e);
                try { context.Response.StatusCode = 500; } catch (Exception) { }
            }
            context.Response.End();
        }

        HttpCwsApiRoute FindRoute(string pathInfo, HttpCwsApiRequest request)
        {
            var e = Routes.GetEnumerator();
            while (e.MoveNext())
            {
                var values = e.Current.Match(pathInfo);
                if (values == null) continue;
                request.RouteData = new HttpCwsApiRouteData(e.Current, e.Current.RouteHandler) { Values = values };
                return e.Current;
            }
            return null;
        }

        public string UrlDecode(string s) { return HttpUtility.UrlDecode(s); }
        public string UrlEncode(string s) { return HttpUtility.UrlEncode(s); }
        public void UrlDecode(string s, System.IO.TextWriter output) { output.Write(UrlDecode(s)); }
        public void UrlEncode(string s, System.IO.TextWriter output) { output.Write(UrlEncode(s)); }
        public static string UrlDecode(string s, Encoding e) { return HttpUtility.UrlDecode(s, e); }
        public static string UrlEncode(string s, Encoding e) { return HttpUtility.UrlEncode(s, e); }
        public static void UrlDecode(string s, System.IO.TextWriter output, Encoding e) { output.Write(HttpUtility.UrlDecode(s, e)); }
        public static void UrlEncode(string s, System.IO.TextWriter output, Encoding e) { output.Write(HttpUtility.UrlEncode(s, e)); }
        public string HtmlDecode(string s) { return WebUtility.HtmlDecode(s); }
        public string HtmlEncode(string s) { return WebUtility.HtmlEncode(s); }
        public void HtmlDecode(string s, System.IO.TextWriter output) { output.Write(HtmlDecode(s)); }
        public void HtmlEncode(string s, System.IO.TextWriter output) { output.Write(HtmlEncode(s)); }
    }
}
