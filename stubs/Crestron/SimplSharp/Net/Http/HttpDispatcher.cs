// Sends the requests of the Net.Http / Net.Https stand-ins through System.Net.Http.
using System;
using System.Net.Http;
using System.Net.Security;
using System.Threading;

namespace Crestron.SimplSharp.Net.Http
{
    internal static class HttpDispatcher
    {
        /// <summary>Sends one request; a transport error or time-out throws HttpException.</summary>
        public static HttpClientResponse Send(UrlParser url, RequestType type, CrestronIO.Stream contentStream, string contentString,
            int timeoutSeconds, bool timeoutEnabled, bool keepAlive, bool autoRedirect, bool verifyPeer)
        {
            var handler = new SocketsHttpHandler { AllowAutoRedirect = autoRedirect };
            if (!verifyPeer) handler.SslOptions = new SslClientAuthenticationOptions { RemoteCertificateValidationCallback = (s, c, ch, e) => true };
            using (var client = new System.Net.Http.HttpClient(handler))
            {
                client.Timeout = timeoutEnabled && timeoutSeconds > 0 ? TimeSpan.FromSeconds(timeoutSeconds) : Timeout.InfiniteTimeSpan;
                var message = new HttpRequestMessage(new HttpMethod(type.ToString().ToUpperInvariant()), url.Uri);
                message.Headers.ConnectionClose = !keepAlive;
                if (contentStream != null)
                {
                    var body = new System.IO.MemoryStream();
                    contentStream.CopyTo(body);
                    message.Content = new ByteArrayContent(body.ToArray());
                }
                else if (contentString != null)
                    message.Content = new StringContent(contentString);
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
