using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using Independentsoft.Exchange;

namespace Independentsoft.Exchange.UnifiedMessaging
{
	/// <summary>
	/// Represents an Exchange 2007 Unified Messaging Service Web service. Use this class to perform unified messaging operations on Exchange 2007 Client Access server.
	/// </summary>
	public class UnifiedMessagingService
	{
		private bool sendChunked;

        private bool unsafeAuthenticatedConnectionSharing;

        private int timeout = 100000;

        private bool keepAlive = true;

        private bool preAuthenticate = true;

        private bool allowAutoRedirect = true;

        private bool allowWriteStreamBuffering = true;

        private string url;

        private Encoding requestEncoding = Encoding.UTF8;

        private string mailboxCulture;

        private RequestServerVersion requestServerVersion = RequestServerVersion.Exchange2007SP1;

        private WebProxy proxy;

        private ICredentials credentials;

        private Identity exchangeImpersonation;

        private X509Certificate clientCertificate;

        // Service sends through this transport with the licence's user agent.
        internal string userAgent = "Exchange Web Services .NET 3.0, www.independentsoft.example";

		/// <summary>
		/// Default constructor.
		/// </summary>
		public UnifiedMessagingService()
		{
		}

		/// <summary>
		/// Constructor taking the url of Exchange 2007 Client Access server service.
		/// </summary>
		/// <param name="url">The url of Exchange 2007 Client Access server service</param>
		public UnifiedMessagingService(string url) : this()
		{
			this.url = url;
		}

		/// <summary>
		/// Constructor taking the url of Exchange 2007 Client Access server service.
		/// </summary>
		/// <param name="url">The url of Exchange 2007 Client Access server service</param>
		/// <param name="credentials">The web service credentials</param>
		internal UnifiedMessagingService(string url, ICredentials credentials)
			: this()
		{
			this.url = url;
			this.credentials = credentials;
		}

		/// <summary>
		/// Constructor taking the url of Exchange 2007 Client Access server service, user name and password. Use this constructor if you want to use the service based on user rights.
		/// </summary>
		/// <param name="url">The url of Exchange 2007 Client Access server service</param>
		/// <param name="username">The username</param>
		/// <param name="password">The password</param>
		public UnifiedMessagingService(string url, string username, string password)
			: this()
		{
			this.url = url;
			this.credentials = new NetworkCredential(username, password);
		}

		/// <summary>
		/// Constructor taking the url of Exchange 2007 Client Access server service, user name and password. Use this constructor if you want to use the service based on user rights.
		/// </summary>
		/// <param name="url">The url of Exchange 2007 Client Access server service</param>
		/// <param name="username">The username</param>
		/// <param name="password">The password</param>
		/// <param name="domain">The domain name</param>
		public UnifiedMessagingService(string url, string username, string password, string domain)
			: this()
		{
			this.url = url;
			this.credentials = new NetworkCredential(username, password, domain);
		}

