// Stand-in for Crestron.SimplSharp.Net.Https.HttpsClient, handed on to System.Net.Http (TLS). Timeout is in
// seconds; without PeerVerification any server certificate is taken, with it the system's roots and
// TrustedCertificates (CRESTRON_TRUSTED_CERTS) are trusted. A transport error throws
// Net.Http.HttpException; DispatchAsyncEx runs on the thread pool and reports to the callback.
using System;
using Crestron.SimplSharp.Net.Http;

namespace Crestron.SimplSharp.Net.Https
{
    public class HttpsClient : IDisposable
    {
        public HttpsClient() { Timeout = 60; TimeoutEnabled = true; KeepAlive = true; HostVerification = true; PeerVerification = true; }

        public int Timeout { get; set; }
        public bool TimeoutEnabled { get; set; }
        public bool KeepAlive { get; set; }
        public bool AllowAutoRedirect { get; set; }
        public bool HostVerification { get; set; }
        public bool PeerVerification { get; set; }

        /// <summary>Host side: a PEM file of the certificates that the processor trusts besides the system's.</summary>
        public static string TrustedCertificates { get { return HttpDispatcher.TrustedCertificates; } set { HttpDispatcher.TrustedCertificates = value; } }

        public HttpsClientResponse Dispatch(HttpsClientRequest request)
        {
            var r = HttpDispatcher.Send(request.Url, request.RequestType, request.ContentStream,
                Timeout, TimeoutEnabled, KeepAlive, AllowAutoRedirect, PeerVerification || HostVerification);
            return new HttpsClientResponse(r.Code, r.ContentBytes);
        }

        public void DispatchAsyncEx(HttpsClientRequest request, HttpsClientResponseCallback callback, object userObject)
        {
            HttpDispatcher.DispatchAsync("HttpsClient", () => Dispatch(request), null,
                (response, ok) => callback(response, ok ? HTTPS_CALLBACK_ERROR.NO_ERROR : HTTPS_CALLBACK_ERROR.COMPLETION_ERROR, userObject));
        }

        public void Dispose() { }
    }
}
