using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using TalraTix;
using static TalraTix.String_ext;

/// <summary>
/// Parsed request as returned by GetHttpRequest. Content and Auth are empty strings, not null, when
/// there is no body or no Authorization header.
/// </summary>
public class AMHttpRequest
{
    public const string hdr_auth = "Authorization";
    public const string hdr_contLen = "Content-Length";
    public readonly string Method, RemoteUrl, Ver, Content, Auth;
    public readonly List<KeyValuePair<string, string>> Headers;
    public AMHttpRequest(string method, string remoteUrl, string ver, string content, string auth,
        List<KeyValuePair<string, string>> headers)
    {
        Method = method; RemoteUrl = remoteUrl; Ver = ver; Content = content; Auth = auth; Headers = headers;
    }
}

public static class AMHttp
{
    /// <summary>
    /// Each entry pairs a status code with its reason phrase.
    /// </summary>
    public static class HttpCodes
    {
        public static readonly KeyValuePair<int, string> OK_200 = new KeyValuePair<int, string>(200, "OK");
        public static readonly KeyValuePair<int, string> BadRequest_400 = new KeyValuePair<int, string>(400, "Bad Request");
        public static readonly KeyValuePair<int, string> InternalServerError = new KeyValuePair<int, string>(500, "Internal Server Error");
        public static readonly KeyValuePair<int, string> ServiceUnavailable_503 = new KeyValuePair<int, string>(503, "Service Unavailable");
    }
    public static class Connection
    {
        public const string hdr = "Connection";
        public const string close = "close";
        public const string keepAlive = "keep-alive";
    }
    /// <summary>
    /// Reads one request: the request line, headers up to the first empty line, then a body of
    /// Content-Length chars. Any failure, such as a non-numeric Content-Length, is logged and
    /// yields null.
    /// </summary>
    public static AMHttpRequest GetHttpRequest(this IAMStream sr)
    {
        try
        {
            var req = sr.ReadLine();
            if (String.IsNullOrEmpty(req))
                throw new Exception("Empty request");
            var m3 = req.Split(3);
            // The request line holds method, URL and version in that order, e.g. "GET /x
            // HTTP/1.1".
            string method = m3[0], url = m3[1], ver = m3[2];
            var headers = new List<KeyValuePair<string, string>>();
            int contLen = 0;
            string content = string.Empty, auth = string.Empty;
            req = sr.ReadLine();
            while (!String.IsNullOrEmpty(req))
            {
                var kvp = req.GetKeyValuePair(':');
                // A header without a value is logged and left out of Headers, but it still reaches
                // the switch below.
                if (!(kvp.Value is null)) headers.Add(kvp);
                else AM.Warn("AMHttp.GetHttpRequest empty header: " + kvp.Key);

                // Key match is exact and case-sensitive, so only these spellings set contLen or
                // auth.
                switch (kvp.Key)
                {
                    case AMHttpRequest.hdr_contLen: contLen = int.Parse(kvp.Value); break;
                    case AMHttpRequest.hdr_auth: auth = kvp.Value; break;
                }
                req = sr.ReadLine();
            }
            if (contLen != 0)
            {
                var buf = new char[contLen];
                int got = 0;
                // Read may return fewer chars than asked. The loop runs until the declared length
                // or end of stream, so a truncated body gives a shorter Content rather than an
                // error.
                while (got < contLen)
                {
                    int n = sr.Read(buf, got, contLen - got);
                    if (n <= 0) break;
                    got += n;
                }
                content = new string(buf, 0, got);
            }
            return new AMHttpRequest(method, url, ver, content, auth, headers);
        }
        catch (Exception e) { AM.Ex(e, "AMHttpRequest.GetHttpRequest"); }
        return null;
    }

