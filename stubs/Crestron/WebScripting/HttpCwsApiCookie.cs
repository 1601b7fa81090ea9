// Stand-in for Crestron.WebScripting.HttpCwsApiCookie: a cookie of a CWS request or reply (ToString gives the
// Set-Cookie value).
using System;
using System.Globalization;
using System.Text;

namespace Crestron.WebScripting
{
    public class HttpCwsApiCookie
    {
        public HttpCwsApiCookie(string name, string value) { Name = name; Value = value; Path = "/"; }

        public string Name { get; private set; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public string Path { get; set; }
        public DateTime? Expires { get; set; }
        public bool HttpOnly { get; set; }
        public bool Secure { get; set; }

        public override string ToString()
        {
            var s = new StringBuilder(Name + "=" + (Value ?? ""));
            if (!string.IsNullOrEmpty(Domain)) s.Append("; domain=" + Domain);
            if (!string.IsNullOrEmpty(Path)) s.Append("; path=" + Path);
            if (Expires.HasValue) s.Append("; expires=" + Expires.Value.ToUniversalTime().ToString("R", CultureInfo.InvariantCulture));
            if (Secure) s.Append("; secure");
            if (HttpOnly) s.Append("; HttpOnly");
            return s.ToString();
        }
    }
}
