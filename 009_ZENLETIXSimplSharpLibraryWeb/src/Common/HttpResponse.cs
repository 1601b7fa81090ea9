namespace ZENLETIX.SimplSharp.Library.Web.Common
{
	/// <summary>
	/// HttpResponse
	/// </summary>
	public class HttpResponse
	{
		/// <summary>
		/// Success
		/// </summary>
		public bool Success { get; set; }

		/// <summary>
		/// Code
		/// </summary>
		public int Code { get; set; }

		/// <summary>
		/// Data
		/// </summary>
		public string Data { get; set; }

		/// <summary>
		/// ErrorMessage
		/// </summary>
		public string ErrorMessage { get; set; }

		/// <summary>
		/// UserState
		/// </summary>
		public object UserState { get; set; }
	}

	/// <summary>
	/// HttpRequestBriefcase
	/// </summary>
	public class HttpRequestBriefcase
	{
		/// <summary>
		/// Callback
		/// </summary>
		public HttpResponseHandler Callback { get; set; }

		/// <summary>
		/// UserState
		/// </summary>
		public object UserState { get; set; }
	}

	/// <summary>
	/// HttpResponseHandler - Function Signature
	/// </summary>
	/// <param name="response"></param>
	public delegate void HttpResponseHandler(HttpResponse response);
}
