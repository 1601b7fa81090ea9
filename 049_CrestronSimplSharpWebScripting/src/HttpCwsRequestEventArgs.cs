/*
 * Carries the wrapped request context that HttpCwsServer passes to each ReceivedRequestEvent
 * subscriber.
 */
namespace Crestron.SimplSharp.WebScripting
{
	public class HttpCwsRequestEventArgs : System.EventArgs
	{
		public HttpCwsContext Context;
		
		public HttpCwsRequestEventArgs( HttpCwsContext context )
		{
			this.Context = context;
		}
	}
}
