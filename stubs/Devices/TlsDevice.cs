// Base of the HTTPS device stand-ins (NvxDevice, SennheiserSseDevice): a TCP listener on 127.0.0.1 with a
// self-signed certificate for 127.0.0.1; each connection goes to Serve, which reads the request with ReadRequest and
// answers with Answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Devices
{
    public abstract class TlsDevice : DeviceStandIn
    {
        TcpListener _listener;
        X509Certificate2 _certificate;

        public override void Start(int port)
        {
            using (var rsa = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using (var cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1)))
                    _certificate = X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
            }
            _listener = Listen(port, Serve);
        }

        public override void Dispose() { _listener?.Stop(); }

        /// <summary>Answers one connection.</summary>
        protected abstract void Serve(TcpClient client);

        /// <summary>The connection's TLS stream, once the handshake is done.</summary>
        protected SslStream Secure(TcpClient client)
        {
            var ssl = new SslStream(client.GetStream());
            ssl.AuthenticateAsServer(_certificate);
            return ssl;
        }

        /// <summary>Writes one JSON response (extraHeaders: whole header lines) and reports it.</summary>
        protected void Answer(Stream s, int code, string reason, string json, string extraHeaders = "")
        {
            Report(">> " + code + " " + json);
            var body = Encoding.UTF8.GetBytes(json);
            var head = Encoding.ASCII.GetBytes("HTTP/1.1 " + code + " " + reason + "\r\nContent-Type: application/json\r\nContent-Length: "
                + body.Length + "\r\n" + extraHeaders + "Connection: close\r\n\r\n");
            s.Write(head, 0, head.Length);
            s.Write(body, 0, body.Length);
            s.Flush();
        }

        /// <summary>Reads one request (headers by lower-case name) and reports it.</summary>
        protected (string Method, string Path, Dictionary<string, string> Headers, string Body) ReadRequest(Stream s)
        {
            var head = new List<byte>();
            int b;
            while ((b = s.ReadByte()) >= 0)
            {
                head.Add((byte)b);
                int n = head.Count;
                if (n >= 4 && head[n - 4] == '\r' && head[n - 3] == '\n' && head[n - 2] == '\r' && head[n - 1] == '\n') break;
            }
            var lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
            var first = lines[0].Split(' ');
            var headers = lines.Skip(1).Where(l => l.Contains(':'))
                .ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim().ToLowerInvariant(), l => l.Substring(l.IndexOf(':') + 1).Trim());
            // Only a Content-Length body is read; a request without that header, such as a chunked
            // one, is taken to have no body.
            var body = new byte[headers.TryGetValue("content-length", out var len) ? int.Parse(len) : 0];
            for (int got = 0, n; got < body.Length && (n = s.Read(body, got, body.Length - got)) > 0; got += n) { }
            var text = Encoding.UTF8.GetString(body);
            Report("<< " + first[0] + " " + first[1] + (text.Length > 0 ? " " + text : ""));
            return (first[0], first[1], headers, text);
        }
    }
}