		/// <summary>
		/// Posts one SOAP envelope wrapping requestBody and returns the whole response copied into
		/// a MemoryStream positioned at 0, so the HTTP response can be closed before the caller
		/// parses. Network and HTTP failures surface as WebException, which each public operation
		/// turns into a richer exception.
		/// </summary>
		internal Stream SendRequest(string requestBody)
		{	
			HttpWebRequest request = null;
			Stream stream = null;
			MemoryStream memoyStream = new MemoryStream();

			try
			{
				request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "POST";
				request.AllowAutoRedirect = allowAutoRedirect;
				request.SendChunked = sendChunked;
				request.AllowWriteStreamBuffering = allowWriteStreamBuffering;
				request.PreAuthenticate = preAuthenticate;
				request.KeepAlive = keepAlive;
				request.Timeout = timeout;

				request.Credentials = credentials;

				request.ContentType = "text/xml; charset=utf-8";
				request.UserAgent = userAgent;

				// On Mono or desktop .NET the credentials are re-registered under NTLM for this
				// url. A credentials value that is not a NetworkCredential is added as null here,
				// replacing whatever was assigned just above.
				if (Crestron.SimplSharp.InitialParametersClass.IsRunningOnMonoOrDotNet())
				{
					CredentialCache cc = new CredentialCache();
					// new Uri(url) throws if url is null or not absolute, so Url must be set
					// before any operation is called.
					cc.Add(new Uri(url), "NTLM", credentials as NetworkCredential);

					request.Credentials = cc;
				}

				if (proxy != null)
				{
					request.Proxy = proxy;
				}

				if (clientCertificate != null)
				{
					request.ClientCertificates.Add(clientCertificate);
				}

				#region AddHeaderElement

				string soapHeader = "<soap:Header>";

				// The version header is always sent; it defaults to Exchange2007SP1 unless
				// RequestServerVersion is changed.
				soapHeader += "<t:RequestServerVersion Version=\"" + EnumUtil.ParseRequestServerVersion(requestServerVersion) + "\"/>";

				if (mailboxCulture != null)
				{
					// The culture text is escaped because it is spliced straight into the header
					// markup.
					soapHeader += "<t:MailboxCulture>" + Util.EncodeEscapeCharacters(mailboxCulture) + "</t:MailboxCulture>";
				}

				if (exchangeImpersonation != null)
				{
					// The impersonation XML is appended as returned by ToXml, without further
					// escaping.
					soapHeader += exchangeImpersonation.ToXml();
				}

				soapHeader += "</soap:Header>";

				#endregion

				// The declaration names utf-8 and so does the Content-Type header, while the bytes
				// come from requestEncoding. Changing RequestEncoding to a non-UTF-8 encoding
				// therefore makes the payload disagree with both declarations.
				string s1 = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"" 
					+ "  xmlns:t=\"http://schemas.microsoft.com/exchange/services/2006/types\">";

				s1 += soapHeader;

				s1 += "<soap:Body>";

				// requestBody is inserted verbatim; callers must already have escaped any user
				// values inside it.
				s1 += requestBody;

				s1 += "</soap:Body>";

				s1 += "</soap:Envelope>";

				byte[] requestData = requestEncoding.GetBytes(s1);
				// ContentLength is the encoded byte count, not the character count. For example,
				// "é" is one char but two UTF-8 bytes.
				request.ContentLength = requestData.Length;


				using (Stream stream1 = request.GetRequestStream())
				{
					stream1.Write(requestData, 0, requestData.Length);
				}

				// Disposing the response closes its stream, which is why the body is copied out in
				// 2048-byte reads before leaving this block.
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
					stream = response.GetResponseStream();
				
					byte[] temp = new byte[2048];
					Int32 read;

					while ((read = stream.Read(temp, 0, temp.Length)) > 0)
					{
						memoyStream.Write(temp, 0, read);
					}

					// Rewound so parsers start reading from the first byte.
					memoyStream.Position = 0;
				}
			}
			catch (Exception)
			{
				throw;
			}

			return memoyStream;
		}

		/// <summary>
		/// Returns unified messaging properties.
		/// </summary>
		/// <returns>Unified messaging properties</returns>
		public UnifiedMessagingProperties GetUnifiedMessagingProperties()
		{
			return GetUnifiedMessagingPropertiesImplementation();
		}

		private UnifiedMessagingProperties GetUnifiedMessagingPropertiesImplementation()
		{
			string soapBody = "<GetUMProperties xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\"/>";

			UnifiedMessagingProperties unifiedMessagingProperties = null;

			try
			{
				// The stream is a detached in-memory copy, so disposing it after parsing releases
				// nothing on the network side.
				Stream stream = SendRequest(soapBody);

				using (stream)
				{
					unifiedMessagingProperties = ParseUnifiedMessagingProperties(stream);
				}
			}
			catch (WebException ex)
			{
				// ParseWebException reads the error body, so soapBody is passed along to attach
				// the failed request to the resulting exception.
				Exception exception = ParseWebException(ex, soapBody);

				throw exception;
			}
			catch (Exception)
			{
				throw;
			}

			return unifiedMessagingProperties;
		}

