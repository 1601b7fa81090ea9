// Stand-in for Crestron.SimplSharp.Net.Http.HttpClientResponse: an HTTP reply (status and text).
namespace Crestron.SimplSharp.Net.Http
{
    public class HttpClientResponse
    {
        public int Code { get; set; }
        public string ContentString { get; set; }
    }
}
