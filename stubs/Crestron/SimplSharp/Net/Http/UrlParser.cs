// Stand-in for Crestron.SimplSharp.Net.Http.UrlParser: the URL of a request, checked with System.Uri.
using System;

namespace Crestron.SimplSharp.Net.Http
{
    public class UrlParser
    {
        Uri _uri;
        public void Parse(string url) { _uri = new Uri(url); }
        internal Uri Uri { get { return _uri; } }
        public override string ToString() { return _uri == null ? "" : _uri.AbsoluteUri; }
    }
}
