using Crestron.SimplSharp.Net.Http;

namespace ZENLETIX.SimplSharp.Library.Web.Http
{
	/// <summary>
	/// HttpRequest
	/// </summary>
	public class HttpRequest : HttpClientRequest
	{
		/// <summary>
		/// Content starts as an empty string so the send methods can read its Length without a null
		/// check; setting it to null makes them fail.
		/// </summary>
		public HttpRequest()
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
