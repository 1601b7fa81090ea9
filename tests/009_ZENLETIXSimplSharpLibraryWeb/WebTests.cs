using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Crestron.SimplSharp.Net.Http;
using Crestron.SimplSharp.WebScripting;
using Crestron.WebScripting;
using Xunit;
using ZENLETIX.SimplSharp.Library.Web.Common;
using ZENLETIX.SimplSharp.Library.Web.Http;
using ZENLETIX.SimplSharp.Library.Web.Https;
using ZENLETIX.SimplSharp.Library.Web.WebScripting;

namespace Tests.ZenletixWeb
{
    /// <summary>The HTTP(S) helpers (009) against a loopback CWS server whose requests a WSRouteHandler forwards.</summary>
    public class WebTests
    {
        static HttpRequest Request(string url, string content)
        {
            var request = new HttpRequest { Content = content, RequestType = RequestType.Post };
            request.Url.Parse(url);
            return request;
        }

        static HttpResponse Async(Action<HttpResponseHandler> start)
        {
            HttpResponse result = null;
            var done = new ManualResetEventSlim();
            start(r => { result = r; done.Set(); });
            Assert.True(done.Wait(10000));
            return result;
        }

        static int ClosedPort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void RequestsReturnCodeAndBodyAndReportErrors()
        {
            var server = new HttpCwsServer("/t009");
            var handler = new WSRouteHandler();
            handler.OnProcessResonse += (s, context) =>
            {
                var body = new byte[context.Request.ContentLength];
                context.Request.InputStream.ReadExactly(body, 0, body.Length);
                context.Response.StatusCode = context.Request.Path.EndsWith("/missing") ? 404 : 201;
                context.Response.Write("got " + System.Text.Encoding.UTF8.GetString(body), true);
            };
            server.HttpRequestHandler = handler;
            Assert.True(server.Register());
            var url = "http://127.0.0.1:" + HttpCwsApiServer.Port + "/cws/t009/";
            try
            {
                var sync = HttpRequestUtil.PerformRequest(Request(url + "rooms", "ping"));
                Assert.True(sync.Success);
                Assert.Equal(201, sync.Code);
                Assert.Equal("got ping", sync.Data);

                var state = new object();
                var request = Request(url + "rooms", "pong");
                request.UserState = state;
                var async = Async(cb => HttpRequestUtil.PerformRequestAsync(request, cb));
                Assert.True(async.Success);
                Assert.Equal("got pong", async.Data);
                Assert.Same(state, async.UserState);

                var missing = HttpRequestUtil.PerformRequest(Request(url + "missing", ""));
                Assert.False(missing.Success);
                Assert.Equal(404, missing.Code);
                Assert.Equal("", missing.Data);
                Assert.Equal("got ", missing.ErrorMessage);
            }
            finally { server.Unregister(); }

            var closed = "http://127.0.0.1:" + ClosedPort() + "/";
            var down = HttpRequestUtil.PerformRequest(Request(closed, "x"));
            Assert.False(down.Success);
            Assert.Equal(int.MinValue, down.Code);
            Assert.StartsWith("HttpException", down.ErrorMessage);

            var https = new HttpsRequest { Content = "x" };
            https.Url.Parse("https://127.0.0.1:" + ClosedPort() + "/");
            Assert.StartsWith("HttpsException", HttpsRequestUtil.PerformRequest(https).ErrorMessage);
            var httpsAsync = Async(cb => HttpsRequestUtil.PerformRequestAsync(https, cb));
            Assert.False(httpsAsync.Success);
            Assert.Equal(short.MinValue, httpsAsync.Code);
        }
    }
}
