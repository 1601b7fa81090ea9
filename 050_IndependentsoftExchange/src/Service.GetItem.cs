/*
 * Fetches items, messages and conversations from an Exchange server. Each request body is built as
 * an XML string, sent with SendRequest, and the returned stream is parsed. The public GetMessage,
 * GetItem and GetItems overloads all end in GetItemsImplementation. Along the way they wrap a
 * single id or string into a one-element list and fill in a default property shape. Before
 * sending, that method prunes property paths according to the requestServerVersion field.
 * Conversation lookups follow the same build, send, parse and error-mapping path in
 * GetConversationItemsImplementation, and Msg.Message retrieval hands off to
 * GetMessageFileImplementation.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using Crestron.SimplSharp;

namespace Independentsoft.Exchange
{
	public partial class Service
	{
		/// <summary>
		/// Wraps the paths into an ItemShape and delegates; the string id becomes an ItemId in the
		/// ItemShape overload below.
		/// </summary>
		public Message GetMessage(string itemId, IList<PropertyPath> propertyPaths)
		{
			return GetMessage(itemId, new ItemShape(propertyPaths));
		}

		public Message GetMessage(string itemId, ShapeType shapeType)
		{
			return GetMessage(itemId, new ItemShape(shapeType));
		}

		/// <summary>
		/// The raw string becomes an ItemId here, so every string-based GetMessage overload
		/// converges on the ItemId path.
		/// </summary>
		public Message GetMessage(string itemId, ItemShape itemShape)
		{
			ItemId id = new ItemId(itemId);
			return GetMessage(id, itemShape);
		}


		/// <summary>
		/// With no shape given, this requests MessagePropertyPath.AllPropertyPaths rather than the
		/// generic ItemPropertyPath set that GetItem uses.
		/// </summary>
		public Message GetMessage(ItemId itemId)
		{
			return GetMessage(itemId, new ItemShape(MessagePropertyPath.AllPropertyPaths));
		}

		public Message GetMessage(ItemId itemId, IList<PropertyPath> propertyPaths)
		{
			return GetMessage(itemId, new ItemShape(propertyPaths));
		}

		public Message GetMessage(ItemId itemId, ShapeType shapeType)
		{
			return GetMessage(itemId, new ItemShape(shapeType));
		}

		/// <summary>
		/// Casts the fetched item directly, so a result of another Item type raises
		/// InvalidCastException, while a null item comes back as null.
		/// </summary>
		public Message GetMessage(ItemId itemId, ItemShape itemShape)
		{
			return (Message)GetItem(itemId, itemShape);
		}

		/// <summary>
		/// Defaults to every path in ItemPropertyPath.AllPropertyPaths; paths ruled out by
		/// requestServerVersion are stripped later in GetItemsImplementation.
		/// </summary>
		public Item GetItem(string itemId)
		{
			return GetItem(itemId, new ItemShape(ItemPropertyPath.AllPropertyPaths));
		}

		public Item GetItem(string itemId, IList<PropertyPath> propertyPaths)
		{
			return GetItem(itemId, new ItemShape(propertyPaths));
		}

		public Item GetItem(string itemId, ShapeType shapeType)
		{
			return GetItem(itemId, new ItemShape(shapeType));
		}

		public Item GetItem(string itemId, ItemShape itemShape)
		{
			ItemId id = new ItemId(itemId);
			return GetItem(id, itemShape);
		}


		public Item GetItem(ItemId itemId)
		{
			return GetItem(itemId, new ItemShape(ItemPropertyPath.AllPropertyPaths));
		}

		public Item GetItem(ItemId itemId, IList<PropertyPath> propertyPaths)
		{
			return GetItem(itemId, new ItemShape(propertyPaths));
		}

		public Item GetItem(ItemId itemId, ShapeType shapeType)
		{
			return GetItem(itemId, new ItemShape(shapeType));
		}

		/// <summary>
		/// Every single-item call ends here, putting the id in a one-element list so it reuses the
		/// batch request. GetItemsImplementation throws when the reply is a lone error response, so
		/// a failed single lookup surfaces as ServiceRequestException.
		/// </summary>
		public Item GetItem(ItemId itemId, ItemShape itemShape)
		{
			IList<ItemId> items = new List<ItemId>();
			items.Add(itemId);

			IList<ItemInfoResponse> responses = GetItems(items, itemShape);
			// Returns the first item of the first parsed response and relies on both lists being
			// non-empty.
			return responses[0].Items[0];
		}

		public IList<ItemInfoResponse> GetItems(IList<ItemId> items)
		{
			return GetItems(items, new ItemShape(ItemPropertyPath.AllPropertyPaths));
		}

		public IList<ItemInfoResponse> GetItems(IList<ItemId> items, IList<PropertyPath> propertyPaths)
		{
			return GetItems(items, new ItemShape(propertyPaths));
		}

		public IList<ItemInfoResponse> GetItems(IList<ItemId> items, ShapeType shapeType)
		{
			return GetItems(items, new ItemShape(shapeType));
		}

		/// <summary>
		/// Public entry for batch retrieval. When the parsed reply holds more than one response,
		/// any error entries are returned in the list for the caller to inspect.
		/// </summary>
		public IList<ItemInfoResponse> GetItems(IList<ItemId> items, ItemShape itemShape)
		{
			return GetItemsImplementation(items, itemShape);
		}

		/// <summary>
		/// Validates the input, trims the shape's property paths by server version, and builds one
		/// GetItem request holding every id. It then sends the request and returns the parsed
		/// ItemInfoResponse list.
		/// </summary>
		private IList<ItemInfoResponse> GetItemsImplementation(IList<ItemId> items, ItemShape itemShape)
		{
			if (items == null)
			{
				throw new ArgumentNullException("items");
			}

			// An empty list is rejected here, before any request is built or sent.
			if (items.Count == 0)
			{
				throw new ArgumentException("ItemId is not specified.");
			}

			// A null shape falls back to ShapeType.AllProperties, so callers may pass null.
			if (itemShape == null)
			{
				itemShape = new ItemShape(ShapeType.AllProperties);
			}

			// The version blocks below act in sequence on the same path list, and a path removed
			// by any block stays removed. For example, Exchange2010SP1 skips the first two blocks.
			// The third block removes StoreEntryId and the contact paths, the fourth removes the
			// Flag and wall-clock group, and the fifth removes MeetingTimeZone.
			if (requestServerVersion == RequestServerVersion.None)
			{
				itemShape.PropertyPaths.Remove(ItemPropertyPath.EffectiveRights);
				itemShape.PropertyPaths.Remove(AppointmentPropertyPath.Uid);
                itemShape.PropertyPaths.Remove(AppointmentPropertyPath.Uid);
                itemShape.PropertyPaths.Remove(AppointmentPropertyPath.Uid);
			}

			// These paths are removed for None and Exchange2007SP1 only, so every other version
			// value keeps them.
			if (requestServerVersion == RequestServerVersion.None || requestServerVersion == RequestServerVersion.Exchange2007SP1)
            {
                itemShape.PropertyPaths.Remove(ItemPropertyPath.IsAssociated);
                itemShape.PropertyPaths.Remove(ItemPropertyPath.WebClientEditFormQueryString);
                itemShape.PropertyPaths.Remove(ItemPropertyPath.WebClientReadFormQueryString);
                itemShape.PropertyPaths.Remove(ItemPropertyPath.ConversationId);
                itemShape.PropertyPaths.Remove(ItemPropertyPath.UniqueBody);
                itemShape.PropertyPaths.Remove(AppointmentPropertyPath.StartTimeZone);
                itemShape.PropertyPaths.Remove(AppointmentPropertyPath.EndTimeZone);
                itemShape.PropertyPaths.Remove(MeetingRequestPropertyPath.StartTimeZone);
                itemShape.PropertyPaths.Remove(MeetingRequestPropertyPath.EndTimeZone);
            }

            // Strips StoreEntryId and the listed contact paths for None, Exchange2007SP1 and the
            // three Exchange2010 values; any other version keeps them.
            if (requestServerVersion == RequestServerVersion.None || requestServerVersion == RequestServerVersion.Exchange2007SP1 || requestServerVersion == RequestServerVersion.Exchange2010 || requestServerVersion == RequestServerVersion.Exchange2010SP1 || requestServerVersion == RequestServerVersion.Exchange2010SP2)
            {
                itemShape.PropertyPaths.Remove(ItemPropertyPath.StoreEntryId);
                itemShape.PropertyPaths.Remove(ContactPropertyPath.Alias);
                itemShape.PropertyPaths.Remove(ContactPropertyPath.DirectoryId);
                itemShape.PropertyPaths.Remove(ContactPropertyPath.DirectReports);
                itemShape.PropertyPaths.Remove(ContactPropertyPath.ManagerMailbox);
                itemShape.PropertyPaths.Remove(ContactPropertyPath.MSExchangeCertificate);
                itemShape.PropertyPaths.Remove(ContactPropertyPath.Notes);
                itemShape.PropertyPaths.Remove(ContactPropertyPath.PhoneticFullName);
                itemShape.PropertyPaths.Remove(ContactPropertyPath.PhoneticFirstName);
                itemShape.PropertyPaths.Remove(ContactPropertyPath.PhoneticLastName);
                itemShape.PropertyPaths.Remove(ContactPropertyPath.Photo);
                itemShape.PropertyPaths.Remove(ContactPropertyPath.UserSMIMECertificate);
            }


            // Written as an exclusion, so the paths survive only for Exchange2013, Exchange2013SP1
            // and Exchange2016. Every other value loses them, including None and any version not
            // named here.
            if (requestServerVersion != RequestServerVersion.Exchange2013 && requestServerVersion != RequestServerVersion.Exchange2013SP1 && requestServerVersion != RequestServerVersion.Exchange2016)
            {
                itemShape.PropertyPaths.Remove(ItemPropertyPath.Flag);
                itemShape.PropertyPaths.Remove(ItemPropertyPath.InstanceKey);
                itemShape.PropertyPaths.Remove(ItemPropertyPath.RetentionTag);
                itemShape.PropertyPaths.Remove(ItemPropertyPath.ArchiveTag);
                itemShape.PropertyPaths.Remove(ItemPropertyPath.RetentionDate);
                itemShape.PropertyPaths.Remove(ItemPropertyPath.Preview);
                itemShape.PropertyPaths.Remove(ItemPropertyPath.BlockStatus);
                itemShape.PropertyPaths.Remove(ItemPropertyPath.HasBlockedImages);
                itemShape.PropertyPaths.Remove(ItemPropertyPath.TextBody);
                itemShape.PropertyPaths.Remove(ItemPropertyPath.IconIndex);
                itemShape.PropertyPaths.Remove(AppointmentPropertyPath.ReminderNextTime);
                itemShape.PropertyPaths.Remove(AppointmentPropertyPath.StartWallClock);
                itemShape.PropertyPaths.Remove(AppointmentPropertyPath.EndWallClock);
                itemShape.PropertyPaths.Remove(AppointmentPropertyPath.EnhancedLocation);
                itemShape.PropertyPaths.Remove(AppointmentPropertyPath.JoinOnlineMeetingUrl);
                itemShape.PropertyPaths.Remove(AppointmentPropertyPath.OnlineMeetingSettings);
                itemShape.PropertyPaths.Remove(MeetingRequestPropertyPath.ReminderNextTime);
                itemShape.PropertyPaths.Remove(MeetingRequestPropertyPath.StartWallClock);
                itemShape.PropertyPaths.Remove(MeetingRequestPropertyPath.EndWallClock);
                itemShape.PropertyPaths.Remove(MeetingRequestPropertyPath.EnhancedLocation);
                itemShape.PropertyPaths.Remove(MeetingRequestPropertyPath.JoinOnlineMeetingUrl);
                itemShape.PropertyPaths.Remove(MeetingRequestPropertyPath.OnlineMeetingSettings);
                itemShape.PropertyPaths.Remove(MeetingRequestPropertyPath.ChangeHighlights);
            }

            // The inverse rule: MeetingTimeZone is kept only for None and Exchange2007SP1 and
            // stripped for every other version.
            if (requestServerVersion != RequestServerVersion.None && requestServerVersion != RequestServerVersion.Exchange2007SP1)
            {
                itemShape.PropertyPaths.Remove(AppointmentPropertyPath.MeetingTimeZone);
                itemShape.PropertyPaths.Remove(MeetingRequestPropertyPath.MeetingTimeZone);
            }


            // These two paths are removed whatever the version, so a GetItem shape never carries
            // them.
            itemShape.PropertyPaths.Remove(ItemPropertyPath.NextPredictedAction);
            itemShape.PropertyPaths.Remove(ItemPropertyPath.GroupingAction);

            // The body is concatenated in a fixed order: the serialized shape first, then an
            // ItemIds element holding each id's XML.
            string request = "<GetItem xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\" xmlns:t=\"http://schemas.microsoft.com/exchange/services/2006/types\">";
			request += itemShape.ToString();
			request += "<ItemIds>";

			// Ids are appended in list order.
			for (int i = 0; i < items.Count; i++)
			{
				request += items[i].ToXml();
			}

			request += "</ItemIds>";
			request += "</GetItem>";

			IList<ItemInfoResponse> responses;

			try
			{
				// The using block disposes the response stream once parsing finishes, including
				// when parsing throws.
				using (Stream stream = SendRequest(request))
				{
					responses = ParseItemInfoResponse(stream, "GetItemResponseMessage");
				}
			}
			catch (WebException webException)
			{
				// Transport failures are converted by ParseWebException, which also receives the
				// request text, and the converted exception is thrown in place of the
				// WebException.
				Exception exception = ParseWebException(webException, request);
				throw exception;
			}
			catch (Exception exception)
			{
				// Any other failure during send or parse is passed through ProcessException before
				// it is rethrown.
				throw exception.ProcessException();
			}
			// This check sits outside the try, so the ServiceRequestException it raises is not run
			// through ProcessException. It fires only when the parsed list is exactly one Error
			// response.
			if (responses.Count == 1 && responses[0].ResponseClass == ResponseClass.Error)
			{
				string responseCode = EnumUtil.ParseResponseCode(responses[0].ResponseCode);
				string messageText = responses[0].Message;
				string xmlMessage = responses[0].XmlMessage;
				ServerVersionInfo serverVersion = responses[0].ServerVersionInfo;

				// The exception carries the response code, message text, raw XML, the sent request
				// and the server version info, so callers see both sides of the exchange.
				ServiceRequestException serviceRequestException = new ServiceRequestException(responseCode, messageText, xmlMessage, request, serverVersion);
				throw serviceRequestException;
			}

			return responses;
		}

        /// <summary>
        /// The single-request overloads add defaults one parameter at a time: null shape,
        /// MailboxSearchLocation.None, no ignored folders, ConversationNodeSortOrder.None and -1 as
        /// the item limit. The null shape becomes ShapeType.AllProperties, and each of the other
        /// defaults leaves its element out of the request.
        /// </summary>
        public IList<ConversationItemResponse> GetConversationItems(ConversationRequest conversationRequest)
        {
            return GetConversationItems(conversationRequest, null);
        }

        public IList<ConversationItemResponse> GetConversationItems(ConversationRequest conversationRequest, ItemShape itemShape)
        {
            return GetConversationItems(conversationRequest, itemShape, MailboxSearchLocation.None);
        }

        public IList<ConversationItemResponse> GetConversationItems(ConversationRequest conversationRequest, ItemShape itemShape, MailboxSearchLocation mailboxSearchLocation)
        {
            return GetConversationItems(conversationRequest, itemShape, mailboxSearchLocation, null);
        }

        public IList<ConversationItemResponse> GetConversationItems(ConversationRequest conversationRequest, ItemShape itemShape, MailboxSearchLocation mailboxSearchLocation, IList<FolderId> foldersToIgnore)
        {
            return GetConversationItems(conversationRequest, itemShape, mailboxSearchLocation, foldersToIgnore, ConversationNodeSortOrder.None);
        }

        public IList<ConversationItemResponse> GetConversationItems(ConversationRequest conversationRequest, ItemShape itemShape, MailboxSearchLocation mailboxSearchLocation, IList<FolderId> foldersToIgnore, ConversationNodeSortOrder sortOrder)
        {
            return GetConversationItems(conversationRequest, itemShape, mailboxSearchLocation, foldersToIgnore, sortOrder, -1);
        }

        /// <summary>
        /// Wraps the one request in a list and continues with the list-based overloads.
        /// </summary>
        public IList<ConversationItemResponse> GetConversationItems(ConversationRequest conversationRequest, ItemShape itemShape, MailboxSearchLocation mailboxSearchLocation, IList<FolderId> foldersToIgnore, ConversationNodeSortOrder sortOrder, int maxItemsToReturn)
        {
            IList<ConversationRequest> conversationRequests = new List<ConversationRequest>();
            conversationRequests.Add(conversationRequest);

            return GetConversationItems(conversationRequests, itemShape, mailboxSearchLocation, foldersToIgnore, sortOrder, maxItemsToReturn);
        }

        /// <summary>
        /// The list-based overloads apply the same defaults before reaching
        /// GetConversationItemsImplementation.
        /// </summary>
        public IList<ConversationItemResponse> GetConversationItems(IList<ConversationRequest> conversationRequests)
        {
            return GetConversationItems(conversationRequests, null);
        }

        public IList<ConversationItemResponse> GetConversationItems(IList<ConversationRequest> conversationRequests, ItemShape itemShape)
        {
            return GetConversationItems(conversationRequests, itemShape, MailboxSearchLocation.None);
        }

        public IList<ConversationItemResponse> GetConversationItems(IList<ConversationRequest> conversationRequests, ItemShape itemShape, MailboxSearchLocation mailboxSearchLocation)
        {
            return GetConversationItems(conversationRequests, itemShape, mailboxSearchLocation, null);
        }

        public IList<ConversationItemResponse> GetConversationItems(IList<ConversationRequest> conversationRequests, ItemShape itemShape, MailboxSearchLocation mailboxSearchLocation, IList<FolderId> foldersToIgnore)
        {
            return GetConversationItems(conversationRequests, itemShape, mailboxSearchLocation, foldersToIgnore, ConversationNodeSortOrder.None);
        }

        public IList<ConversationItemResponse> GetConversationItems(IList<ConversationRequest> conversationRequests, ItemShape itemShape, MailboxSearchLocation mailboxSearchLocation, IList<FolderId> foldersToIgnore, ConversationNodeSortOrder sortOrder)
        {
            return GetConversationItems(conversationRequests, itemShape, mailboxSearchLocation, foldersToIgnore, sortOrder, -1);
        }

        public IList<ConversationItemResponse> GetConversationItems(IList<ConversationRequest> conversationRequests, ItemShape itemShape, MailboxSearchLocation mailboxSearchLocation, IList<FolderId> foldersToIgnore, ConversationNodeSortOrder sortOrder, int maxItemsToReturn)
        {
            return GetConversationItemsImplementation(conversationRequests, itemShape, mailboxSearchLocation, foldersToIgnore, sortOrder, maxItemsToReturn);
        }

        /// <summary>
        /// Builds a GetConversationItems body from optional elements, sends it and maps errors the
        /// same way GetItemsImplementation does. It does not reject an empty request list; an empty
        /// list yields an empty Conversations element.
        /// </summary>
        private IList<ConversationItemResponse> GetConversationItemsImplementation(IList<ConversationRequest> conversationRequests, ItemShape itemShape, MailboxSearchLocation mailboxSearchLocation, IList<FolderId> foldersToIgnore, ConversationNodeSortOrder sortOrder, int maxItemsToReturn)
        {
            if (conversationRequests == null)
            {
                throw new ArgumentNullException("conversationRequests");
            }

            if (itemShape == null)
            {
                itemShape = new ItemShape(ShapeType.AllProperties);
            }

            string request = "<GetConversationItems xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\" xmlns:t=\"http://schemas.microsoft.com/exchange/services/2006/types\">";

            if (itemShape != null)
            {
                // The shape's paths go through FilterItemPropertyPaths before serialization,
                // instead of the inline version pruning used for GetItem.
                FilterItemPropertyPaths(itemShape.PropertyPaths);
                request += itemShape.ToString();     
            }

            string ids = null;
            // FoldersToIgnore is written only for a non-empty list; null and empty both omit it.
            if (foldersToIgnore != null && foldersToIgnore.Count > 0)
            {
                ids = CreateFolderIds(foldersToIgnore);
                request += "<FoldersToIgnore>" + ids + "</FoldersToIgnore>";
            }
            
            // Only positive limits are written, so the default -1 and also 0 leave
            // MaxItemsToReturn out.
            if (maxItemsToReturn > 0)
            {
                request += "<MaxItemsToReturn>" + maxItemsToReturn + "</MaxItemsToReturn>";
            }

            // EnumUtil turns the enum values into element text, and a None value means the element
            // is omitted.
            if (sortOrder != ConversationNodeSortOrder.None)
            {
                request += "<SortOrder>" + EnumUtil.ParseConversationNodeSortOrder(sortOrder) + "</SortOrder>";
            }

            if(mailboxSearchLocation != MailboxSearchLocation.None)
            {
                request += "<MailboxScope>" + EnumUtil.ParseMailboxSearchLocation(mailboxSearchLocation) + "</MailboxScope>";
            }
     
            request += "<Conversations>";

            // Each conversation request serializes itself with ToXml, appended in list order.
            for (int i = 0; i < conversationRequests.Count; i++)
            {
                request += conversationRequests[i].ToXml();
            }

            request += "</Conversations>";
            request += "</GetConversationItems>";            
            
            IList<ConversationItemResponse> responses;

            try
            {
                using (Stream stream = SendRequest(request))
                {
                    responses = ParseConversationItemResponse(stream, "GetConversationItemsResponseMessage");
                }
            }
            catch (WebException webException)
            {
                Exception exception = ParseWebException(webException, request);
                throw exception;
            }
            catch (Exception exception)
            {
                throw exception.ProcessException();
            }
            // Same single-error rule as GetItemsImplementation: a lone Error response becomes
            // ServiceRequestException, and otherwise the list is returned with any
            // per-conversation errors inside it.
            if (responses.Count == 1 && responses[0].ResponseClass == ResponseClass.Error)
            {
                string responseCode = EnumUtil.ParseResponseCode(responses[0].ResponseCode);
                string messageText = responses[0].Message;
                string xmlMessage = responses[0].XmlMessage;
                ServerVersionInfo serverVersion = responses[0].ServerVersionInfo;
                
                ServiceRequestException serviceRequestException = new ServiceRequestException(responseCode, messageText, xmlMessage, request, serverVersion);
                throw serviceRequestException;
            }

            return responses;
        }

		/// <summary>
		/// Wraps the string in an ItemId and passes no custom paths, which reaches the empty-list
		/// default below.
		/// </summary>
		public Msg.Message GetMessageFile(string itemId)
		{
			ItemId id = new ItemId(itemId);
			return GetMessageFile(id);
		}

		public Msg.Message GetMessageFile(string itemId, IList<ExtendedPropertyPath> customPropertyPaths)
		{
			ItemId id = new ItemId(itemId);
			return GetMessageFile(id, customPropertyPaths);
		}

		/// <summary>
		/// Supplies an empty list, so no extra extended property paths reach
		/// GetMessageFileImplementation.
		/// </summary>
		public Msg.Message GetMessageFile(ItemId itemId)
		{
			return GetMessageFile(itemId, new List<ExtendedPropertyPath>());
		}

		/// <summary>
		/// Every Msg.Message retrieval goes through GetMessageFileImplementation with the ItemId
		/// and the given extended property paths.
		/// </summary>
		public Msg.Message GetMessageFile(ItemId itemId, IList<ExtendedPropertyPath> customPropertyPaths)
		{
			return GetMessageFileImplementation(itemId, customPropertyPaths);
		}
	}
}
