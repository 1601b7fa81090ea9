// Stand-in for Crestron.WebScripting.HttpCwsApiCookieCollection: the cookies of a CWS request or reply, by name
// (case-insensitive) and by position; enumerating yields the names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Crestron.WebScripting
{
    public class HttpCwsApiCookieCollection : IEnumerable
    {
        readonly List<HttpCwsApiCookie> _list = new List<HttpCwsApiCookie>();

        int IndexOf(string name) { return _list.FindIndex(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)); }

        public string[] AllKeys { get { return _list.Select(c => c.Name).ToArray(); } }
        public int Count { get { return _list.Count; } }
        public HttpCwsApiCookie this[string name] { get { return Get(name); } }

        public HttpCwsApiCookie Get(int index) { return index >= 0 && index < _list.Count ? _list[index] : null; }
        public HttpCwsApiCookie Get(string name) { var i = IndexOf(name); return i < 0 ? null : _list[i]; }
        public string GetKey(int index) { var c = Get(index); return c == null ? null : c.Name; }

        public void Add(HttpCwsApiCookie cookie) { _list.Add(cookie); }
        public HttpCwsApiCookie Add(string name, string value) { var c = new HttpCwsApiCookie(name, value); _list.Add(c); return c; }

        public void Set(HttpCwsApiCookie cookie)
        {
            var i = IndexOf(cookie.Name);
            if (i < 0) _list.Add(cookie); else _list[i] = cookie;
        }

        public HttpCwsApiCookie Set(string name, string value) { var c = new HttpCwsApiCookie(name, value); Set(c); return c; }

        public HttpCwsApiCookie Remove(string name) { var i = IndexOf(name); return i < 0 ? null : RemoveAt(i); }
        public HttpCwsApiCookie RemoveAt(int index)
        {
            var c = Get(index);
            if (c != null) _list.RemoveAt(index);
            return c;
        }

        public void Clear() { _list.Clear(); }
        public IEnumerator GetEnumerator() { return AllKeys.GetEnumerator(); }
    }
}
