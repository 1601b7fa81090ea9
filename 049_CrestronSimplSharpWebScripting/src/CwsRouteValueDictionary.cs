using System.Collections.Generic;
using Crestron.WebScripting;

namespace Crestron.SimplSharp.WebScripting
{
    /// <summary>
    /// Route values by name (defaults, constraints, data tokens, matched values), a view of the CWS server's
    /// dictionary.
    /// </summary>
    public sealed class CwsRouteValueDictionary
    {
        internal HttpCwsApiRouteValueDictionary _cwsApiRouteValueDictionary;

        public CwsRouteValueDictionary() : this(new HttpCwsApiRouteValueDictionary()) { }

        internal CwsRouteValueDictionary(HttpCwsApiRouteValueDictionary dictionary)
        {
            _cwsApiRouteValueDictionary = dictionary;
        }

        public object this[string key]
        {
            get { object v; return _cwsApiRouteValueDictionary.TryGetValue(key, out v) ? v : null; }
            set { _cwsApiRouteValueDictionary[key] = value; }
        }

        public int Count { get { return _cwsApiRouteValueDictionary.Count; } }
        public ICollection<string> Keys { get { return _cwsApiRouteValueDictionary.Keys; } }
        public bool ContainsKey(string key) { return _cwsApiRouteValueDictionary.ContainsKey(key); }
    }
}
