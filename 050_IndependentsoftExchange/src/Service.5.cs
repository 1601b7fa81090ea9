using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents the Exchange Web Services endpoint (the Client Access server's Exchange.asmx). Every
	/// operation posts one SOAP request in the style of UnifiedMessagingService, after the licence check.
	/// </summary>
	public partial class Service
	{
		private int timeout = 100000;
		private string url;
		private Encoding requestEncoding = Encoding.UTF8;
		private string mailboxCulture;
		internal RequestServerVersion requestServerVersion = RequestServerVersion.Exchange2007SP1;
		private ICredentials credentials;
		private Identity exchangeImpersonation;

		public Service()
		{
		}

		/// <param name="url">The url of the Exchange Web Services, e.g. https://server/EWS/Exchange.asmx</param>
		public Service(string url) : this()
		{
			this.url = url;
		}

		public Service(string url, string username, string password)
			: this(url)
		{
			this.credentials = new NetworkCredential(username, password);
		}

		public Service(string url, string username, string password, string domain)
			: this(url)
		{
			this.credentials = new NetworkCredential(username, password, domain);
		}

		/// <summary>
		/// Checks the licence, then posts the request (see Post).
		/// </summary>
		internal Stream SendRequest(string requestBody)
		{
			License.CheckLicense();

			return Post(requestBody);
		}

		/// <summary>
		/// Posts one SOAP envelope wrapping requestBody and returns the whole response copied into a
		/// MemoryStream positioned at 0. Network and HTTP failures surface as WebException.
		/// </summary>
		internal Stream Post(string requestBody)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = "POST";
			request.AllowAutoRedirect = false;
			request.PreAuthenticate = true;
			request.KeepAlive = true;
			request.Timeout = timeout;
			request.Credentials = credentials;
			request.ContentType = "text/xml; charset=utf-8";
			request.UserAgent = License.UserAgent;

			if (Crestron.SimplSharp.InitialParametersClass.IsRunningOnMonoOrDotNet() && credentials != null)
			{
				CredentialCache cc = new CredentialCache();
				cc.Add(new Uri(url), "NTLM", credentials as NetworkCredential);
				request.Credentials = cc;
			}

			string soapHeader = "<soap:Header>";
			soapHeader += "<t:RequestServerVersion Version=\"" + EnumUtil.ParseRequestServerVersion(requestServerVersion) + "\"/>";

			if (mailboxCulture != null)
			{
				soapHeader += "<t:MailboxCulture>" + Util.EncodeEscapeCharacters(mailboxCulture) + "</t:MailboxCulture>";
			}

			if (exchangeImpersonation != null)
			{
				soapHeader += exchangeImpersonation.ToXml();
			}

			soapHeader += "</soap:Header>";

			string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:t=\"http://schemas.microsoft.com/exchange/services/2006/types\">"
				+ soapHeader + "<soap:Body>" + requestBody + "</soap:Body></soap:Envelope>";

			byte[] requestData = requestEncoding.GetBytes(envelope);
			request.ContentLength = requestData.Length;

			using (Stream requestStream = request.GetRequestStream())
			{
				requestStream.Write(requestData, 0, requestData.Length);
			}

			MemoryStream memoryStream = new MemoryStream();

			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			using (Stream stream = response.GetResponseStream())
			{
				stream.CopyTo(memoryStream);
			}

			memoryStream.Position = 0;

			return memoryStream;
		}

		/// <summary>
		/// A 500 with an XML body is the server's SOAP fault: ServiceRequestException. Any other failure is an
		/// HttpException with the status text.
		/// </summary>
		internal static Exception ParseWebException(WebException webException, string requestBody)
		{
			HttpWebResponse response = webException.Response as HttpWebResponse;

			if (response != null && response.StatusCode == HttpStatusCode.InternalServerError && response.ContentType != null && response.ContentType.IndexOf("text/xml") > -1)
			{
				using (Stream stream = response.GetResponseStream())
				{
					XmlTextReader reader = new XmlTextReader(stream);
					reader.XmlResolver = null;

					return new ServiceRequestException(reader, requestBody, webException);
				}
			}

			string message = "Could not get the response for the request";

			if (response != null)
			{
				message = response.StatusDescription;
			}

			return new Crestron.SimplSharp.Net.Http.HttpException(message, (Crestron.SimplSharp.Net.Http.HttpClientResponse)null);
		}

		/// <summary>
		/// Reads every response message named responseMessageName; each one gets the reply's ServerVersionInfo.
		/// </summary>
		internal IList<ItemInfoResponse> ParseItemInfoResponse(Stream stream, string responseMessageName)
		{
			List<ItemInfoResponse> responses = new List<ItemInfoResponse>();
			ServerVersionInfo serverVersionInfo = null;
			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;

			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == responseMessageName && reader.NamespaceURI == Util.MESSAGE_NAMESPACE)
				{
					responses.Add(new ItemInfoResponse(reader, responseMessageName));
				}
			}

			foreach (ItemInfoResponse response in responses)
			{
				response.serverVersionInfo = serverVersionInfo;
			}

			return responses;
		}

		internal IList<ConversationItemResponse> ParseConversationItemResponse(Stream stream, string responseMessageName)
		{
			List<ConversationItemResponse> responses = new List<ConversationItemResponse>();
			ServerVersionInfo serverVersionInfo = null;
			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;

			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == responseMessageName && reader.NamespaceURI == Util.MESSAGE_NAMESPACE)
				{
					responses.Add(new ConversationItemResponse(reader));
				}
			}

			foreach (ConversationItemResponse response in responses)
			{
				response.serverVersionInfo = serverVersionInfo;
			}

			return responses;
		}

		/// <summary>
		/// Removes the paths the chosen server version cannot return (the same rules GetItems applies).
		/// </summary>
		internal void FilterItemPropertyPaths(IList<PropertyPath> propertyPaths)
		{
			List<PropertyPath> removed = new List<PropertyPath>();
			bool exchange2007 = requestServerVersion == RequestServerVersion.None || requestServerVersion == RequestServerVersion.Exchange2007SP1;
			bool before2013 = requestServerVersion != RequestServerVersion.Exchange2013 && requestServerVersion != RequestServerVersion.Exchange2013SP1 && requestServerVersion != RequestServerVersion.Exchange2016;

			if (requestServerVersion == RequestServerVersion.None)
			{
				removed.AddRange(new PropertyPath[] { ItemPropertyPath.EffectiveRights, AppointmentPropertyPath.Uid });
			}

			if (exchange2007)
			{
				removed.AddRange(new PropertyPath[] { ItemPropertyPath.IsAssociated, ItemPropertyPath.WebClientEditFormQueryString, ItemPropertyPath.WebClientReadFormQueryString, ItemPropertyPath.ConversationId, ItemPropertyPath.UniqueBody, AppointmentPropertyPath.StartTimeZone, AppointmentPropertyPath.EndTimeZone, MeetingRequestPropertyPath.StartTimeZone, MeetingRequestPropertyPath.EndTimeZone });
			}
			else
			{
				removed.AddRange(new PropertyPath[] { AppointmentPropertyPath.MeetingTimeZone, MeetingRequestPropertyPath.MeetingTimeZone });
			}

			if (before2013)
			{
				removed.AddRange(new PropertyPath[] { ItemPropertyPath.StoreEntryId, ItemPropertyPath.Flag, ItemPropertyPath.InstanceKey, ItemPropertyPath.RetentionTag, ItemPropertyPath.ArchiveTag, ItemPropertyPath.RetentionDate, ItemPropertyPath.Preview, ItemPropertyPath.BlockStatus, ItemPropertyPath.HasBlockedImages, ItemPropertyPath.TextBody, ItemPropertyPath.IconIndex });
			}

			removed.AddRange(new PropertyPath[] { ItemPropertyPath.NextPredictedAction, ItemPropertyPath.GroupingAction });

			foreach (PropertyPath path in removed)
			{
				propertyPaths.Remove(path);
			}
		}

		internal static string CreateFolderIds(IList<FolderId> folderIds)
		{
			string xml = "";

			for (int i = 0; i < folderIds.Count; i++)
			{
				xml += folderIds[i].ToXml();
			}

			return xml;
		}

		/// <summary>
		/// The local name each kind of view is written under in a FindItem request.
		/// </summary>
		private static string GetViewName(View view)
		{
			if (view is IndexedPageView)
			{
				return "IndexedPageItemView";
			}
			else if (view is FractionalPageView)
			{
				return "FractionalPageItemView";
			}

			return view.GetType().Name;
		}

		/// <summary>
		/// Builds the FindItem request: shape, view, grouping, restriction, sort order, folders and query
		/// string, in the schema's order.
		/// </summary>
		internal string CreateFindItemRequest(IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view, ItemQueryTraversal traversal, QueryString queryString)
		{
			if (parentFolders == null)
			{
				throw new ArgumentNullException("parentFolders");
			}

			if (itemShape == null)
			{
				itemShape = new ItemShape(ShapeType.Default);
			}

			FilterItemPropertyPaths(itemShape.PropertyPaths);

			string request = "<FindItem xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\" xmlns:t=\"http://schemas.microsoft.com/exchange/services/2006/types\" Traversal=\"" + traversal + "\">";
			request += itemShape.ToString();

			if (view != null)
			{
				request += view.ToXml(GetViewName(view));
			}

			if (groupBy != null)
			{
				request += groupBy.ToString();
			}

			if (restriction != null)
			{
				request += "<Restriction>" + restriction.ToString() + "</Restriction>";
			}

			if (propertyOrder != null && propertyOrder.Count > 0)
			{
				request += "<SortOrder>";

				for (int i = 0; i < propertyOrder.Count; i++)
				{
					request += propertyOrder[i].ToString();
				}

				request += "</SortOrder>";
			}

			request += "<ParentFolderIds>" + CreateFolderIds(parentFolders) + "</ParentFolderIds>";

			if (queryString != null)
			{
				request += queryString.ToXml();
			}

			request += "</FindItem>";

			return request;
		}

		internal IList<FindItemResponse> ParseFindItemResponse(Stream stream, string request)
		{
			List<FindItemResponse> responses = new List<FindItemResponse>();
			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;
			ServerVersionInfo serverVersionInfo = null;

			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "FindItemResponseMessage" && reader.NamespaceURI == Util.MESSAGE_NAMESPACE)
				{
					responses.Add(new FindItemResponse(reader));
				}
			}

			foreach (FindItemResponse response in responses)
			{
				response.serverVersionInfo = serverVersionInfo;
			}

			// As in GetItems, only a lone error response is thrown.
			if (responses.Count == 1 && responses[0].ResponseClass == ResponseClass.Error)
			{
				throw new ServiceRequestException(EnumUtil.ParseResponseCode(responses[0].ResponseCode), responses[0].Message, responses[0].XmlMessage, request, serverVersionInfo);
			}

			return responses;
		}

		private IList<FindItemResponse> FindItemImplementation(IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view, ItemQueryTraversal traversal, QueryString queryString)
		{
			string request = CreateFindItemRequest(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, traversal, queryString);

			try
			{
				using (Stream stream = SendRequest(request))
				{
					return ParseFindItemResponse(stream, request);
				}
			}
			catch (WebException webException)
			{
				throw ParseWebException(webException, request);
			}
			catch (Exception exception)
			{
				throw exception.ProcessException();
			}
		}

		private Appointment GetAppointment(ItemId itemId)
		{
			return (Appointment)GetItem(itemId, new ItemShape(AppointmentPropertyPath.AllPropertyPaths));
		}

		internal static string CreateGetAttachmentRequest(IList<AttachmentInfo> attachmentInfos, AttachmentShape attachmentShape)
		{
			string request = "<GetAttachment xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\" xmlns:t=\"http://schemas.microsoft.com/exchange/services/2006/types\">";

			if (attachmentShape != null)
			{
				request += attachmentShape.ToString();
			}

			request += "<AttachmentIds>";

			for (int i = 0; i < attachmentInfos.Count; i++)
			{
				request += "<t:AttachmentId Id=\"" + Util.EncodeEscapeCharacters(attachmentInfos[i].Id) + "\"/>";
			}

			request += "</AttachmentIds></GetAttachment>";

			return request;
		}

		/// <summary>
		/// Reads the file and item attachments of a GetAttachment reply; an error response message throws
		/// ServiceRequestException with its code.
		/// </summary>
		internal static IList<Attachment> ParseAttachments(Stream stream, string request)
		{
			List<Attachment> attachments = new List<Attachment>();
			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;
			string responseClass = null;
			string responseCode = null;
			string messageText = null;

			while (reader.Read())
			{
				if (!reader.IsStartElement())
				{
					continue;
				}

				if (reader.LocalName == "GetAttachmentResponseMessage")
				{
					responseClass = reader.GetAttribute("ResponseClass");
				}
				else if (reader.LocalName == "ResponseCode" && reader.NamespaceURI == Util.MESSAGE_NAMESPACE)
				{
					responseCode = reader.ReadString();
				}
				else if (reader.LocalName == "MessageText" && reader.NamespaceURI == Util.MESSAGE_NAMESPACE)
				{
					messageText = reader.ReadString();
				}
				else if (reader.LocalName == "FileAttachment" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
				{
					attachments.Add(new FileAttachment(reader));
				}
				else if (reader.LocalName == "ItemAttachment" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
				{
					attachments.Add(new ItemAttachment(reader));
				}

				if (responseClass == "Error" && responseCode != null && messageText != null)
				{
					throw new ServiceRequestException(responseCode, messageText, null, request, null);
				}
			}

			return attachments;
		}

		private IList<Attachment> GetAttachments(IList<AttachmentInfo> attachmentInfos, AttachmentShape attachmentShape)
		{
			string request = CreateGetAttachmentRequest(attachmentInfos, attachmentShape);

			try
			{
				using (Stream stream = SendRequest(request))
				{
					return ParseAttachments(stream, request);
				}
			}
			catch (WebException webException)
			{
				throw ParseWebException(webException, request);
			}
			catch (Exception exception)
			{
				throw exception.ProcessException();
			}
		}

		/// <summary>
		/// Gets or sets the url of the Exchange Web Services.
		/// </summary>
		public string Url
		{
			get { return url; }
			set { url = value; }
		}

		public ICredentials Credentials
		{
			get { return credentials; }
			set { credentials = value; }
		}

		/// <summary>
		/// Gets or sets the schema version the requests ask for; it also decides which property paths are sent.
		/// </summary>
		public RequestServerVersion RequestServerVersion
		{
			get { return requestServerVersion; }
			set { requestServerVersion = value; }
		}

		public string MailboxCulture
		{
			get { return mailboxCulture; }
			set { mailboxCulture = value; }
		}

		public Identity ExchangeImpersonation
		{
			get { return exchangeImpersonation; }
			set { exchangeImpersonation = value; }
		}

		/// <summary>
		/// Gets or sets the time-out of a request in milliseconds (100 seconds by default).
		/// </summary>
		public int Timeout
		{
			get { return timeout; }
			set { timeout = value; }
		}
	}

	internal static class ExceptionExtensions
	{
		/// <summary>
		/// The exception an operation rethrows when the request or its reply failed other than over HTTP
		/// (the licence check, a reply that is no XML): the exception itself.
		/// </summary>
		internal static Exception ProcessException(this Exception exception)
		{
			return exception;
		}
	}
}
