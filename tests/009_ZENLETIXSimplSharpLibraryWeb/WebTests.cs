/*
 * Tests the HTTP and HTTPS request helpers. A CWS server under /t009 hands each request to a
 * WSRouteHandler that answers "got " plus the body, with 404 for paths ending in /missing and 201
 * otherwise. A raw TLS listener with a self-signed certificate serves the HTTPS case. Request
 * builds a POST, Async turns a callback into a return value, and ClosedPort yields a port nothing
 * listens on. This forces connection errors.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Linq;
using System.Threading;
using Crestron.SimplSharp.Net.Http;
using Crestron.SimplSharp.Net.Https;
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
        /// <summary>
        /// Builds a POST with the given body. The URL is parsed into the request's own Url after
        /// construction.
        /// </summary>
        static HttpRequest Request(string url, string content)
        {
            var request = new HttpRequest { Content = content, RequestType = RequestType.Post };
            request.Url.Parse(url);
            return request;
        }

        /// <summary>
        /// Turns a callback call into a blocking one: start gets a handler that stores the response
        /// and signals. The test fails if no callback arrives within 10 seconds.
        /// </summary>
        static HttpResponse Async(Action<HttpResponseHandler> start)
        {
            HttpResponse result = null;
            var done = new ManualResetEventSlim();
            start(r => { result = r; done.Set(); });
            Assert.True(done.Wait(10000));
            return result;
        }

        /// <summary>
        /// Binding to port 0 lets the system choose a free port. It is read and then released, so
        /// connections to it are refused unless something else takes it.
        /// </summary>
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

                int calls = 0;
                var first = new ManualResetEventSlim();
                // The callback throws after counting. After a further wait the count is still 1,
                // so an exception in the handler does not make the helper call it again.
                HttpRequestUtil.PerformRequestAsync(Request(url + "rooms", "once"),
                    r => { Interlocked.Increment(ref calls); first.Set(); throw new InvalidOperationException("handler"); });
                Assert.True(first.Wait(10000));
                Thread.Sleep(300);
                Assert.Equal(1, calls);

                // A 404 makes the result unsuccessful and moves the body into ErrorMessage,
                // leaving Data empty. The body is "got " because no content was sent.
                var missing = HttpRequestUtil.PerformRequest(Request(url + "missing", ""));
                Assert.False(missing.Success);
                Assert.Equal(404, missing.Code);
                Assert.Equal("", missing.Data);
                Assert.Equal("got ", missing.ErrorMessage);
            }
            finally { server.Unregister(); }

            // With nothing listening, the HTTP helper gives Code int.MinValue and an ErrorMessage
            // starting with the exception type name. The HTTPS async helper gives short.MinValue
            // instead.
            var closed = "http://127.0.0.1:" + ClosedPort() + "/";
            var down = HttpRequestUtil.PerformRequest(Request(closed, "x"));
            Assert.False(down.Success);
            Assert.Equal(int.MinValue, down.Code);
            Assert.StartsWith("HttpException", down.ErrorMessage);

            var closedHttps = new HttpsRequest { Content = "x" };
            closedHttps.Url.Parse("https://127.0.0.1:" + ClosedPort() + "/");
            Assert.StartsWith("HttpsException", HttpsRequestUtil.PerformRequest(closedHttps).ErrorMessage);
            var httpsAsync = Async(cb => HttpsRequestUtil.PerformRequestAsync(closedHttps, cb));
            Assert.False(httpsAsync.Success);
            Assert.Equal(short.MinValue, httpsAsync.Code);
        }

        /// <summary>A loopback HTTPS server with a certificate of its own, answering "secure " and the request body.</summary>
        static int StartHttpsServer(X509Certificate2 certificate, int requests)
        {
            // Port 0 picks a free port. The listener stays open until the accept thread has taken
            // the given number of connections.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                for (int i = 0; i < requests; i++)
                {
                    using var client = listener.AcceptTcpClient();
                    using var tls = new SslStream(client.GetStream());
                    var head = new StringBuilder();
                    try
                    {
                        tls.AuthenticateAsServer(certificate);
                        // Reads the head one byte at a time until the blank line that ends HTTP
                        // headers, or until the stream ends.
                        for (int b; !head.ToString().EndsWith("\r\n\r\n") && (b = tls.ReadByte()) >= 0;) head.Append((char)b);
                    }
                    catch (Exception) { continue; }
                    // A failed handshake or a cut-off head skips to the next connection, and it
                    // still counts toward requests. So the refused untrusted attempt uses one of
                    // the three.
                    if (!head.ToString().EndsWith("\r\n\r\n")) continue;
                    // Takes the first Content-Length header and cuts off its 15-character name and
                    // colon. With no such header, FirstOrDefault gives 0 and an empty body is
                    // read.
                    var length = head.ToString().Split("\r\n").Where(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        .Select(l => int.Parse(l.Substring(15).Trim())).FirstOrDefault();
                    var body = new byte[length];
                    tls.ReadExactly(body, 0, length);
                    var reply = "secure " + Encoding.UTF8.GetString(body);
                    tls.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n" + reply));
                }
                listener.Stop();
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        [Fact]
        public void HttpsRequestsReachATrustedServerOnly()
        {
            using var rsa = RSA.Create(2048);
            var csr = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(IPAddress.Loopback);
            csr.CertificateExtensions.Add(names.Build());
            using var certificate = csr.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            var port = StartHttpsServer(certificate, 3);
            var url = "https://127.0.0.1:" + port + "/rooms";

            var untrusted = new HttpsRequest { Content = "a" };
            untrusted.Url.Parse(url);
            Assert.False(HttpsRequestUtil.PerformRequest(untrusted).Success);

            var pem = Path.Combine(Path.GetTempPath(), "t009-" + Guid.NewGuid().ToString("N") + ".pem");
            File.WriteAllText(pem, certificate.ExportCertificatePem());
            // TrustedCertificates is static, so the finally block sets it back to null and deletes
            // the file for later tests.
            HttpsClient.TrustedCertificates = pem;
            try
            {
                var sync = new HttpsRequest { Content = "b" };
                sync.Url.Parse(url);
                var reply = HttpsRequestUtil.PerformRequest(sync);
                Assert.True(reply.Success, reply.ErrorMessage);
                Assert.Equal(200, reply.Code);
                Assert.Equal("secure b", reply.Data);

                var async = new HttpsRequest { Content = "c" };
                async.Url.Parse(url);
                var asyncReply = Async(cb => HttpsRequestUtil.PerformRequestAsync(async, cb));
                Assert.Equal("secure c", asyncReply.Data);
            }
            finally { HttpsClient.TrustedCertificates = null; File.Delete(pem); }
        }
    }
}
