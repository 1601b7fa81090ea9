using Crestron.SimplSharp.Net.Https;

namespace ZENLETIX.SimplSharp.Library.Web.Https
{
	/// <summary>
	/// HttpsRequest
	/// </summary>
	public class HttpsRequest : HttpsClientRequest
	{
		/// <summary>
		/// Content starts as an empty string so the send methods can read its Length without a null
		/// check; setting it to null makes them fail.
		/// </summary>
		public HttpsRequest()
			: base()
		{ Content = string.Empty; }

		/// <summary>
		/// Content
		/// </summary>
		public string Content { get; set; }

		/// <summary>
		/// UserState
		/// </summary>
		public object UserState { get; set; }
	}
}
