namespace Crestron.SimplSharp.WebScripting
{
	using Crestron.WebScripting;
	
	/// <summary>
	/// A simple HttpRequestHandler impl to pass through calls of requests to a SIMPL# module.
	/// </summary>
	internal class HttpCwsApiHandlerImpl: IHttpCwsApiHandler
	{
		/// <summary>
		/// HttpCwsServer.HttpRequestHandler reads this back to return the caller's handler.
		/// </summary>
		internal IHttpCwsHandler _httpCwsHandler;

		internal HttpCwsApiHandlerImpl( IHttpCwsHandler handler )
		{
			this._httpCwsHandler = handler;
		}
		
		/// <summary>
		/// Wraps each API context before delegating it.
		/// </summary>
		public void ProcessRequest(Crestron.WebScripting.HttpCwsApiContext context)
		{
			this._httpCwsHandler.ProcessRequest( new HttpCwsContext( context ) );
		}
	}
}
