// Stand-in for Crestron.SimplSharp.Net.Http.HttpClient, handed on to System.Net.Http. Timeout is in seconds.
// Dispatch/DispatchAsyncEx send an HttpClientRequest (the async one on the thread pool, reporting to the callback);
// Get/Post are the blocking calls with basic authentication from UserName/Password: a reply that is not a success throws.
using System;
using System.Net.Http.Headers;
using System.Text;

namespace Crestron.SimplSharp.Net.Http
{
    public class HttpClient : IDisposable
    {
        public HttpClient() { Timeout = 60; TimeoutEnabled = true; KeepAlive = true; }

        public int Timeout { get; set; }
        public bool TimeoutEnabled { get; set; }
        public bool KeepAlive { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public HttpClientResponse Dispatch(HttpClientRequest request)
        {
            return HttpDispatcher.Send(request.Url, request.RequestType, request.ContentStream,
                Timeout, TimeoutEnabled, KeepAlive, false, true);
        }

        public void DispatchAsyncEx(HttpClientRequest request, HttpClientResponseCallback callback, object userObject)
        {
            HttpDispatcher.DispatchAsync("HttpClient", () => Dispatch(request), new HttpClientResponse(0, null),
                (response, ok) => callback(response, ok ? HTTP_CALLBACK_ERROR.NO_ERROR : HTTP_CALLBACK_ERROR.COMPLETION_ERROR, userObject));
        }

        public string Get(string url) { return Send(url, RequestType.Get, null); }
        public string Post(string url, byte[] data) { return Send(url, RequestType.Post, new CrestronIO.MemoryStream(data)); }

        string Send(string url, RequestType type, CrestronIO.Stream body)
        {
            var target = new UrlParser();
            target.Parse(url);
            var authorization = string.IsNullOrEmpty(UserName) ? null : new AuthenticationHeaderValue("Basic",
                Convert.ToBase64String(Encoding.UTF8.GetBytes(UserName + ":" + Password)));
            var response = HttpDispatcher.Send(target, type, body, Timeout, TimeoutEnabled, KeepAlive, false, true, authorization);
            if (response.Code < 200 || response.Code > 299) throw new HttpException("HTTP status " + response.Code, response);
            using (var reader = new System.IO.StreamReader(response.ContentStream)) return reader.ReadToEnd();
        }

        public void Dispose() { }
    }
}
