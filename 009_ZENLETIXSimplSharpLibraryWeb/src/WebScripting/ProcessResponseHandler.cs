using Crestron.SimplSharp.WebScripting;

namespace ZENLETIX.SimplSharp.Library.Web.WebScripting
{
	/// <summary>
	/// ProcessResponseHandler - Method Signature
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="context"></param>
	public delegate void ProcessResponseHandler(object sender, HttpCwsContext context);
}