    /// <summary>
    /// code holds the number and reason, e.g. "200 OK". contentType is written as a whole header
    /// line, so it must include its own header name.
    /// </summary>
    public static void SendHttpResponse(this IAMStream sw, string code, bool close, string contentType,
        string content, IList<KeyValuePair<string, string>> Headers)
    {
        // The status line always says HTTP/1.0, whatever version the request used.
        sw.WriteLine("HTTP/1.0 " + code);
        sw.WriteLine("Date: " + DateTime.Now.ToString());
        sw.WriteLine("Connection: " + (close ? Connection.close : Connection.keepAlive));
        if (Headers != null)
            foreach (var hdr in Headers)
                sw.WriteLine(hdr.Key + ": " + hdr.Value);
        if (!String.IsNullOrEmpty(content))
        {
            if (!String.IsNullOrEmpty(contentType)) sw.WriteLine(contentType);
            sw.WriteLine("Content-Length: " + content.Length.ToString());
            sw.WriteLine();
            sw.Write(content);
        }
        else { sw.WriteLine("Content-Length: 0"); sw.WriteLine(); }
        sw.Flush();
    }

}


public class CALLABEX509
{
    public readonly X509Certificate2 Sys;
    public CALLABEX509(X509Certificate2 Sys)
    {
        this.Sys = Sys;
    }

    public static CALLABEX509 SelfSigned;
    /// <summary>
    /// Runs once, on first use of the class. SelfSigned stays null if creation failed.
    /// </summary>
    static CALLABEX509()
    {
        AM.Debug(0, $"CALLABEX509 start");
        SelfSigned = CreateSelfSigned();
        AM.Debug(0, $"CALLABEX509 end");
    }
    /// <summary>
    /// Builds a CA root signed with its own 4096-bit key. The root then issues a 2048-bit leaf,
    /// which is returned with its private key. Any failure is logged and gives null.
    /// </summary>
    public static CALLABEX509 CreateSelfSigned()
    {
        AM.Notice($"CALLABEX509.CreateSelfSigned");
        try
        {
            X509Certificate2 cachedCertificate;
            //using (temp keys)
            using (RSA rsa = RSA.Create(4096))
            using (RSA rsa2 = RSA.Create(2048))
            {
                AM.Sleep(1000);
                var req = new CertificateRequest("CN=Experimental Issuing Authority", rsa,
                     HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

                req.CertificateExtensions.Add(
                    new X509BasicConstraintsExtension(true, false, 0, true));
                req.CertificateExtensions.Add(
                    new X509SubjectKeyIdentifierExtension(req.PublicKey, false));

                using (X509Certificate2 root = req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-45), DateTimeOffset.UtcNow.AddDays(365)))
                {
                    var timestampReq = new CertificateRequest(
                        "CN=Valid-Looking Timestamp Authority",
                        rsa2,
                        HashAlgorithmName.SHA256,
                        RSASignaturePadding.Pkcs1);

                    timestampReq.CertificateExtensions.Add(
                        new X509BasicConstraintsExtension(false, false, 0, false));

                    timestampReq.CertificateExtensions.Add(
                        new X509KeyUsageExtension(
                            X509KeyUsageFlags.NonRepudiation | X509KeyUsageFlags.DigitalSignature,
                            false));

                    // Marked critical, so a verifier that does not recognise this extension must
                    // reject the certificate.
                    timestampReq.CertificateExtensions.Add(
                        new X509EnhancedKeyUsageExtension(
                            new OidCollection { new Oid("1.3.6.1.5.5.7.3.8") },
                            critical: true));

                    timestampReq.CertificateExtensions.Add(
                        new X509SubjectKeyIdentifierExtension(timestampReq.PublicKey, false));

                    cachedCertificate = timestampReq.Create(root, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(90), new byte[] { 1, 2, 3, 4 });
                    // Create returns only the public certificate. CopyWithPrivateKey attaches rsa2
                    // so the result can sign.
                    cachedCertificate = cachedCertificate.CopyWithPrivateKey(rsa2);
                }
            }
            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                X509Certificate2 c = cachedCertificate;
                // Outside Unix, the certificate is re-imported from a PFX export so its key is
                // loaded as an imported key rather than the one attached above. The intermediate
                // copy is then disposed.
                cachedCertificate = new X509Certificate2(cachedCertificate.Export(X509ContentType.Pfx));
                c.Dispose();
            }
            return new CALLABEX509(cachedCertificate);
        }
        catch (Exception e) { AM.Ex(e, "CALLABEX509.CreateSelfSigned"); }
        return null;
    }
}
