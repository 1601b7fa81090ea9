// Stand-in for Crestron.SimplSharp.Net.Http.HttpClientRequest: URL, method and body (ContentStream from its
// position) of a request.
namespace Crestron.SimplSharp.Net.Http
{
    public class HttpClientRequest
    {
        public HttpClientRequest() { Url = new UrlParser(); RequestType = RequestType.Get; }
        public UrlParser Url { get; set; }
        public RequestType RequestType { get; set; }
        public CrestronIO.Stream ContentStream { get; set; }
    }
}
