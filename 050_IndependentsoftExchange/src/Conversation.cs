using System;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// A read-only view of one Conversation element from an Exchange Web Services reply. Each
	/// Global value covers the whole conversation, while the value without the prefix covers only
	/// the items that matched the query.
	/// </summary>
	public class Conversation
	{
		ItemId id;
		string topic;
		/// <summary>
		/// If the reply has no delivery time, this stays at DateTime.MinValue.
		/// </summary>
		DateTime lastDeliveryTime = new DateTime();
		DateTime globalLastDeliveryTime = new DateTime();
		/// <summary>
		/// This field has no initializer. If the reply has no FlagStatus, or an empty one, it keeps
		/// the enum's default value, which is the member numbered 0.
		/// </summary>
		FlagStatus flagStatus;
		FlagStatus globalFlagStatus;
		bool hasAttachments = false;
		bool globalHasAttachments = false;
		IList<string> uniqueRecipients = new List<string>();
		IList<string> globalUniqueRecipients = new List<string>();
		IList<string> uniqueUnreadSenders = new List<string>();
		IList<string> globalUniqueUnreadSenders = new List<string>();
		IList<string> uniqueSenders = new List<string>();
		IList<string> globalUniqueSenders = new List<string>();
		IList<string> categories = new List<string>();
		IList<string> globalCategories = new List<string>();

		/// <summary>
		/// A value of -1 means the reply had no MessageCount or had an empty one. This lets callers
		/// tell a missing count apart from a real count of 0. The same rule applies to the unread
		/// counts and sizes below.
		/// </summary>
		int messageCount = -1;
		int globalMessageCount = -1;

		int unreadCount = -1;
		int globalUnreadCount = -1;

		/// <summary>
		/// A size is held as Int32, so a value above 2147483647 makes Int32.Parse throw
		/// OverflowException. Text that is not a number throws FormatException. In both cases the
		/// parse of the whole conversation stops.
		/// </summary>
		int size = -1;
		int globalSize = -1;

		IList<string> itemClasses = new List<string>();
		IList<string> globalItemClasses = new List<string>();
		/// <summary>
		/// Importance.None is what callers see when the reply has no Importance element or an empty
		/// one.
		/// </summary>
		Importance importance = Importance.None;
		Importance globalImportance = Importance.None;

		IList<ItemId> itemIds = new List<ItemId>();
		IList<ItemId> globalItemIds = new List<ItemId>();

		DateTime lastModifiedTime = new DateTime();
		string instanceKey;
		string preview;
		PredictedMessageAction nextPredictedAction;
		PredictedMessageAction groupingAction;

		/// <summary>
		/// IconIndex.None remains when IconIndex is absent or empty.
		/// </summary>
		IconIndex iconIndex = IconIndex.None;
		IconIndex globalIconIndex = IconIndex.None;

		IList<ItemId> draftItemIds = new List<ItemId>();
    
		/// <summary>
		/// Creates new conversation.
		/// </summary>
		public Conversation()
		{

		}
        
        /// <summary>
        /// The reader must be positioned on the Conversation start element. When this returns, the
        /// reader is on its end element, or still on the start element if that tag was empty.
        /// </summary>
        internal Conversation(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Walks the reader forward from the Conversation start element and fills the fields from
		/// its child elements in whatever order they arrive. Each child must be in the Exchange
		/// types namespace; an element with a known local name in any other namespace is skipped
		/// like an unknown one. Unknown elements are not skipped as a whole subtree: the loop steps
		/// into them node by node, so they are ignored only because none of their descendants match
		/// a branch at this level.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				// The identifier is taken from the Id and ChangeKey attributes of the element, not
				// from its text. An attribute that is missing gives null for that part.
				if (reader.IsStartElement() && reader.LocalName == "ConversationId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					id = new ItemId();
					id.id = reader.GetAttribute("Id");
					id.changeKey = reader.GetAttribute("ChangeKey");
				}
				else if (reader.IsStartElement() && reader.LocalName == "ConversationTopic" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ReadString returns an empty string for an element with no text. This field
					// is set without a length check, so the topic can be empty rather than null.
					// The same holds for InstanceKey and Preview.
					topic = reader.ReadString();
				}
				    else if (reader.IsStartElement() && reader.LocalName == "UniqueRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Collects String children until the closing UniqueRecipients tag. An empty
					// container tag satisfies the exit test on the first pass, so the list stays
					// empty. Values are appended without removing duplicates. If the container
					// appears twice in one reply, the second set of values is added after the
					// first.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string val = reader.ReadString();
							uniqueRecipients.Add(val);
						}

						// The exit test accepts both an end tag and an empty start tag. If the
						// empty-tag case were removed, the loop would read past an empty container
						// and add the sibling elements that follow it.
						if (reader.LocalName == "UniqueRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				    else if (reader.IsStartElement() && reader.LocalName == "GlobalUniqueRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string val = reader.ReadString();
							globalUniqueRecipients.Add(val);
						}

						if (reader.LocalName == "GlobalUniqueRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				    else if (reader.IsStartElement() && reader.LocalName == "UniqueUnreadSenders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string val = reader.ReadString();
							uniqueUnreadSenders.Add(val);
						}

						if (reader.LocalName == "UniqueUnreadSenders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				    else if (reader.IsStartElement() && reader.LocalName == "GlobalUniqueUnreadSenders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string val = reader.ReadString();
							globalUniqueUnreadSenders.Add(val);
						}

						if (reader.LocalName == "GlobalUniqueUnreadSenders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				    else if (reader.IsStartElement() && reader.LocalName == "UniqueSenders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string val = reader.ReadString();
							uniqueSenders.Add(val);
						}

						if (reader.LocalName == "UniqueSenders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				    else if (reader.IsStartElement() && reader.LocalName == "GlobalUniqueSenders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string val = reader.ReadString();
							globalUniqueSenders.Add(val);
						}

						if (reader.LocalName == "GlobalUniqueSenders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "LastDeliveryTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					// Unlike LastModifiedTime, this value is handed to Util.ParseDateTime with no
					// length check.
					lastDeliveryTime = Util.ParseDateTime(val);
				}
				else if (reader.IsStartElement() && reader.LocalName == "GlobalLastDeliveryTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					globalLastDeliveryTime = Util.ParseDateTime(val);
				}
				    else if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string val = reader.ReadString();
							categories.Add(val);
						}

						if (reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				    else if (reader.IsStartElement() && reader.LocalName == "GlobalCategories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string val = reader.ReadString();
							globalCategories.Add(val);
						}

						if (reader.LocalName == "GlobalCategories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "FlagStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					// Text that is empty or absent is skipped, so the field keeps its earlier
					// value instead of being passed to the enum parser. This pattern repeats for
					// each scalar value below.
					if (val != null && val.Length > 0)
					{
						flagStatus = EnumUtil.ParseFlagStatus2(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "GlobalFlagStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						globalFlagStatus = EnumUtil.ParseFlagStatus2(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						// Boolean.Parse accepts only "true" or "false", ignoring case and
						// surrounding white space. XML's "1" or "0" would throw FormatException.
						hasAttachments = Boolean.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "GlobalHasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						globalHasAttachments = Boolean.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageCount" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						messageCount = Int32.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "GlobalMessageCount" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						globalMessageCount = Int32.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "UnreadCount" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						unreadCount = Int32.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "GlobalUnreadCount" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						globalUnreadCount = Int32.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						size = Int32.Parse(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "GlobalSize" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						globalSize = Int32.Parse(val);
					}
				}
				    else if (reader.IsStartElement() && reader.LocalName == "ItemClasses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string val = reader.ReadString();
							itemClasses.Add(val);
						}

						if (reader.LocalName == "ItemClasses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				    else if (reader.IsStartElement() && reader.LocalName == "GlobalItemClasses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string val = reader.ReadString();
							globalItemClasses.Add(val);
						}

						if (reader.LocalName == "GlobalItemClasses" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						importance = EnumUtil.ParseImportance(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "GlobalImportance" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						globalImportance = EnumUtil.ParseImportance(val);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "ItemIds" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// One list holds three kinds of identifier. OccurrenceItemId and
					// RecurringMasterItemId must therefore be assignable to ItemId. Each
					// constructor reads its own element from the reader, and the exit test then
					// runs on wherever that constructor leaves the reader.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ItemId item = new ItemId(reader, "ItemId");
							itemIds.Add(item);
						}
						else if (reader.IsStartElement() && reader.LocalName == "OccurrenceItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							OccurrenceItemId id = new OccurrenceItemId(reader);
							itemIds.Add(id);
						}
						else if (reader.IsStartElement() && reader.LocalName == "RecurringMasterItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							RecurringMasterItemId id = new RecurringMasterItemId(reader);
							itemIds.Add(id);
						}

						// The exit test is checked after a constructor has consumed an identifier.
						// Because of this, an ItemIds tag that is empty, or that closes straight
						// after its last identifier, still ends the loop at the correct place.
						if (reader.LocalName == "ItemIds" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}    
				else if (reader.IsStartElement() && reader.LocalName == "GlobalItemIds" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ItemId item = new ItemId(reader, "ItemId");
							globalItemIds.Add(item);
						}
						else if (reader.IsStartElement() && reader.LocalName == "OccurrenceItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							OccurrenceItemId id = new OccurrenceItemId(reader);
							globalItemIds.Add(id);
						}
						else if (reader.IsStartElement() && reader.LocalName == "RecurringMasterItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							RecurringMasterItemId id = new RecurringMasterItemId(reader);
							globalItemIds.Add(id);
						}

						if (reader.LocalName == "GlobalItemIds" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}   
				else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						lastModifiedTime = Util.ParseDateTime(val);
					}
				} 
				else if (reader.IsStartElement() && reader.LocalName == "InstanceKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					instanceKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					preview = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						nextPredictedAction = EnumUtil.ParsePredictedMessageAction(val);
					}
				} 
				else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						groupingAction = EnumUtil.ParsePredictedMessageAction(val);
					}
				} 
				else if (reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						iconIndex = EnumUtil.ParseIconIndex(val);
					}
				} 
				else if (reader.IsStartElement() && reader.LocalName == "GlobalIconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						globalIconIndex = EnumUtil.ParseIconIndex(val);
					}
				} 
				else if (reader.IsStartElement() && reader.LocalName == "DraftItemIds" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ItemId item = new ItemId(reader, "ItemId");
							draftItemIds.Add(item);
						}
						else if (reader.IsStartElement() && reader.LocalName == "OccurrenceItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							OccurrenceItemId id = new OccurrenceItemId(reader);
							draftItemIds.Add(id);
						}
						else if (reader.IsStartElement() && reader.LocalName == "RecurringMasterItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							RecurringMasterItemId id = new RecurringMasterItemId(reader);
							draftItemIds.Add(id);
						}

						if (reader.LocalName == "DraftItemIds" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				
				// This check runs after every branch, including the list loops, so it is where the
				// walk ends. A list loop or a ReadString leaves the reader on its own child's end
				// tag, never on the Conversation tag. Therefore the walk can only stop at the real
				// end of the Conversation element, or at once if that element is written as an
				// empty tag.
				if (reader.LocalName == "Conversation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement)
					{
						// For an empty Conversation tag there is no end element to wait for.
						// Returning here leaves every field at its initial value: counts and sizes
						// at -1, lists empty, and the identifier and strings null.
						return;
					}
				}

				// This advance is shared by all branches. After a ReadString the reader sits on
				// the child's end tag, and this Read moves past it. If it were removed, the same
				// node would be examined forever.
				reader.Read();
			}
		}

		/// <summary>
		/// Gets the identifier of the conversation.
		/// </summary>
		public ItemId Id
		{
			get { return id; }
		}

		/// <summary>
		/// Gets the conversation topic.
		/// </summary>
		public string Topic
		{
			get { return topic; }
		}

		/// <summary>
		/// Gets a collection that contains the recipients of the items in the conversation.
		/// </summary>
		public IList<string> UniqueRecipients
		{
			// The list itself is returned, not a copy, so any change a caller makes is visible to
			// every later reader of this property. This is true of every list property here.
			get { return uniqueRecipients; }
		}

		/// <summary>
		/// Gets a collection that contains all of the recipients of the items in the conversation, even items that are outside of the search query.
		/// </summary>
		public IList<string> GlobalUniqueRecipients
		{
			get { return globalUniqueRecipients; }
		}

		/// <summary>
		/// Gets a collection that contains the senders of the unread items in the conversation.
		/// </summary>
		public IList<string> UniqueUnreadSenders
		{
			get { return uniqueUnreadSenders; }
		}

		/// <summary>
		/// Gets a collection that contains senders of all the unread items in the conversation, even items that are outside of the search query.
		/// </summary>
		public IList<string> GlobalUniqueUnreadSenders
		{
			get { return globalUniqueUnreadSenders; }
		}

		/// <summary>
		/// Gets a collection that contains all of the senders of the items in the conversation.
		/// </summary>
		public IList<string> UniqueSenders
		{
			get { return uniqueSenders; }
		}

		/// <summary>
		/// Gets a collection that contains all of the senders of the items in the conversation, even items that are outside of the search query.
		/// </summary>
		public IList<string> GlobalUniqueSenders
		{
			get { return globalUniqueSenders; }
		}

		/// <summary>
		/// Gets the delivery time of the most recent message.
		/// </summary>
		public DateTime LastDeliveryTime
		{
			get { return lastDeliveryTime; }
		}

		/// <summary>
		/// Gets the delivery time of the most recent message in the conversation, even a message that is outside of the search query.
		/// </summary>
		public DateTime GlobalLastDeliveryTime
		{
			get { return globalLastDeliveryTime; }
		}

		/// <summary>
		/// Gets a collection of custom categories that are applied to the messages in a conversation.
		/// </summary>
		public IList<string> Categories
		{
			get { return categories; }
		}

		/// <summary>
		/// Gets a collection of custom categories that are applied to all of the messages in a conversation, even messages that are outside of the search query.
		/// </summary>
		public IList<string> GlobalCategories
		{
			get { return globalCategories; }
		}

		/// <summary>
		/// Gets the follow-up status value of a message.
		/// </summary>
		public FlagStatus FlagStatus
		{
			get { return flagStatus; }
		}

		/// <summary>
		/// Gets the follow-up status value of a message.
		/// </summary>
		public FlagStatus GlobalFlagStatus
		{
			get { return globalFlagStatus; }
		}

		/// <summary>
		/// Gets flag that indicates whether the messages in a conversation have attachments.
		/// </summary>
		public bool HasAttachments
		{
			get { return hasAttachments; }
		}

		/// <summary>
		/// Gets flag that indicates whether messages in a conversation have attachments, including messages outside of the search query.
		/// </summary>
		public bool GlobalHasAttachments
		{
			get { return globalHasAttachments; }
		}

		/// <summary>
		/// Gets the number of messages in the conversation.
		/// </summary>
		public int MessageCount
		{
			// The value is -1 when the server sent no count.
			get { return messageCount; }
		}

		/// <summary>
		/// Gets the number of messages in the conversation, including messages outside of the search query.
		/// </summary>
		public int GlobalMessageCount
		{
			get { return globalMessageCount; }
		}

		/// <summary>
		/// Gets the unread message count of the conversation.
		/// </summary>
		public int UnreadCount
		{
			get { return unreadCount; }
		}

		/// <summary>
		/// Gets the unread message count of the conversation, including all unread messages outside of the search query.
		/// </summary>
		public int GlobalUnreadCount
		{
			get { return globalUnreadCount; }
		}

		/// <summary>
		/// Gets the size (in bytes) of the conversation.
		/// </summary>
		public int Size
		{
			get { return size; }
		}

		/// <summary>
		/// Gets the size (in bytes) of the conversation, including items outside of the search query.
		/// </summary>
		public int GlobalSize
		{
			get { return globalSize; }
		}

		/// <summary>
		/// Gets a collection that contains the different item classes that are present inside the conversation.
		/// </summary>
		public IList<string> ItemClasses
		{
			get { return itemClasses; }
		}

		/// <summary>
		/// Gets a collection that contains the different item classes that are present inside the conversation.
		/// </summary>
		public IList<string> GlobalItemClasses
		{
			get { return globalItemClasses; }
		}

		/// <summary>
		/// Gets the importance of the conversation.
		/// </summary>
		public Importance Importance
		{
			get { return importance; }
		}

		/// <summary>
		/// Gets the importance of the conversation.
		/// </summary>
		public Importance GlobalImportance
		{
			get { return globalImportance; }
		}

		/// <summary>
		/// Gets a collection that contains the different items present in a conversation.
		/// </summary>
		public IList<ItemId> ItemIds
		{
			get { return itemIds; }
		}
      
		/// <summary>
		/// Gets a collection that contains the different items present in a conversation.
		/// </summary>
		public IList<ItemId> GlobalItemIds
		{
			get { return globalItemIds; }
		}

		/// <summary>
		/// Gets the last modified time for the conversation.
		/// </summary>
		public DateTime LastModifiedTime
		{
			get { return lastModifiedTime; }
		}

		/// <summary>
		/// Gets opaque blob of data that can be used to determine whether a conversation has changed.
		/// </summary>
		public string InstanceKey
		{
			get { return instanceKey; }
		}

		/// <summary>
		/// Gets a string that represents the body of the most recent message in the conversation. This element can contain an empty string.
		/// </summary>
		public string Preview
		{
			get { return preview; }
		}

		/// <summary>
		/// Gets the most highly-rated suggestion for a user's next action to take, such as reply all, or to drop the conversation.
		/// </summary>
		public PredictedMessageAction NextPredictedAction
		{
			get { return nextPredictedAction; }
		}

		/// <summary>
		/// Gets the most highly-rated suggestion for how a users inbox experience is optimized, either by ignoring the conversation or moving it to the junk email folder.
		/// </summary>
		public PredictedMessageAction GroupingAction
		{
			get { return groupingAction; }
		}

		/// <summary>
		/// Gets the identifier of an Outlook icon for a conversation.
		/// </summary>
		public IconIndex IconIndex
		{
			get { return iconIndex; }
		}

		/// <summary>
		/// Gets the identifier of an Outlook icon for a conversation, even if conversation items are outside of the search query.
		/// </summary>
		public IconIndex GlobalIconIndex
		{
			get { return globalIconIndex; }
		}

		/// <summary>
		/// Gets the identifier that refers to the draft items in a conversation.
		/// </summary>
		public IList<ItemId> DraftItemIds
		{
			get { return draftItemIds; }
		}
	}
}
