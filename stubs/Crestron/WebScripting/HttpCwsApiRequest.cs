// Stand-in for Crestron.WebScripting.HttpCwsApiRequest: a CWS request, read from System.Net.HttpListenerRequest.
// The processor's user accounts are not modelled: every request has access level 0.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;

namespace Crestron.WebScripting
{
    public class HttpCwsApiRequest
    {
        readonly HttpListenerRequest _r;
        Encoding _contentEncoding;

        internal HttpCwsApiRequest(HttpListenerRequest request, string pathInfo)
        {
            _r = request;
            PathInfo = pathInfo;
            Cookies = new HttpCwsApiCookieCollection();
            foreach (Cookie c in request.Cookies) Cookies.Add(c.Name, c.Value);
        }

        public NameValueCollection Headers { get { return _r.Headers; } }
        public NameValueCollection QueryString { get { return _r.QueryString; } }
        public HttpCwsApiCookieCollection Cookies { get; private set; }
        public int TotalBytes { get { return ContentLength; } }
        public int ContentLength { get { return _r.ContentLength64 < 0 ? 0 : (int)_r.ContentLength64; } }
        public System.IO.Stream InputStream { get { return _r.InputStream; } }
        public string HttpMethod { get { return _r.HttpMethod; } }
        public string Path { get { return _r.Url.AbsolutePath; } }
        public string PathInfo { get; private set; }
        public string PhysicalPath { get { return AppContext.BaseDirectory; } }
        public Encoding ContentEncoding { get { return _contentEncoding ?? _r.ContentEncoding; } set { _contentEncoding = value; } }
        public string ContentType { get { return _r.ContentType; } }
        public string[] AcceptTypes { get { return _r.AcceptTypes; } }
        public string RawUrl { get { return _r.RawUrl; } }
        public Uri Url { get { return _r.Url; } }
        public string UserAgent { get { return _r.UserAgent; } }
        public string UserHostAddress { get { return _r.RemoteEndPoint.Address.ToString(); } }
        public string UserHostName { get { return _r.UserHostName; } }
        public string[] UserLanguages { get { return _r.UserLanguages; } }
        public Uri UrlReferrer { get { return _r.UrlReferrer; } }
        public bool IsSecureConnection { get { return _r.IsSecureConnection; } }
        public bool IsLocal { get { return _r.IsLocal; } }
        public HttpCwsApiRouteData RouteData { get; internal set; }

        public uint GetUserAccessLevel() { return 0; }

        /// <summary>The CGI-style variables of the request; an HTTP_ name reads the header of that name.</summary>
        public string GetServerVariable(string name)
        {
            switch ((name ?? "").ToUpperInvariant())
            {
                case "REQUEST_METHOD": return _r.HttpMethod;
                case "REMOTE_ADDR": return UserHostAddress;
                case "SERVER_PORT": return _r.Url.Port.ToString();
                case "QUERY_STRING": return _r.Url.Query.TrimStart('?');
                case "PATH_INFO": return PathInfo;
                case "CONTENT_TYPE": return _r.ContentType;
                case "CONTENT_LENGTH": return ContentLength.ToString();
            }
            if (name != null && name.StartsWith("HTTP_", StringComparison.OrdinalIgnoreCase))
            {
                var header = name.Substring(5).Replace('_', '-');
                return _r.Headers.AllKeys.Where(k => string.Equals(k, header, StringComparison.OrdinalIgnoreCase)).Select(k => _r.Headers[k]).FirstOrDefault();
            }
            return null;
        }
    }
}
