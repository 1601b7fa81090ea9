// Stand-in for Crestron.SimplSharp.Net.Http.HttpClientResponse: status code and body of a reply.
namespace Crestron.SimplSharp.Net.Http
{
    public class HttpClientResponse
    {
        readonly byte[] _body;
        public HttpClientResponse(int code, byte[] body) { Code = code; _body = body ?? new byte[0]; }
        public int Code { get; private set; }
        internal byte[] ContentBytes { get { return _body; } }
        public CrestronIO.Stream ContentStream { get { return new CrestronIO.MemoryStream((byte[])_body.Clone()); } }
    }
}
