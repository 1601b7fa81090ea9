using System;
using System.Linq;
using Crestron.WebScripting;
using Crestron.SimplSharp;

namespace Crestron.SimplSharp.WebScripting
{
    /// <summary>
    /// Encapsulates all HTTP-specific properties used to service an HTTP request.
    /// </summary>
    public sealed class HttpCwsContext
    {
        /// <summary>
        /// The underlying platform context that every property of this wrapper reads through.
        /// </summary>
        internal HttpCwsApiContext _httpCwsApiContext;

        /// <summary>
        /// Never null once construction succeeds, because the constructor throws otherwise.
        /// </summary>
        internal HttpCwsServer _server;

        /// <summary>
        /// Accepts only contexts whose server carries an HttpCwsServer as its pass-through object.
        /// </summary>
        internal HttpCwsContext(HttpCwsApiContext context)
        {
            _httpCwsApiContext = context;
            // This may be null
            _server = context.Server.PassThroughObj as HttpCwsServer;
            // Failing here means no context ever exists without a usable Server.
            if (_server == null)
            {
                throw new InvalidOperationException("Invalid or no server wrapper.");
            }
        }

        /// <summary>
        /// Current handler
        /// </summary>
        public IHttpCwsHandler CurrentHandler
        {
            get 
            {
                // Only handlers registered through HttpCwsApiHandlerImpl can be unwrapped back to
                // the caller's IHttpCwsHandler. Any other handler type reads as null, just like no
                // handler at all.
                if ((_httpCwsApiContext.CurrentHandler != null) && _httpCwsApiContext.CurrentHandler is HttpCwsApiHandlerImpl)
                {
                    return (_httpCwsApiContext.CurrentHandler as HttpCwsApiHandlerImpl)._httpCwsHandler;
                }
                return null;
            }
        }

        private HttpCwsRequest _request;

        /// <summary>
        /// Http Request from caller
        /// </summary>
        public HttpCwsRequest Request
        {
            get 
            {
                // The wrapper is created on first access and then cached, so repeated reads return
                // the same HttpCwsRequest instance. It stays null, and creation is retried on each
                // read, while the platform request is null.
                if (_request == null && _httpCwsApiContext.Request != null)
                {
                    _request = new HttpCwsRequest(_httpCwsApiContext.Request);
                }
                return _request; 
            }
        }

        private HttpCwsResponse _response;

        /// <summary>
        /// Http Response that needs to be populated by the handler
        /// </summary>
        public HttpCwsResponse Response
        {
            get
            {
                // Same lazy caching as Request, so a handler and any code it calls share one
                // response wrapper.
                if (_response == null && _httpCwsApiContext.Response != null)
                {
                    _response = new HttpCwsResponse(_httpCwsApiContext.Response);
                }
                return _response;
            }
        }

        /// <summary>
        /// The server that handled this request
        /// </summary>
        public  HttpCwsServer Server
        {
            get
            {
                return _server;
            }
        }

        /// <summary>
        /// Timestamp for request that created the context
        /// </summary>
        public DateTime Timestamp
        {
            get
            {
                // Passed straight through from the platform context; this wrapper does no time
                // conversion.
                return _httpCwsApiContext.Timestamp;
            }
        }
    }
}
