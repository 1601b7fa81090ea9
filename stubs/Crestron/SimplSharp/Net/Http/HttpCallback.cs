// Stand-in for the callback family of Crestron.SimplSharp.Net.Http.HttpClient.DispatchAsyncEx.
namespace Crestron.SimplSharp.Net.Http
{
    public enum HTTP_CALLBACK_ERROR { NO_ERROR = 0, COMPLETION_ERROR = 1 }

    public delegate void HttpClientResponseCallback(HttpClientResponse response, HTTP_CALLBACK_ERROR error, object userObject);
}