		/// <summary>
		/// Returns a voice message URL that can be used to play the content of the user's mailbox item on a phone. If a failure occurs, the web service throws Independentsoft.Exchange.ServiceRequestException.
		/// </summary>
		/// <param name="entryId">The unique identifier of message to play.</param>
		/// <param name="dialString">Specifies the dial string to use if determining the client context fails or is not found.</param>
		/// <returns>Voice message URL that can be used to play the content of the user's mailbox item on a phone</returns>
		public string PlayOnPhone(string entryId, string dialString)
		{
			return PlayOnPhoneImplementation(entryId, dialString);
		}

		private string PlayOnPhoneImplementation(string entryId, string dialString)
		{
			if (entryId == null)
			{
				throw new ArgumentNullException("entryId");
			}

			if (dialString == null)
			{
				throw new ArgumentNullException("dialString");
			}

			// Both values are escaped because they are concatenated into the XML body; a null
			// would be rejected earlier, so only non-null strings reach here.
			string soapBody = "<PlayOnPhone xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\"><entryId>" + Util.EncodeEscapeCharacters(entryId) + "</entryId><DialString>" + Util.EncodeEscapeCharacters(dialString) + "</DialString></PlayOnPhone>";

			string url = null;

			try
			{
				Stream stream = SendRequest(soapBody);

				using (stream)
				{
					url = ParsePlayOnPhone(stream);
				}
			}
			catch (WebException ex)
			{
				Exception exception = ParseWebException(ex, soapBody);

				throw exception;
			}
			catch (Exception)
			{
				throw;
			}

			return url;
		}

		/// <summary>
		/// Returns a voice message URL that can be used to play a recording of the user's greeting on a phone. If a failure occurs, the web service throws Independentsoft.Exchange.ServiceRequestException.
		/// </summary>
		/// <param name="greetingType">Specifies the greeting type to play.</param>
		/// <param name="dialString">Specifies the dial string to use if determining the client context fails or is not found.</param>
		/// <returns>Voice message URL that can be used to play a recording of the user's greeting on a phone</returns>
		public string PlayOnPhoneGreeting(GreetingType greetingType, string dialString)
		{
			return PlayOnPhoneGreetingImplementation(greetingType, dialString);
		}

		private string PlayOnPhoneGreetingImplementation(GreetingType greetingType, string dialString)
		{
			if (dialString == null)
			{
				throw new ArgumentNullException("dialString");
			}

			// The greeting type goes through EnumUtil rather than escaping, since it comes from a
			// fixed enum and not free text.
			string soapBody = "<PlayOnPhoneGreeting xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\"><GreetingType>" + EnumUtil.ParseGreetingType(greetingType) + "</GreetingType><DialString>" + Util.EncodeEscapeCharacters(dialString) + "</DialString></PlayOnPhoneGreeting>";

			string url = null;

			try
			{
				Stream stream = SendRequest(soapBody);

				using (stream)
				{
					url = ParsePlayOnPhoneGreeting(stream);
				}
			}
			catch (WebException ex)
			{
				Exception exception = ParseWebException(ex, soapBody);

				throw exception;
			}
			catch (Exception)
			{
				throw;
			}

			return url;
		}

		/// <summary>
		/// Sets the telephone number the Auto-Attendant uses to connect to ExPlayOn.
		/// </summary>
		/// <param name="dialString">Specifies the telephone number that the Auto-Attendant should use to connect to ExPlayOn.</param>
		public void SetPlayOnPhoneDialString(string dialString)
		{
			SetPlayOnPhoneDialStringImplementation(dialString);
		}

