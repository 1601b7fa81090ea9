// Stand-in for Crestron.SimplSharp.Net.Https.HttpsClientRequest: the same URL, method and body as an HTTP request.
namespace Crestron.SimplSharp.Net.Https
{
    public class HttpsClientRequest : Http.HttpClientRequest { }
}
