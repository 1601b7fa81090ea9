using System;
using Crestron.WebScripting;

namespace Crestron.SimplSharp.WebScripting
{
    /// <summary>
    /// Encapsulates the route definition and processing logic for the route.
    /// </summary>
    public sealed class HttpCwsRoute
    {
        /// <summary>
        /// Every route wrapper holds exactly one platform route. Route collections and route data
        /// are matched on this object, not on the wrapper.
        /// </summary>
        internal HttpCwsApiRoute _httpCwsApiRoute;

        /// <summary>
        /// Kept so that wrappers built from dictionaries return the same instances, while wrappers
        /// built from a platform route fill these lazily.
        /// </summary>
        private CwsRouteValueDictionary _defaults;
        private CwsRouteValueDictionary _constraints;
        private CwsRouteValueDictionary _dataTokens;

        /// <summary>
        /// Route authentication constructors compare the platform firmware version against this
        /// value and refuse to build a route below it.
        /// </summary>
        internal readonly Version RequiredMinimumFirmwareVersion = new Version("2.4508.00010"); // Minimum firmware version for route authentication

        /// <summary>
        /// Used to rewrap an existing platform route, for example while enumerating; no platform or
        /// firmware checks apply.
        /// </summary>
        internal HttpCwsRoute(HttpCwsApiRoute httpCwsApiRoute)
        {
            _httpCwsApiRoute = httpCwsApiRoute;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="url">defines the route</param>
        public HttpCwsRoute(string url) : this(url, null, null, null) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="url">defines the route</param>
        /// <param name="routeAuthentication">true if route is to be authenticated and uses route authentication schemes</param>
        public HttpCwsRoute(string url, bool routeAuthentication) : this(url, null, null, null, routeAuthentication) { }

        internal HttpCwsRoute(string url, CwsRouteValueDictionary defaults) : this(url, defaults, null, null) { }

        internal HttpCwsRoute(string url, CwsRouteValueDictionary defaults, CwsRouteValueDictionary constraints) : this(url, defaults, constraints, null) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="url">defines the route</param>
        /// <param name="defaults">defines the default values</param>
        /// <param name="constraints">defines the constraints</param>
        /// <param name="dataTokens">defines the data tokens</param>
        internal HttpCwsRoute(string url, CwsRouteValueDictionary defaults, CwsRouteValueDictionary constraints, CwsRouteValueDictionary dataTokens)
        {
            _defaults = defaults;
            _constraints = constraints;
            _dataTokens = dataTokens;

            // Null dictionaries are passed as null to the platform route, not as empty ones.
            _httpCwsApiRoute = new HttpCwsApiRoute(url, (defaults != null ? defaults._cwsApiRouteValueDictionary : null), (constraints != null ? constraints._cwsApiRouteValueDictionary : null), (dataTokens != null ? dataTokens._cwsApiRouteValueDictionary : null));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="url">defines the route</param>
        /// <param name="defaults">defines the default values</param>
        /// <param name="constraints">defines the constraints</param>
        /// <param name="dataTokens">defines the data tokens</param>
        /// <param name="routeAuthentication">true if route is to be authenticated and uses route authentication schemes</param>
        internal HttpCwsRoute(string url, CwsRouteValueDictionary defaults, CwsRouteValueDictionary constraints, CwsRouteValueDictionary dataTokens, bool routeAuthentication)
        {
            // The platform check runs before the firmware check, so other platforms get the
            // platform message whatever their firmware.
            if (!InitialParametersClass.IsPlatformLinuxCS())
            {
                throw new NotSupportedException("Route Authentication is only supported in 4-series platform");
            }
            else
            {
                // An empty firmware string is rejected before any version comparison is made.
                if (string.IsNullOrEmpty(InitialParametersClass.FirmwareVersion) || (InitialParametersClass.m_FirmwareVersionAsVersion < RequiredMinimumFirmwareVersion))
                {
                    throw new NotSupportedException(" Minimum firmware version required for Route Authentication support is 2.4508.00010.");
                }
                else
                {
                    // Reached only when both checks pass; no platform route exists if either check
                    // throws.
                    HttpCwsRouteWithAuthentication(url, defaults, constraints, dataTokens, routeAuthentication);
                }
            }
        }

        /// <summary>
        /// Creates the underlying route, with route authentication if requested
        /// </summary>
        /// <param name="url">defines the route</param>
        /// <param name="defaults">defines the default values</param>
        /// <param name="constraints">defines the constraints</param>
        /// <param name="dataTokens">defines the data tokens</param>
        /// <param name="routeAuthentication">true if route is to be authenticated and uses route authentication schemes</param>
        internal void HttpCwsRouteWithAuthentication(string url, CwsRouteValueDictionary defaults, CwsRouteValueDictionary constraints, CwsRouteValueDictionary dataTokens, bool routeAuthentication)
        {
            _defaults = defaults;
            _constraints = constraints;
            _dataTokens = dataTokens;
            // Only the true case uses the platform overload that takes the authentication flag;
            // false builds the same route as the unauthenticated constructor.
            if (routeAuthentication)
                _httpCwsApiRoute = new HttpCwsApiRoute(url, (defaults != null ? defaults._cwsApiRouteValueDictionary : null), (constraints != null ? constraints._cwsApiRouteValueDictionary : null), (dataTokens != null ? dataTokens._cwsApiRouteValueDictionary : null), true);
            else
                _httpCwsApiRoute = new HttpCwsApiRoute(url, (defaults != null ? defaults._cwsApiRouteValueDictionary : null), (constraints != null ? constraints._cwsApiRouteValueDictionary : null), (dataTokens != null ? dataTokens._cwsApiRouteValueDictionary : null));
        }

        internal CwsRouteValueDictionary Defaults
        {
            get
            {
                // Unlike Constraints and DataTokens, this wraps the platform defaults even when
                // they are null, so a wrapper is always returned.
                if (_defaults == null)
                {
                    _defaults = new CwsRouteValueDictionary(_httpCwsApiRoute.Defaults);
                }
                return _defaults;
            }
        }

        internal CwsRouteValueDictionary Constraints
        {
            get
            {
                // Stays null when the route has no constraints, and the check is retried on each
                // read.
                if (_constraints == null && _httpCwsApiRoute.Constraints != null)
                {
                    _constraints = new CwsRouteValueDictionary(_httpCwsApiRoute.Constraints);
                }
                return _constraints;
            }
        }

        /// <summary>
        /// Gets a collection of custom values.
        /// </summary>
        public CwsRouteValueDictionary DataTokens
        {
            get
            {
                if (_dataTokens == null && _httpCwsApiRoute.DataTokens != null)
                {
                    _dataTokens = new CwsRouteValueDictionary(_httpCwsApiRoute.DataTokens);
                }
                return _dataTokens;
            }
        }

        /// <summary>
        /// Gets the URL pattern for the route
        /// </summary>
        public string Url
        {
            get
            {
                return _httpCwsApiRoute.Url;
            }
        }

        /// <summary>
        /// Gets or sets a name that is used to uniquely identify a route.
        /// </summary>
        public string Name
        {
            get
            {
                return _httpCwsApiRoute.Name;
            }
            set
            {
                _httpCwsApiRoute.Name = value;
            }
        }

        /// <summary>
        /// The handler that is invoked when a request is received
        /// </summary>
        public IHttpCwsHandler RouteHandler
        {
            get
            {
                // Only handlers set through this wrapper, wrapped in HttpCwsApiHandlerImpl, are
                // unwrapped; any other handler reads as null.
                if (_httpCwsApiRoute.RouteHandler != null && _httpCwsApiRoute.RouteHandler is HttpCwsApiHandlerImpl)
                {
                    return (_httpCwsApiRoute.RouteHandler as HttpCwsApiHandlerImpl)._httpCwsHandler;
                }
                return null;
            }
            set
            {
                // Each set creates a new adapter, so even a null value is stored as a non-null
                // adapter around null.
                _httpCwsApiRoute.RouteHandler = new HttpCwsApiHandlerImpl(value);
            }
        }
    }
}
