using System;
using System.Linq;
using System.Text;
using Crestron.WebScripting;
using Crestron.SimplSharp;

namespace Crestron.SimplSharp.WebScripting
{
    /// <summary>
    /// HTTP request
    /// </summary>
    public sealed class HttpCwsRequest
    {
        /// <summary>
        /// The platform request that every member reads through; this class keeps no copies apart
        /// from the cached wrappers below.
        /// </summary>
        internal HttpCwsApiRequest _httpCwsApiRequest;

        /// <summary>
        /// The wrappers below are created on first access and cached for the life of this request
        /// wrapper.
        /// </summary>
        private HttpCwsCookieCollection _cookies;

        private CrestronIO.Stream _crestronInputStream;

        private HttpCwsRouteData _routeData;

        internal HttpCwsRequest(HttpCwsApiRequest request)
        {
            _httpCwsApiRequest = request;
        }

        /// <summary>
        /// Leaves the platform request null, so every member fails on dereference until it is set.
        /// </summary>
        internal HttpCwsRequest()
        {
            // for internal serialization
        }

        /// <summary>
        /// Client http header collection
        /// </summary>
        public System.Collections.Specialized.NameValueCollection Headers
        {
            get { return _httpCwsApiRequest.Headers; }
        }

        /// <summary>
        /// Cookie wrapper collection received from client
        /// </summary>
        public HttpCwsCookieCollection Cookies
        {
            get
            {
                // Stays null while the platform request has no cookie collection, and creation is
                // retried on each read.
                if (_cookies == null && _httpCwsApiRequest.Cookies != null)
                {
                    _cookies = new HttpCwsCookieCollection(_httpCwsApiRequest.Cookies);
                }
                return _cookies;
            }
        }

        /// <summary>
        /// Number of bytes in entity body
        /// </summary>
        public int TotalBytes
        {
            get { return _httpCwsApiRequest.TotalBytes; }
        }

        /// <summary>
        /// The input stream
        /// </summary>
        public CrestronIO.Stream InputStream
        {
            get
            {
                if (_crestronInputStream == null && _httpCwsApiRequest.InputStream != null)
                {
                    // The platform stream is wrapped once, so repeated reads share a single stream
                    // and its position.
                    _crestronInputStream = new CrestronIO.MemoryStream(_httpCwsApiRequest.InputStream);
                }
                return _crestronInputStream;
            }
        }

        /// <summary>
        /// Returns request variables.  Valid values include "REQUEST_METHOD", "SERVER_NAME", "SERVER_ADDR", "SERVER_PORT", "QUERY_STRING", "URL"
        /// </summary>
        /// <param name="varName"></param>
        /// <returns></returns>
        public string GetServerVariable(string varName)
        {
            return _httpCwsApiRequest.GetServerVariable(varName);
        }

        /// <summary>
        /// Kept as a separate method so that a failure of the platform call is raised inside the
        /// try block of the public method.
        /// </summary>
        private uint InternalGetUserAccessLevel()
        {
            return _httpCwsApiRequest.GetUserAccessLevel();
        }

        /// <summary>
        /// Retrieves the access level of the user that made the request
        /// </summary>
        /// <returns>Access level of user</returns>
        public uint GetUserAccessLevel()
        {
            // Every exception from the platform call is turned into NotSupportedException. The
            // message assumes the cause is older firmware, and the original exception is not kept.
            try
            {
                return InternalGetUserAccessLevel();
            }
            catch (Exception)
            {
                throw new NotSupportedException("Minimum firmware 1.502.0011 required.");
            }
        }

        /// <summary>
        /// HTTP Verb for the request.
        /// </summary>
        public string HttpMethod
        {
            get { return _httpCwsApiRequest.HttpMethod; }
        }

        /// <summary>
        /// Path for the request.
        /// </summary>
        public string Path
        {
            get { return _httpCwsApiRequest.Path; }
        }

        /// <summary>
        /// Extended URL path information for the request
        /// </summary>
        public string PathInfo
        {
            get { return _httpCwsApiRequest.PathInfo; }
        }

        /// <summary>
        /// Corresponding physical file path.
        /// </summary>
        public string PhysicalPath
        {
            get { return _httpCwsApiRequest.PhysicalPath; }
        }

        /// <summary>
        /// Query string for the request.
        /// </summary>
        public System.Collections.Specialized.NameValueCollection QueryString
        {
            get { return _httpCwsApiRequest.QueryString; }
        }

        /// <summary>
        /// Optional Encoding for request entity body.
        /// </summary>
        public System.Text.Encoding ContentEncoding
        {
            get { return _httpCwsApiRequest.ContentEncoding; }
            // Writes through to the platform request, changing the encoding used when its body is
            // decoded.
            set { _httpCwsApiRequest.ContentEncoding = value; }
        }

        /// <summary>
        /// Length of request entity body.
        /// </summary>
        public int ContentLength
        {
            get { return _httpCwsApiRequest.ContentLength; }
        }

        /// <summary>
        /// Content MIME Type.
        /// </summary>
        public string ContentType
        {
            get { return _httpCwsApiRequest.ContentType; }
        }

        /// <summary>
        /// Array of client content accept types.
        /// </summary>
        public string[] AcceptTypes
        {
            get { return _httpCwsApiRequest.AcceptTypes; }
        }

        /// <summary>
        /// Returns the raw HTTP URL (relative) from the client request
        /// </summary>
        public string RawUrl
        {
            get { return _httpCwsApiRequest.RawUrl; }
        }

        /// <summary>
        /// Returns the URL from the client request
        /// </summary>
        public Uri Url
        {
            get { return _httpCwsApiRequest.Url; }
        }

        /// <summary>
        /// Client HTTP user agent string.
        /// </summary>
        public string UserAgent
        {
            get { return _httpCwsApiRequest.UserAgent; }
        }

        /// <summary>
        /// Client IP address.
        /// </summary>
        public string UserHostAddress
        {
            get { return _httpCwsApiRequest.UserHostAddress; }
        }

        /// <summary>
        /// Client DNS name.
        /// </summary>
        public string UserHostName
        {
            get { return _httpCwsApiRequest.UserHostName; }
        }

        /// <summary>
        /// Client preferred languages.
        /// </summary>
        public string[] UserLanguages
        {
            get { return _httpCwsApiRequest.UserLanguages; }
        }

        /// <summary>
        /// URL of page client came from.
        /// </summary>
        public Uri UrlReferrer
        {
            get { return _httpCwsApiRequest.UrlReferrer; }
        }

        /// <summary>
        /// True if request came through secure (https) connection
        /// </summary>
        public bool IsSecureConnection
        {
            get { return _httpCwsApiRequest.IsSecureConnection; }
        }

        /// <summary>
        /// True if request came from local net
        /// </summary>
        public bool IsLocal
        {
            get { return _httpCwsApiRequest.IsLocal; }
        }

        /// <summary>
        /// Route data
        /// </summary>
        public HttpCwsRouteData RouteData
        {
            get
            {
                // Cached after the first read, so the handler sees one HttpCwsRouteData per
                // request.
                if (_routeData == null && _httpCwsApiRequest.RouteData != null)
                {
                    _routeData = new HttpCwsRouteData(_httpCwsApiRequest.RouteData);
                }
                return _routeData;
            }
        }
    }
}
