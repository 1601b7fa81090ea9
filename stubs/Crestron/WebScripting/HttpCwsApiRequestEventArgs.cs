// Stand-in for Crestron.WebScripting.HttpCwsApiRequestEventArgs and its handler delegate (a CWS request event).
using System;

namespace Crestron.WebScripting
{
    public class HttpCwsApiRequestEventArgs : EventArgs
    {
        public HttpCwsApiRequestEventArgs(HttpCwsApiContext context) { Context = context; }
        public HttpCwsApiContext Context { get; private set; }
    }

    public delegate void HttpCwsApiRequestEventHandler(object sender, HttpCwsApiRequestEventArgs args);
}
