// Stand-in for Crestron.SimplSharp.Net.Http.HttpException: an HTTP failure with the reply, if any.
using System;

namespace Crestron.SimplSharp.Net.Http
{
    public class HttpException : Exception
    {
        public HttpException(string message, HttpClientResponse response) : base(message) { Response = response; }
        public HttpClientResponse Response { get; private set; }
    }
}
