// Stand-in for Crestron.WebScripting.HttpCwsApiContext: one CWS request with its response, served by an
// HttpCwsApiServer (through System.Net.HttpListener).
using System;
using System.Net;

namespace Crestron.WebScripting
{
    public class HttpCwsApiContext
    {
        internal HttpCwsApiContext(HttpCwsApiServer server, HttpListenerContext context, string pathInfo)
        {
            Server = server;
            Timestamp = DateTime.Now;
            Request = new HttpCwsApiRequest(context.Request, pathInfo);
            Response = new HttpCwsApiResponse(context.Response);
        }

        public HttpCwsApiServer Server { get; private set; }
        public IHttpCwsApiHandler CurrentHandler { get; internal set; }
        public HttpCwsApiRequest Request { get; private set; }
        public HttpCwsApiResponse Response { get; private set; }
        public DateTime Timestamp { get; private set; }
    }
}
