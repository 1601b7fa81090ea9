using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Crestron.SimplSharp.WebScripting;
using Crestron.WebScripting;
using Xunit;
using ZENLETIX.SimplSharp.Library.Web.WebScripting;

namespace Tests.WebScripting
{
    /// <summary>The CWS web server (049) on the loopback stand-in of the processor's web server.</summary>
    public class CwsServerTests
    {
        static string Url(string path) { return "http://127.0.0.1:" + HttpCwsApiServer.Port + "/cws" + path; }

        [Fact]
        public async Task RegisteredPathAndRouteAnswerRequests()
        {
            var server = new HttpCwsServer("/t049");
            server.ReceivedRequestEvent += (s, e) =>
            {
                var request = e.Context.Request;
                // The body size comes from ContentLength, and ReadExactly reads exactly that many
                // bytes.
                var body = new byte[request.ContentLength];
                request.InputStream.ReadExactly(body, 0, body.Length);
                // The query value a%20b arrives decoded as "a b".
                var text = request.HttpMethod + " " + request.Headers["X-Room"] + " " + request.QueryString["q"] + " " + request.ContentEncoding.GetString(body);
                e.Context.Response.StatusCode = 202;
                e.Context.Response.AppendHeader("X-Reply", "yes");
                e.Context.Response.Write(text, false);
                e.Context.Response.Flush();
            };
            var handler = new WSRouteHandler();
            handler.OnProcessResonse += (s, context) =>
                context.Response.Write("item " + context.Request.RouteData.GetRequiredString("id"), true);
            var route = new HttpCwsRoute("items/{id}") { RouteHandler = handler };
            server.AddRoute(route);
            Assert.True(server.Register());
            try
            {
                using var client = new HttpClient();
                var post = new HttpRequestMessage(HttpMethod.Post, Url("/t049/any?q=a%20b")) { Content = new StringContent("body text", Encoding.UTF8) };
                post.Headers.Add("X-Room", "hall");
                var reply = await client.SendAsync(post);
                Assert.Equal(202, (int)reply.StatusCode);
                Assert.Equal("yes", reply.Headers.GetValues("X-Reply").Single());
                Assert.Equal("POST hall a b body text", await reply.Content.ReadAsStringAsync());

                Assert.Equal("item 7", await client.GetStringAsync(Url("/t049/items/7")));

                server.RemoveRoute(route);
                // With the route gone, the GET reaches the event handler with no header, query or
                // body. The echo is therefore "GET" followed by three spaces around the empty
                // fields.
                Assert.Equal("GET   ", await client.GetStringAsync(Url("/t049/items/7")));
            }
            finally { server.Unregister(); server.Dispose(); }
        }
    }
}
