// Stand-in for Crestron.SimplSharp.Net.Http.UrlParser: the URL of a request, checked with System.Uri.
using System;

namespace Crestron.SimplSharp.Net.Http
{
    public class UrlParser
    {
        Uri _uri;
        public UrlParser() { }
        public UrlParser(string url) { Parse(url); }
        public void Parse(string url) { _uri = new Uri(url); }
        public string Url { get { return _uri == null ? "" : _uri.AbsoluteUri; } }
        internal Uri Uri { get { return _uri; } }
        public override string ToString() { return Url; }
        public static implicit operator UrlParser(string url) { return new UrlParser(url); }
    }
}
