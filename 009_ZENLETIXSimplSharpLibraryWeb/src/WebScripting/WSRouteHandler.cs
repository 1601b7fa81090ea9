using Crestron.SimplSharp.WebScripting;

namespace ZENLETIX.SimplSharp.Library.Web.WebScripting
{
	/// <summary>
	/// WSRouteHandler
	/// </summary>
	public class WSRouteHandler : IHttpCwsHandler
	{
		/// <summary>
		/// OnProcessResonse
		/// </summary>
		public event ProcessResponseHandler OnProcessResonse;

		/// <summary>
		/// ProcessRequest
		/// </summary>
		/// <param name="context"></param>
		public void ProcessRequest(HttpCwsContext context)
		{
			// With no subscriber the request is passed on nowhere and nothing is written to the
			// response; this class sets no response itself.
			if (OnProcessResonse != null)
				OnProcessResonse(this, context);
		}
	}
}
