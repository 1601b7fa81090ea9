using System.Linq;
using Crestron.WebScripting;

namespace Crestron.SimplSharp.WebScripting
{
    /// <summary>
    /// Routing information for a given request. Contains the route that handled the request, and the route data collection for this request.
    /// </summary>
    public sealed class HttpCwsRouteData
    {
        /// <summary>
        /// The platform route data for one request; the wrappers below are created lazily from it
        /// and cached.
        /// </summary>
        internal HttpCwsApiRouteData _httpCwsApiRouteData;

        private CwsRouteValueDictionary _dataTokens;
        private HttpCwsRoute _route;
        private CwsRouteValueDictionary _values;

        internal HttpCwsRouteData(HttpCwsApiRouteData httpCwsApiRouteData)
        {
            _httpCwsApiRouteData = httpCwsApiRouteData;
        }

        /// <summary>
        /// Leaves the platform data null, so every member fails on dereference until it is set.
        /// </summary>
        internal HttpCwsRouteData()
        {
            // for internal serialization
        }

        /// <summary>
        /// Caches the given route wrapper, so Route returns this same instance instead of building
        /// a new one.
        /// </summary>
        internal HttpCwsRouteData(HttpCwsRoute route, IHttpCwsHandler handler)
        {
            _route = route;
            // The handler is wrapped in HttpCwsApiHandlerImpl, which is what lets RouteHandler
            // unwrap it later.
            _httpCwsApiRouteData = new HttpCwsApiRouteData(route._httpCwsApiRoute, new HttpCwsApiHandlerImpl(handler));
        }

        /// <summary>
        /// Collection of tokens
        /// </summary>
        public CwsRouteValueDictionary DataTokens
        {
            get
            {
                if (_dataTokens == null && _httpCwsApiRouteData.DataTokens != null)
                {
                    _dataTokens = new CwsRouteValueDictionary(_httpCwsApiRouteData.DataTokens);
                }
                return _dataTokens;
            }
        }

        /// <summary>
        /// The handler that is needs to be called when a given HttpRequest needs to be processed.
        /// </summary>
        public IHttpCwsHandler RouteHandler
        {
            get
            {
                // Any handler not wrapped by this library reads as null.
                if (_httpCwsApiRouteData.RouteHandler != null && _httpCwsApiRouteData.RouteHandler is HttpCwsApiHandlerImpl)
                {
                    return (_httpCwsApiRouteData.RouteHandler as HttpCwsApiHandlerImpl)._httpCwsHandler;
                }
                return null;
            }
        }

        /// <summary>
        /// The route which handled the current request.
        /// </summary>
        public HttpCwsRoute Route
        {
            get
            {
                if (_route == null && _httpCwsApiRouteData.Route != null)
                {
                    _route = new HttpCwsRoute(_httpCwsApiRouteData.Route);
                }
                return _route;
            }
        }

        /// <summary>
        /// Collection of route values, including default values.
        /// </summary>
        public CwsRouteValueDictionary Values
        {
            get
            {
                // Per the summary, the cached dictionary includes default values as well as the
                // ones matched from the URL.
                if (_values == null && _httpCwsApiRouteData.Values != null)
                {
                    _values = new CwsRouteValueDictionary(_httpCwsApiRouteData.Values);
                }
                return _values;
            }
        }

        /// <summary>
        /// Gets the value for the specified valueName and returns it as a string
        /// </summary>
        /// <param name="valueName">key for Value to be returned from the collection</param>
        /// <returns>Returns the value for valueName as a string</returns>
        public string GetRequiredString(string valueName)
        {
            // Lookup and the handling of a missing or empty value are left to the platform; no
            // check is made here.
            return _httpCwsApiRouteData.GetRequiredString(valueName);
        }
    }
}
