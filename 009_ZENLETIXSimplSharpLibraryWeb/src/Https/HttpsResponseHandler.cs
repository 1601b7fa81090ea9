namespace ZENLETIX.SimplSharp.Library.Web.Https
{
	/// <summary>
	/// HttpsResponseHandler - Function Signature
	/// </summary>
	/// <param name="response"></param>
	public delegate void HttpsResponseHandler(Common.HttpResponse response);

}
