// Sends the requests of the Net.Http / Net.Https stand-ins through System.Net.Http. A verified TLS peer must chain to
// the system's roots or to a certificate of the processor's own store (TrustedCertificates).
using System;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace Crestron.SimplSharp.Net.Http
{
    internal static class HttpDispatcher
    {
        /// <summary>Host side: a PEM file of the certificates that the processor trusts besides the system's
        /// (CRESTRON_TRUSTED_CERTS), e.g. the certificate of a loopback HTTPS server.</summary>
        internal static string TrustedCertificates = Environment.GetEnvironmentVariable("CRESTRON_TRUSTED_CERTS");

        static bool Verify(X509Certificate2 certificate, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None) return true;
            if (errors != SslPolicyErrors.RemoteCertificateChainErrors || certificate == null || string.IsNullOrEmpty(TrustedCertificates)) return false;
            using (var chain = new X509Chain())
            {
                chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.ChainPolicy.CustomTrustStore.ImportFromPemFile(TrustedCertificates);
                return chain.Build(certificate);
            }
        }

        /// <summary>DispatchAsyncEx of both clients: runs dispatch on the thread pool and reports its response and true,
        /// or failed and false when it threw.</summary>
        public static void DispatchAsync<T>(string client, Func<T> dispatch, T failed, Action<T, bool> report)
        {
            Task.Run(() =>
            {
                T response;
                try { response = dispatch(); }
                catch (Exception e)
                {
                    ErrorLog.Error("{0}.DispatchAsyncEx: {1}", client, e.Message);
                    report(failed, false);
                    return;
                }
                report(response, true);
            });
        }

        /// <summary>Sends one request; a transport error or time-out throws HttpException.</summary>
        public static HttpClientResponse Send(UrlParser url, RequestType type, CrestronIO.Stream contentStream,
            int timeoutSeconds, bool timeoutEnabled, bool keepAlive, bool autoRedirect, bool verifyPeer,
            System.Net.Http.Headers.AuthenticationHeaderValue authorization = null)
        {
            var handler = new SocketsHttpHandler { AllowAutoRedirect = autoRedirect };
            handler.SslOptions = new SslClientAuthenticationOptions { RemoteCertificateValidationCallback = (s, c, ch, e) => !verifyPeer || Verify(c as X509Certificate2, e) };
            using (var client = new System.Net.Http.HttpClient(handler))
            {
                client.Timeout = timeoutEnabled && timeoutSeconds > 0 ? TimeSpan.FromSeconds(timeoutSeconds) : Timeout.InfiniteTimeSpan;
                var message = new HttpRequestMessage(new HttpMethod(type.ToString().ToUpperInvariant()), url.Uri);
                message.Headers.ConnectionClose = !keepAlive;
                message.Headers.Authorization = authorization;
                if (contentStream != null)
                {
                    var body = new System.IO.MemoryStream();
                    contentStream.CopyTo(body);
                    message.Content = new ByteArrayContent(body.ToArray());
                }
                try
                {
                    using (var reply = client.Send(message))
                    {
                        var bytes = new System.IO.MemoryStream();
                        reply.Content.ReadAsStream().CopyTo(bytes);
                        return new HttpClientResponse((int)reply.StatusCode, bytes.ToArray());
                    }
                }
                catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
                {
                    throw new HttpException(e.Message, e);
                }
            }
        }
    }
}