		private void SetPlayOnPhoneDialStringImplementation(string dialString)
		{
			if (dialString == null)
			{
				throw new ArgumentNullException("dialString");
			}

			string soapBody = "<SetPlayOnPhoneDialString xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\"><dialString>" + Util.EncodeEscapeCharacters(dialString) + "</dialString></SetPlayOnPhoneDialString>";

			try
			{
				Stream stream = SendRequest(soapBody);

				// No result is expected; the body is only disposed. A server fault still arrives
				// as WebException and is rethrown.
				using (stream)
				{
				}
			}
			catch (WebException ex)
			{
				Exception exception = ParseWebException(ex, soapBody);

				throw exception;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Sets the folder that is used by Auto-Attendant to route emails.
		/// </summary>
		/// <param name="folderId">Specifies the folder that is used by Auto-Attendant to route emails. The value for this attribute is returned from a previous call to GetFolder Method. This value can also be obtained by reading the PidTagEntryId property from the folder.</param>
		public void SetTelephoneAccessFolderEmail(string folderId)
		{
			SetTelephoneAccessFolderEmailImplementation(folderId);
		}

		private void SetTelephoneAccessFolderEmailImplementation(string folderId)
		{
			if (folderId == null)
			{
				throw new ArgumentNullException("folderId");
			}

			string soapBody = "<SetTelephoneAccessFolderEmail xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\"><base64FolderID>" + Util.EncodeEscapeCharacters(folderId) + "</base64FolderID></SetTelephoneAccessFolderEmail>";

			try
			{
				Stream stream = SendRequest(soapBody);

				using (stream)
				{
				}
			}
			catch (WebException ex)
			{
				Exception exception = ParseWebException(ex, soapBody);

				throw exception;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Hangs up a call. If a failure occurs, the web service throws Independentsoft.Exchange.ServiceRequestException.
		/// </summary>
		/// <param name="callId">The call identifier</param>
		public void Disconnect(string callId)
		{
			DisconnectImplementation(callId);
		}

		private void DisconnectImplementation(string callId)
		{
			if (callId == null)
			{
				throw new ArgumentNullException("callId");
			}

			string soapBody = "<Disconnect xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\"><CallId>" + Util.EncodeEscapeCharacters(callId) + "</CallId></Disconnect>";

			try
			{
				Stream stream = SendRequest(soapBody);

				using (stream)
				{
				}
			}
			catch (WebException ex)
			{
				Exception exception = ParseWebException(ex, soapBody);

				throw exception;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Returns the status and availability information for users that are logged on Microsoft Exchange Unified Messaging server and serviced by MS Exchange Unified Messaging.
		/// </summary>
		/// <param name="callId">CallId that is provided by the calling module.</param>
		/// <returns>The status and availability information for users that are logged on Microsoft Exchange Unified Messaging server and serviced by MS Exchange Unified Messaging</returns>
		public CallInfo GetCallInfo(string callId)
		{
			return GetCallInfoImplementation(callId);
		}

		private CallInfo GetCallInfoImplementation(string callId)
		{
			if (callId == null)
			{
				throw new ArgumentNullException("callId");
			}

			string soapBody = "<GetCallInfo xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\"><CallId>" + Util.EncodeEscapeCharacters(callId) + "</CallId></GetCallInfo>";

			CallInfo callInfo = null;

			try
			{
				Stream stream = SendRequest(soapBody);

				using (stream)
				{
					callInfo = ParseCallInfo(stream);
				}
			}
			catch (WebException ex)
			{
				Exception exception = ParseWebException(ex, soapBody);

				throw exception;
			}
			catch (Exception)
			{
				throw;
			}

			return callInfo;
		}

		/// <summary>
		/// Sets out of office status.
		/// </summary>
		/// <param name="enable">State of out of office status</param>
		public void SetOutOfOffice(bool enable)
		{
			SetOutOfOfficeImplementation(enable);
		}

		private void SetOutOfOfficeImplementation(bool enable)
		{
			// The server expects lowercase "true"/"false", so bool.ToString (which gives
			// "True"/"False") is not used.
			string status = "false";

			if (enable)
			{
				status = "true";
			}

			string soapBody = "<SetOofStatus xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\"><status>" + status + "</status></SetOofStatus>";

			try
			{
				Stream stream = SendRequest(soapBody);

				using (stream)
				{
				}
			}
			catch (WebException ex)
			{
				Exception exception = ParseWebException(ex, soapBody);

				throw exception;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Enables or Disables the sending of a MissedCallNotification to a users workmail inbox when a user is designated as busy.
		/// A MissedCallNotification is sent whenever a Call Answering call is attempted while the user is busy.
		/// </summary>
		/// <param name="enable">State of MissedCallNotification</param>
		public void SetMissedCallNotification(bool enable)
		{
			SetMissedCallNotificationImplementation(enable);
		}

		private void SetMissedCallNotificationImplementation(bool enable)
		{
			// Lowercase literal for the same reason as in SetOutOfOffice.
			string status = "false";

			if (enable)
			{
				status = "true";
			}

			string soapBody = "<SetMissedCallNotificationEnabled xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\"><status>" + status + "</status></SetMissedCallNotificationEnabled>";

			try
			{
				Stream stream = SendRequest(soapBody);

				using (stream)
				{
				}
			}
			catch (WebException ex)
			{
				Exception exception = ParseWebException(ex, soapBody);

				throw exception;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Determines whether unified messaging is enabled for the user.
		/// </summary>
		/// <returns>True if unified messaging is enabled for the user, otherwise false</returns>
		public bool IsUnifiedMessagingEnabled()
		{
			return IsUnifiedMessagingEnabledImplementation();
		}

		private bool IsUnifiedMessagingEnabledImplementation()
		{
			string soapBody = "<IsUMEnabled xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\"/>";

			bool response = false;

			try
			{
				Stream stream = SendRequest(soapBody);

				using (stream)
				{
					response = ParseIsUnifiedMessagingEnabled(stream);
				}
			}
			catch (WebException ex)
			{
				Exception exception = ParseWebException(ex, soapBody);

				throw exception;
			}
			catch (Exception)
			{
				throw;
			}

			return response;
		}

		/// <summary>
		/// Resets Outlook voice access password.
		/// </summary>
		public void ResetPin()
		{
			ResetPinImplementation();
		}

		private void ResetPinImplementation()
		{
			string soapBody = "<ResetPIN xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\"/>";

			try
			{
				Stream stream = SendRequest(soapBody);

				using (stream)
				{
				}
			}
			catch (WebException ex)
			{
				Exception exception = ParseWebException(ex, soapBody);

				throw exception;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Depth 3 is Envelope &gt; Body &gt; IsUMEnabledResponse wrapper level as the server nests
		/// it. If the element is missing or empty the result stays false. A non-boolean text makes
		/// bool.Parse throw FormatException.
		/// </summary>
		private static bool ParseIsUnifiedMessagingEnabled(Stream stream)
		{
			bool output = false;

			XmlTextReader reader = new XmlTextReader(stream);
			// No resolver, so DTDs or external entities in the response are never fetched.
			reader.XmlResolver = null;

			while (reader.Read())
			{
				if (reader.Depth == 3 && reader.IsStartElement() && reader.LocalName == "IsUMEnabledResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string value = reader.ReadString();

					if (value != null && value.Length > 0)
					{
						output = bool.Parse(value);
					}
				}
			}

			return output;
		}

		private static CallInfo ParseCallInfo(Stream stream)
		{
			CallInfo output = null;

			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;

			while (reader.Read())
			{
				// Scans the whole document; if the element appears more than once, the last match
				// wins. If it is absent, null is returned.
				if (reader.Depth == 3 && reader.IsStartElement() && reader.LocalName == "GetCallInfoResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					output = new CallInfo(reader);
				}
			}

			return output;
		}

		private static string ParsePlayOnPhone(Stream stream)
		{
			string output = null;

			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;

			while (reader.Read())
			{
				if (reader.Depth == 3 && reader.IsStartElement() && reader.LocalName == "PlayOnPhoneResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// ReadString returns the element's text only. The result is null when no
					// matching element exists, and empty when the element is empty.
					output = reader.ReadString();
				}
			}

			return output;
		}

		private static string ParsePlayOnPhoneGreeting(Stream stream)
		{           
			string output = null;

			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;

			while (reader.Read())
			{
				if (reader.Depth == 3 && reader.IsStartElement() && reader.LocalName == "PlayOnPhoneGreetingResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					output = reader.ReadString();
				}
			}

			return output;
		}

		private static UnifiedMessagingProperties ParseUnifiedMessagingProperties(Stream stream)
		{
			UnifiedMessagingProperties output = null;

			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;

			while (reader.Read())
			{
				// Unlike the other parsers this one checks no depth, so a matching element
				// anywhere in the document is accepted.
				if (reader.IsStartElement() && reader.LocalName == "GetUMPropertiesResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					output = new UnifiedMessagingProperties(reader);
				}
			}

			return output;
		}

		internal static Exception ParseWebException(WebException webException, string requestBody)
		{
			// The SOAP fault body is parsed only for a 500 with an XML content type. Any other
			// failure, including no response at all, becomes an HttpException carrying just a
			// message.
			HttpWebResponse response = webException.Response as HttpWebResponse;

			if (response != null && response.StatusCode == HttpStatusCode.InternalServerError && response.ContentType != null && response.ContentType.IndexOf("text/xml") > -1)
			{
				using (Stream stream = response.GetResponseStream())
				{
					XmlTextReader reader = new XmlTextReader(stream);
					reader.XmlResolver = null;
					// The reader is consumed inside the using block, so the exception must finish
					// parsing in its constructor before the stream closes.
					return new ServiceRequestException(reader, requestBody, webException);
				}
			}
			else
			{
				string message = "Could not get the response for the request";
				// The cast is direct here; a non-HTTP response type would throw
				// InvalidCastException instead of falling back to the default message.
				HttpWebResponse httpResponse = (HttpWebResponse)webException.Response;

				if (httpResponse != null)
				{
					message = httpResponse.StatusDescription;
				}

				return new Crestron.SimplSharp.Net.Http.HttpException(message, (Crestron.SimplSharp.Net.Http.HttpClientResponse)null);
			}
		}

		/// <summary>
		/// Gets or sets a System.Boolean value that indicates whether to make a follow-up request when the Uri resource returns a redirect status code
		/// (HttpStatusCode member values MovedPermanently, Redirect, RedirectKeepVerb, or RedirectMethod). true if the request should automatically
		/// follow redirection responses from the Internet resource; otherwise, false. The default value is true.
		/// </summary>
		public bool AllowAutoRedirect
		{
            get
            {
                return allowAutoRedirect;
            }
            set
            {
                allowAutoRedirect = value;
            }
		}

		/// <summary>
		/// Gets or sets a System.Boolean value that specifies whether to buffer the data sent to the Internet resource. true to enable buffering
		/// of the data sent to the Internet resource; false to disable buffering. The default is true.When System.Net.PipelinedAllowBuffering is true
		/// and System.Net.WebRequest.ContentLength is not set or is -1, data written using System.Net.HttpWebRequest.GetRequestStream is buffered.
		/// This limits the span of time the request is sending data to the Internet resource. However, this buffer can consume an arbitrarily large
		/// amount of space if the size of the data exceeds the buffer capacity. Callers of System.Net.HttpWebRequest.BeginGetRequestStream(System.AsyncCallback,System.Object)
		/// and System.Net.HttpWebRequest.GetRequestStream() with very large POST data sets should ensure that this value is false in order to avoid
		/// running out of memory. Alternatively, code with very large data sets can send the data in chunks and can set System chunked to true.
		/// Each block of data must be explicitly sent using the System.IO.Stream.Write(System.Byte[],System.Int32,System.Int32) method of the request
		/// stream returned by BeginGetRequestStream and GetRequestStream.
		/// </summary>
		public bool AllowWriteStreamBuffering 
		{
            get
            {
                return allowWriteStreamBuffering;
            }
            set
            {
                allowWriteStreamBuffering = value;
            }
		}

		/// <summary>
		/// Gets or sets a Boolean value that determines whether to send data in segments to the Internet resource. true to send data to the Internet resource in
		/// segments; otherwise, false. The default value is false.
		/// </summary>
		public bool SendChunked 
		{
            get
            {
                return sendChunked;
            }
            set
            {
                sendChunked = value;
            }
		}

		/// <summary>
		/// Gets or sets a Boolean value that determines whether the Request should automatically send Authorization
		/// headers with the first request, eliminating the need for a client to handle an authentication Challenge.
		/// </summary>
		public bool PreAuthenticate
		{
            get
            {
                return preAuthenticate;
            }
            set
            {
                preAuthenticate = value;
            }
		}

		/// <summary>
		/// Gets or sets a Boolean value that specifies whether the System.Net.WebRequest should issue a connection to an Internet resource
		/// that can receive multiple requests. true if the System.Net.WebRequest should issue a connection that can receive multiple requests;
		/// otherwise, false. The default value is true.
		/// </summary>
		public bool KeepAlive
		{
            get
            {
                return keepAlive;
            }
            set
            {
                keepAlive = value;
            }
		}

		/// <summary>
		/// Gets or sets the time-out value in milliseconds for the GetResponse Method and the GetRequestStream method.
		/// </summary>
		public int Timeout
		{
            get
            {
                return timeout;
            }
            set
            {
                timeout = value;
            }
		}

		/// <summary>
		/// Gets or sets the security certificate that is associated with this request.
		/// </summary>
		public X509Certificate ClientCertificate
		{
            get
            {
                return clientCertificate;
            }
            set
            {
                clientCertificate = value;
            }
		}

		/// <summary>
		/// Gets or sets the UnsafeAuthenticatedConnectionSharing property.
		/// </summary>
		public bool UnsafeAuthenticatedConnectionSharing
		{
            get
            {
                return unsafeAuthenticatedConnectionSharing;
            }
            set
            {
                unsafeAuthenticatedConnectionSharing = value;
            }
		}

		/// <summary>
		/// Gets or sets the web service credential needed to access the Internet resource.
		/// </summary>
		public ICredentials Credentials
		{
            get
            {
                return credentials;
            }
            set
            {
                credentials = value;
            }
		}

		/// <summary>
		/// Gets or sets the proxy needed to access the Internet resource.
		/// </summary>
		public WebProxy Proxy
		{
            get
            {
                return proxy;
            }
            set
            {
                proxy = value;
            }
		}

		/// <summary>
		/// Gets or sets the url of Exchange 2007 Client Access server service.
		/// </summary>
		public string Url
		{
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
		}

		/// <summary>
		/// Gets or sets the request encoding. The default value is UTF8.
		/// </summary>
		public Encoding RequestEncoding
		{
            get
            {
                return requestEncoding;
            }
            set
            {
                requestEncoding = value;
            }
		}

		/// <summary>
		/// Gets or sets the identity of the impersonated user.
		/// </summary>
		public Identity ExchangeImpersonation
		{
            get
            {
                return exchangeImpersonation;
            }
            set
            {
                exchangeImpersonation = value;
            }
		}

		/// <summary>
		/// Gets or sets the server version.
		/// </summary>
		public RequestServerVersion RequestServerVersion
		{
            get
            {
                return requestServerVersion;
            }
            set
            {
                requestServerVersion = value;
            }
		}

		/// <summary>
		/// Gets or sets the mailbox culture.
		/// </summary>
		public string MailboxCulture
		{
            get
            {
                return mailboxCulture;
            }
            set
            {
                mailboxCulture = value;
            }
		}
	}
}
