// Stand-in for Crestron.WebScripting.HttpCwsApiRouteData: the route that a CWS request matched, with its values.
using System;

namespace Crestron.WebScripting
{
    public class HttpCwsApiRouteData
    {
        public HttpCwsApiRouteData(HttpCwsApiRoute route, IHttpCwsApiHandler handler)
        {
            Route = route;
            RouteHandler = handler;
            Values = new HttpCwsApiRouteValueDictionary();
            DataTokens = route == null ? new HttpCwsApiRouteValueDictionary() : route.DataTokens;
        }

        public HttpCwsApiRoute Route { get; private set; }
        public IHttpCwsApiHandler RouteHandler { get; private set; }
        public HttpCwsApiRouteValueDictionary Values { get; internal set; }
        public HttpCwsApiRouteValueDictionary DataTokens { get; private set; }

        public string GetRequiredString(string valueName)
        {
            object v;
            if (Values.TryGetValue(valueName, out v) && !string.IsNullOrEmpty(Convert.ToString(v))) return Convert.ToString(v);
            throw new InvalidOperationException("The route data has no value named " + valueName);
        }
    }
}
