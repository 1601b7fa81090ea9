using System;
using Crestron.WebScripting;

namespace Crestron.SimplSharp.WebScripting
{
    /// <summary>
    /// HTTP cookie
    /// </summary>
    public sealed class HttpCwsCookie
    {
        /// <summary>
        /// Shared with any collection the cookie is added or set into, so property changes apply to
        /// the stored cookie.
        /// </summary>
        internal HttpCwsApiCookie _httpCwsApiCookie;

        internal HttpCwsCookie(HttpCwsApiCookie httpCwsApiCookie)
        {
            _httpCwsApiCookie = httpCwsApiCookie;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the Cookie</param>
        public HttpCwsCookie(string name) : this(name, null) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the Cookie</param>
        /// <param name="value">Value of the Cookie</param>
        public HttpCwsCookie(string name, string value)
        {
            // Creates a standalone platform cookie that belongs to no collection until it is added
            // or set.
            _httpCwsApiCookie = new HttpCwsApiCookie(name, value);
        }

        /// <summary>
        /// domain in which this cookie is valid
        /// </summary>
        public string Domain
        {
            get
            {
                return _httpCwsApiCookie.Domain;
            }
            set
            {
                _httpCwsApiCookie.Domain = value;
            }
        }

        /// <summary>
        /// UTC time this cookie expires
        /// </summary>
        public DateTime? Expires
        {
            get
            {
                return _httpCwsApiCookie.Expires;
            }
            set
            {
                _httpCwsApiCookie.Expires = value;
            }
        }

        /// <summary>
        /// True if cookie is accessible only though HTTP
        /// </summary>
        public bool HttpOnly
        {
            get
            {
                return _httpCwsApiCookie.HttpOnly;
            }
            set
            {
                _httpCwsApiCookie.HttpOnly = value;
            }
        }

        /// <summary>
        /// name of the Cookie
        /// </summary>
        public string Name
        {
            // Read-only because collections match cookies by name; renaming would break Contains
            // and Remove lookups.
            get
            {
                return _httpCwsApiCookie.Name;
            }
        }

        /// <summary>
        /// URL path under which this cookie is valid
        /// </summary>
        public string Path
        {
            get
            {
                return _httpCwsApiCookie.Path;
            }
            set
            {
                _httpCwsApiCookie.Path = value;
            }
        }

        /// <summary>
        /// True if cookie should be sent only on secure connection
        /// </summary>
        public bool Secure
        {
            get
            {
                return _httpCwsApiCookie.Secure;
            }
            set
            {
                _httpCwsApiCookie.Secure = value;
            }
        }

        /// <summary>
        /// value of the Cookie
        /// </summary>
        public string Value
        {
            get
            {
                return _httpCwsApiCookie.Value;
            }
            set
            {
                _httpCwsApiCookie.Value = value;
            }
        }

        /// <summary>
        /// String representation of the Cookie
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The text format is whatever the platform cookie produces.
            return _httpCwsApiCookie.ToString();
        }
    }
}
