// Stand-in for Crestron.SimplSharp.Net.Https.HttpsClientResponse: status code and body of a reply.
namespace Crestron.SimplSharp.Net.Https
{
    public class HttpsClientResponse
    {
        readonly byte[] _body;
        public HttpsClientResponse(int code, byte[] body) { Code = code; _body = body ?? new byte[0]; }
        public int Code { get; private set; }
        public CrestronIO.Stream ContentStream { get { return new CrestronIO.MemoryStream((byte[])_body.Clone()); } }
    }
}
