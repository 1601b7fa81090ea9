// Stand-in for the callback family of Crestron.SimplSharp.Net.Https.HttpsClient.DispatchAsyncEx.
namespace Crestron.SimplSharp.Net.Https
{
    public enum HTTPS_CALLBACK_ERROR { NO_ERROR = 0, COMPLETION_ERROR = 1 }

    public delegate void HttpsClientResponseCallback(HttpsClientResponse response, HTTPS_CALLBACK_ERROR error, object userObject);
}
