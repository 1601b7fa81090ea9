// Stand-in for Crestron.WebScripting.HttpCwsApiRoute: a URL template under a CWS server's path, such as
// "rooms/{id}/{action}", with defaults for missing segments and regular-expression constraints.
using System;
using System.Text.RegularExpressions;

namespace Crestron.WebScripting
{
    public class HttpCwsApiRoute
    {
        public HttpCwsApiRoute(string url, HttpCwsApiRouteValueDictionary defaults, HttpCwsApiRouteValueDictionary constraints,
            HttpCwsApiRouteValueDictionary dataTokens) : this(url, defaults, constraints, dataTokens, false) { }

        public HttpCwsApiRoute(string url, HttpCwsApiRouteValueDictionary defaults, HttpCwsApiRouteValueDictionary constraints,
            HttpCwsApiRouteValueDictionary dataTokens, bool routeAuthentication)
        {
            Url = url ?? "";
            Defaults = defaults ?? new HttpCwsApiRouteValueDictionary();
            Constraints = constraints ?? new HttpCwsApiRouteValueDictionary();
            DataTokens = dataTokens ?? new HttpCwsApiRouteValueDictionary();
            RouteAuthentication = routeAuthentication;
        }

        public string Url { get; private set; }
        public string Name { get; set; }
        public HttpCwsApiRouteValueDictionary Defaults { get; private set; }
        public HttpCwsApiRouteValueDictionary Constraints { get; private set; }
        public HttpCwsApiRouteValueDictionary DataTokens { get; private set; }
        public IHttpCwsApiHandler RouteHandler { get; set; }
        internal bool RouteAuthentication { get; private set; }

        /// <summary>The values of a path (below the server's path) that fits the template, else null.</summary>
        internal HttpCwsApiRouteValueDictionary Match(string path)
        {
            var template = Url.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var segments = path.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length > template.Length) return null;
            var values = new HttpCwsApiRouteValueDictionary();
            foreach (var d in Defaults) values[d.Key] = d.Value;
            for (int i = 0; i < template.Length; i++)
            {
                var t = template[i];
                bool isParameter = t.StartsWith("{") && t.EndsWith("}");
                if (i >= segments.Length)
                {
                    if (!isParameter || !Defaults.ContainsKey(t.Substring(1, t.Length - 2))) return null;
                    continue;
                }
                if (isParameter) values[t.Substring(1, t.Length - 2)] = Uri.UnescapeDataString(segments[i]);
                else if (!string.Equals(t, segments[i], StringComparison.OrdinalIgnoreCase)) return null;
            }
            foreach (var c in Constraints)
            {
                object v;
                if (!values.TryGetValue(c.Key, out v) || !Regex.IsMatch(Convert.ToString(v), "^(" + c.Value + ")$", RegexOptions.IgnoreCase)) return null;
            }
            return values;
        }
    }
}
