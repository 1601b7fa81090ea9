// Stand-in for Crestron.SimplSharp.Net.Https.HttpsClientResponse: the same status code and body as an HTTP reply.
namespace Crestron.SimplSharp.Net.Https
{
    public class HttpsClientResponse : Http.HttpClientResponse
    {
        public HttpsClientResponse(int code, byte[] body) : base(code, body) { }
    }
}
