// Stand-in for Crestron.SimplSharp.Net.Https.HttpsClientRequest: URL, method and body (ContentStream from its
// position) of a request.
using Crestron.SimplSharp.Net.Http;

namespace Crestron.SimplSharp.Net.Https
{
    public class HttpsClientRequest
    {
        public HttpsClientRequest() { Url = new UrlParser(); RequestType = RequestType.Get; }
        public UrlParser Url { get; set; }
        public RequestType RequestType { get; set; }
        public CrestronIO.Stream ContentStream { get; set; }
    }
}
