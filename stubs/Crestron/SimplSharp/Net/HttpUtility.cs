// Stand-in for Crestron.SimplSharp.Net.HttpUtility, handed on to System.Web.HttpUtility.
using System.Collections.Specialized;

namespace Crestron.SimplSharp.Net
{
    public static class HttpUtility
    {
        public static string UrlEncode(string text) { return System.Web.HttpUtility.UrlEncode(text); }
        public static string UrlPathEncode(string text) { return System.Web.HttpUtility.UrlPathEncode(text); }
        public static NameValueCollection ParseQueryString(string query) { return System.Web.HttpUtility.ParseQueryString(query); }
    }
}
