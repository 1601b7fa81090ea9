using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Collections.Generic;
using Independentsoft.Exchange.UnifiedMessaging;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents the Exchange Web Services endpoint (the Client Access server's Exchange.asmx). Every
	/// operation posts one SOAP request through UnifiedMessagingService's transport, after the licence check.
	/// </summary>
	public partial class Service
	{
		private UnifiedMessagingService transport;
		internal RequestServerVersion requestServerVersion = RequestServerVersion.Exchange2007SP1;

		/// <param name="url">The url of the Exchange Web Services, e.g. https://server/EWS/Exchange.asmx</param>
		public Service(string url) : this(url, (ICredentials)null)
		{
		}

		public Service(string url, string username, string password)
			: this(url, new NetworkCredential(username, password))
		{
		}

		public Service(string url, string username, string password, string domain)
			: this(url, new NetworkCredential(username, password, domain))
		{
		}

		private Service(string url, ICredentials credentials)
		{
			transport = new UnifiedMessagingService(url, credentials);
			transport.AllowAutoRedirect = false;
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
		/// Posts one SOAP envelope wrapping requestBody through the Unified Messaging service's transport and
		/// returns the whole response in a MemoryStream positioned at 0. Network and HTTP failures surface as
		/// WebException.
		/// </summary>
		internal Stream Post(string requestBody)
		{
			transport.RequestServerVersion = requestServerVersion;
			transport.userAgent = License.UserAgent;

			return transport.SendRequest(requestBody);
		}

		/// <summary>
		/// A 500 with an XML body is the server's SOAP fault: ServiceRequestException. Any other failure is an
		/// HttpException with the status text.
		/// </summary>
		internal static Exception ParseWebException(WebException webException, string requestBody)
		{
			return UnifiedMessagingService.ParseWebException(webException, requestBody);
		}

		/// <summary>
		/// Reads every response message named responseMessageName; each one gets the reply's ServerVersionInfo.
		/// </summary>
		private static List<T> ParseResponses<T>(Stream stream, string responseMessageName, Func<XmlTextReader, T> create) where T : Response
		{
			List<T> responses = new List<T>();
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
					responses.Add(create(reader));
				}
			}

			foreach (T response in responses)
			{
				response.serverVersionInfo = serverVersionInfo;
			}

			return responses;
		}

		internal IList<ItemInfoResponse> ParseItemInfoResponse(Stream stream, string responseMessageName)
		{
			return ParseResponses(stream, responseMessageName, reader => new ItemInfoResponse(reader, responseMessageName));
		}

		internal IList<ConversationItemResponse> ParseConversationItemResponse(Stream stream, string responseMessageName)
		{
			return ParseResponses(stream, responseMessageName, reader => new ConversationItemResponse(reader));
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
			List<FindItemResponse> responses = ParseResponses(stream, "FindItemResponseMessage", reader => new FindItemResponse(reader));

			// As in GetItems, only a lone error response is thrown.
			if (responses.Count == 1 && responses[0].ResponseClass == ResponseClass.Error)
			{
				throw new ServiceRequestException(EnumUtil.ParseResponseCode(responses[0].ResponseCode), responses[0].Message, responses[0].XmlMessage, request, responses[0].ServerVersionInfo);
			}

			return responses;
		}

		private IList<FindItemResponse> FindItemImplementation(IList<FolderId> parentFolders, ItemShape itemShape, Restriction restriction, IGroupBy groupBy, IList<PropertyOrder> propertyOrder, View view, ItemQueryTraversal traversal, QueryString queryString)
		{
			return Send(CreateFindItemRequest(parentFolders, itemShape, restriction, groupBy, propertyOrder, view, traversal, queryString), ParseFindItemResponse);
		}

		/// <summary>
		/// Sends the request and parses its reply; HTTP failures become the exception ParseWebException gives.
		/// </summary>
		private T Send<T>(string request, Func<Stream, string, T> parse)
		{
			try
			{
				using (Stream stream = SendRequest(request))
				{
					return parse(stream, request);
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
			return Send(CreateGetAttachmentRequest(attachmentInfos, attachmentShape), ParseAttachments);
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
