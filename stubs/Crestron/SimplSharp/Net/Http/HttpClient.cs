// Stand-in for Crestron.SimplSharp.Net.Http.HttpClient, handed on to System.Net.Http. Timeout is in seconds.
// DispatchAsyncEx runs the request on the thread pool and reports to the callback.
using System;
using System.Threading.Tasks;

namespace Crestron.SimplSharp.Net.Http
{
    public class HttpClient : IDisposable
    {
        public HttpClient() { Timeout = 60; TimeoutEnabled = true; KeepAlive = true; }

        public int Timeout { get; set; }
        public bool TimeoutEnabled { get; set; }
        public bool KeepAlive { get; set; }

        public HttpClientResponse Dispatch(HttpClientRequest request)
        {
            return HttpDispatcher.Send(request.Url, request.RequestType, request.ContentStream, request.ContentString,
                Timeout, TimeoutEnabled, KeepAlive, false, true);
        }

        public void DispatchAsyncEx(HttpClientRequest request, HttpClientResponseCallback callback, object userObject)
        {
            Task.Run(() =>
            {
                HttpClientResponse response;
                try { response = Dispatch(request); }
                catch (Exception e)
                {
                    ErrorLog.Error("HttpClient.DispatchAsyncEx: {0}", e.Message);
                    callback(new HttpClientResponse(0, null), HTTP_CALLBACK_ERROR.COMPLETION_ERROR, userObject);
                    return;
                }
                callback(response, HTTP_CALLBACK_ERROR.NO_ERROR, userObject);
            });
        }

        public void Dispose() { }
    }
}
