// Base of the HTTP device stand-ins (System.Net.HttpListener on 127.0.0.1): each request goes to Handle.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Devices
{
    public abstract class HttpDevice : DeviceStandIn
    {
        HttpListener _listener;

        public override void Start(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            AcceptEach(_listener.GetContext, Serve);
        }

        void Serve(HttpListenerContext ctx)
        {
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream)) body = reader.ReadToEnd();
            Report("<< " + ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + (body.Length > 0 ? " " + body : ""));
            try { Handle(ctx, body); }
            catch (Exception e) { Report("error: " + e.Message); Reply(ctx, 500, ""); }
        }

        /// <summary>Answers one request (method, path and body).</summary>
        protected abstract void Handle(HttpListenerContext ctx, string body);

        protected void Reply(HttpListenerContext ctx, int status, string json, string contentType = "application/json")
        {
            try
            {
                Report(">> " + status + (json.Length > 0 ? " " + json : ""));
                var bytes = Encoding.UTF8.GetBytes(json);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = contentType;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        public override void Dispose() { _listener?.Close(); }
    }
}
