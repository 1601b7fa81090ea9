// Stand-in for Crestron.SimplSharp.Net.Http.HttpException: a request that failed in transport (no reply, time-out).
using System;

namespace Crestron.SimplSharp.Net.Http
{
    public class HttpException : Exception
    {
        public HttpException(string message, HttpClientResponse response) : base(message) { Response = response; }
        public HttpException(string message, Exception inner) : base(message, inner) { }
        public HttpClientResponse Response { get; private set; }
    }
}
