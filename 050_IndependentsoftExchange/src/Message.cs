/*
 * Represents a mail message item: it fills its own and inherited fields from an XML reader and
 * turns them back into a t:Message fragment for create requests. Parse walks the reader node by
 * node, matching elements of the types namespace by local name, with inner loops for list
 * containers that stop on the container's end tag or empty form. Extended properties are sorted by
 * path kind and id into specific fields, and each one is also kept in extendedProperties.
 * ToCreateXml appends elements in a fixed order and mostly skips values still at their unset
 * marker (null, empty list, DateTime.MinValue, None). Public properties expose the fields, some
 * with getters only.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{
	public class Message:Item
	{
		/// <summary>
		/// Namespace URI that every element matched in Parse must carry; an element with a known
		/// local name in another namespace is stepped over.
		/// </summary>
		internal const string TypeNamespace = "http://schemas.microsoft.com/exchange/services/2006/types";
		/// <summary>
		/// Set only from DateTimeReceived in Parse; it stays DateTime.MinValue when that element is
		/// absent, and ToCreateXml does not write it.
		/// </summary>
		internal DateTime	receivedTime;
		/// <summary>
		/// Plain text from the InReplyTo element; ToCreateXml writes it escaped when it is not
		/// null.
		/// </summary>
		internal string		inReplyTo;
		/// <summary>
		/// These five flags are filled from their boolean elements by bool.Parse and are not
		/// written by ToCreateXml.
		/// </summary>
		internal bool		isSubmitted;
		internal bool		isDraft;
		internal bool		isFromMe;
		internal bool		isResend;
		internal bool		isUnmodified;
		/// <summary>
		/// One entry per InternetMessageHeader child, with the name from the HeaderName attribute
		/// and the value from the element text; ToCreateXml does not write this list.
		/// </summary>
		internal IList<InternetMessageHeader> internetMessageHeaders = new List<InternetMessageHeader>();
		/// <summary>
		/// Filled from DateTimeSent; ToCreateXml sends it back not as an element but as the
		/// PR_CLIENT_SUBMIT_TIME extended property, and only when it is later than
		/// DateTime.MinValue.
		/// </summary>
		internal DateTime						sentTime;
		/// <summary>
		/// Holds one ResponseItem subclass instance per recognised child of ResponseObjects, in
		/// document order.
		/// </summary>
		internal IList<ResponseItem>			responseItems = new List<ResponseItem>();
		/// <summary>
		/// displayCc and displayTo hold the text of DisplayCc and DisplayTo; they have getters only
		/// and ToCreateXml writes neither.
		/// </summary>
		internal string							displayCc;
		internal string							displayTo;
		internal Mailbox						sender;
		/// <summary>
		/// The three recipient lists start empty; Parse appends one Mailbox per Mailbox child, and
		/// ToCreateXml writes a list's container only when it holds at least one entry.
		/// </summary>
		internal IList<Mailbox>					toRecipients = new List<Mailbox>();
		internal IList<Mailbox>					ccRecipients = new List<Mailbox>();
		internal IList<Mailbox>					bccRecipients = new List<Mailbox>();
		/// <summary>
		/// Both receipt flags are written by ToCreateXml only when true; false leaves the element
		/// out.
		/// </summary>
		internal bool							isReadReceiptRequested;
		internal bool							isDeliveryReceiptRequested;
		/// <summary>
		/// conversationIndex, conversationTopic and internetMessageId are stored as read text and
		/// exposed through getters only.
		/// </summary>
		internal string							conversationIndex;		
		internal string							conversationTopic;		
		/// <summary>
		/// Parsed from the From element and written back inside t:From when not null.
		/// </summary>
		internal Mailbox						from;		
		internal string							internetMessageId;		
		/// <summary>
		/// Written by ToCreateXml only when true.
		/// </summary>
		internal bool							isRead;		
		/// <summary>
		/// Unlike isRead, ToCreateXml writes this flag in both states, so output for a new message
		/// carries an IsResponseRequested element even when it is false.
		/// </summary>
		internal bool							isResponseRequested;		
		internal string							references;
		internal IList<Mailbox>					replyTo = new List<Mailbox>();
		/// <summary>
		/// Set from the PR_LAST_VERB_EXECUTED extended property when its text is non-empty; it has
		/// a getter only.
		/// </summary>
		internal LastVerbExecuted				lastVerbExecuted;
		/// <summary>
		/// Raw value of the PR_IN_REPLY_TO_ID extended property, kept apart from inReplyTo, which
		/// comes from the InReplyTo element.
		/// </summary>
		internal string							inReplyToId;
		/// <summary>
		/// FlagStatus.NoValue is the unset marker: ToCreateXml writes PR_FLAG_STATUS only for other
		/// values.
		/// </summary>
		internal FlagStatus						flagStatus;
		/// <summary>
		/// FlagIcon.None is the unset marker; any other value is written as PR_FLAG_ICON.
		/// </summary>
		internal FlagIcon						flagIcon;
		/// <summary>
		/// Written as PR_FLAG_COMPLETE only when later than DateTime.MinValue.
		/// </summary>
		internal DateTime						flagCompleteTime;
		/// <summary>
		/// Parsed from a Common-set property id of string type and written back through
		/// MessagePropertyPath.FlagRequest when not null.
		/// </summary>
		internal string							flagRequest;
		/// <summary>
		/// Written only when true, as a boolean extended property with value true.
		/// </summary>
		internal bool							hideAttachments;
		/// <summary>
		/// ToCreateXml turns a non-empty list into one extended property through
		/// Util.CreateVotingOptions.
		/// </summary>
		internal IList<string>					votingOptions = new List<string>();
		internal string							votingResponse;
		/// <summary>
		/// The four dates from here down use DateTime.MinValue as unset and are written as extended
		/// properties only when later than it.
		/// </summary>
		internal DateTime						deferredDeliveryTime;
		internal DateTime						deferredSendTime;
		internal DateTime						startDate;
		internal DateTime						dueDate;
		/// <summary>
		/// Replaced as a whole, not appended to, when PR_MESSAGE_FLAGS is parsed; ToCreateXml
		/// combines the entries back into one number.
		/// </summary>
		internal IList<MessageFlag>				messageFlags = new List<MessageFlag>();
		/// <summary>
		/// receivedBy and receivedRepresenting are parsed Mailbox values with getters only;
		/// ToCreateXml writes neither.
		/// </summary>
		internal Mailbox						receivedBy;
		internal Mailbox						receivedRepresenting;

		/// <summary>
		/// Creates an empty message; ReminderIsSet and IsResponseRequested still appear in
		/// ToCreateXml output, since both are written whatever their value.
		/// </summary>
		public Message()
		{
		}

		/// <summary>
		/// Sets only the subject, which ToCreateXml writes escaped and ToString returns.
		/// </summary>
		public Message(string subject)
		{
			this.subject = subject;
		}

		/// <summary>
		/// Builds a message from MIME content, which ToCreateXml writes first inside t:Message.
		/// </summary>
		public Message(MimeContent mimeContent)
		{
			this.mimeContent = mimeContent;
		}

		/// <summary>
		/// Used when reading a server response: Parse starts at the reader's current node and reads
		/// forward until the Message end tag, or stops on the Message element itself when it is
		/// empty.
		/// </summary>
		internal Message(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Runs one pass per node: the current node is tested against each known element, a
		/// matching branch consumes that element, then the Message exit test runs and reader.Read()
		/// steps on. Text branches use ReadString, which stops at the next markup, normally the
		/// element's end tag, so the following Read moves past it. Nested values such as ItemId,
		/// Body or Mailbox are built by constructors given the same reader. Nodes that match no
		/// branch are simply stepped over.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				// Local name and namespace are compared together, so only elements of the types
				// namespace are taken; the element name is passed so ItemId reads this element,
				// and the same class is reused for ConversationId further down.
				if(reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					itemId = new ItemId(reader, "ItemId");
				}
				else if(reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					parentId = new FolderId(reader, "ParentFolderId");
				}
				else if(reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					itemClass = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					subject = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// MimeContent reads its own element from the shared reader.
					mimeContent = new MimeContent(reader);
				}				
				else if(reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeSensitivity = reader.ReadString();

					// ReadString returns an empty string for an element with no text, so this
					// guard keeps the existing value instead of handing empty text to the parser;
					// the same guard recurs for the enum, integer and boolean elements below.
					if(exchangeSensitivity != null && exchangeSensitivity.Length > 0)
					{
						sensitivity = EnumUtil.ParseSensitivity(exchangeSensitivity);
					}

				}
				else if(reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Body is built here without an element name; UniqueBody and TextBody below
					// use the same class with their own name.
					body = new Body(reader);
				}				
				else if(reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Inner loop that starts on the Attachments start tag itself: each pass reads
					// a FileAttachment or ItemAttachment child into the inherited attachments
					// list, then runs the exit test, then advances one node. Other children are
					// stepped over.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							FileAttachmentInfo fileAttachment = new FileAttachmentInfo(reader);
							attachments.Add(fileAttachment);
						}
						else if(reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ItemAttachmentInfo itemAttachment = new ItemAttachmentInfo(reader);
							attachments.Add(itemAttachment);
						}

						// The IsEmptyElement test matters because an empty Attachments element has
						// no end tag; without it the loop would read on into the following
						// siblings. On exit the outer loop's own Read moves past this node.
						if(reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}				
				else if(reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeSize = reader.ReadString();

					if(exchangeSize != null && exchangeSize.Length > 0)
					{
						// int.Parse uses the current culture and throws FormatException or
						// OverflowException for text that is not a fitting integer, which ends the
						// whole Parse call with that exception.
						size = int.Parse(exchangeSize);
					}

				}
				else if(reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Same container pattern: each String child's text is appended, an empty
					// String element adds an empty string, and other children are ignored.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string category = reader.ReadString();
							categories.Add(category);
						}

						if(reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}				
				else if(reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeImportance = reader.ReadString();

					if(exchangeImportance != null && exchangeImportance.Length > 0)
					{
						importance = EnumUtil.ParseImportance(exchangeImportance);
					}

				}				
				else if(reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeCreatedTime = reader.ReadString();
					// The date text goes to Util.ParseDateTime as read, without the emptiness
					// guard used for other types, so handling of empty text rests with that
					// method.
					createdTime = Util.ParseDateTime(exchangeCreatedTime);
				}				
				else if(reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeHasAttachments = reader.ReadString();

					if(exchangeHasAttachments != null && exchangeHasAttachments.Length > 0)
					{
						// bool.Parse accepts true or false in any letter case with surrounding
						// whitespace and throws FormatException for anything else, such as 1 or 0.
						hasAttachments = bool.Parse(exchangeHasAttachments);
					}

				}
				else if(reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					culture = reader.ReadString();					
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeReminderDueBy = reader.ReadString();
					reminderDueBy = Util.ParseDateTime(exchangeReminderDueBy);
				}				
				else if(reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeReminderIsSet = reader.ReadString();

					if(exchangeReminderIsSet != null && exchangeReminderIsSet.Length > 0)
					{
						reminderIsSet = bool.Parse(exchangeReminderIsSet);
					}

				}				
				else if(reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeReminderMinutesBeforeStart = reader.ReadString();

					if(exchangeReminderMinutesBeforeStart != null && exchangeReminderMinutesBeforeStart.Length > 0)
					{
						reminderMinutesBeforeStart = int.Parse(exchangeReminderMinutesBeforeStart);
					}

				}				
				else if(reader.IsStartElement() && reader.LocalName == "DateTimeReceived" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeReceivedTime = reader.ReadString();
					receivedTime = Util.ParseDateTime(exchangeReceivedTime);
				}
				else if(reader.IsStartElement() && reader.LocalName == "InReplyTo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					inReplyTo = reader.ReadString();					
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsSubmitted" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeIsSubmitted = reader.ReadString();

					if(exchangeIsSubmitted != null && exchangeIsSubmitted.Length > 0)
					{
						isSubmitted = bool.Parse(exchangeIsSubmitted);
					}

				}				
				else if(reader.IsStartElement() && reader.LocalName == "IsDraft" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeIsDraft = reader.ReadString();

					if(exchangeIsDraft != null && exchangeIsDraft.Length > 0)
					{
						isDraft = bool.Parse(exchangeIsDraft);
					}

				}				
				else if(reader.IsStartElement() && reader.LocalName == "IsFromMe" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeIsFromMe = reader.ReadString();

					if(exchangeIsFromMe != null && exchangeIsFromMe.Length > 0)
					{
						isFromMe = bool.Parse(exchangeIsFromMe);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsResend" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeIsResend = reader.ReadString();

					if(exchangeIsResend != null && exchangeIsResend.Length > 0)
					{
						isResend = bool.Parse(exchangeIsResend);
					}
				}				
				else if(reader.IsStartElement() && reader.LocalName == "IsUnmodified" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeIsUnmodified = reader.ReadString();

					if(exchangeIsUnmodified != null && exchangeIsUnmodified.Length > 0)
					{
						isUnmodified = bool.Parse(exchangeIsUnmodified);
					}
				}				
				else if(reader.IsStartElement() && reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Header loop with the same container pattern; repeated headers are all kept,
					// so a header that appears twice gives two entries in order.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "InternetMessageHeader" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							InternetMessageHeader header = new InternetMessageHeader();
							// The attribute must be read before ReadString, because ReadString
							// moves the reader off the start tag where the attributes are
							// reachable.
							header.Name = reader.GetAttribute("HeaderName");
							header.Value = reader.ReadString();
							internetMessageHeaders.Add(header);
						}

						if(reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "DateTimeSent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeSentTime = reader.ReadString();
					sentTime = Util.ParseDateTime(exchangeSentTime);
				}				
				else if(reader.IsStartElement() && reader.LocalName == "ResponseObjects" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Each known child becomes its ResponseItem subclass; the element names differ
					// from the class names for ReplyToItem, which maps to ReplyItem,
					// ReplyAllToItem to ReplyAllItem and CancelCalendarItem to CancelItem.
					// Unrecognised children are stepped over without being recorded.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "AcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							AcceptItem acceptItem = new AcceptItem(reader);
							responseItems.Add(acceptItem);
						}
						else if(reader.IsStartElement() && reader.LocalName == "TentativelyAcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							TentativelyAcceptItem tentativelyAcceptItem = new TentativelyAcceptItem(reader);
							responseItems.Add(tentativelyAcceptItem);
						}
						else if(reader.IsStartElement() && reader.LocalName == "DeclineItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							DeclineItem declineItem = new DeclineItem(reader);
							responseItems.Add(declineItem);
						}
						else if(reader.IsStartElement() && reader.LocalName == "ReplyToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ReplyItem replyItem = new ReplyItem(reader);
							responseItems.Add(replyItem);
						}
						else if(reader.IsStartElement() && reader.LocalName == "ForwardItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ForwardItem forwardItem = new ForwardItem(reader);
							responseItems.Add(forwardItem);
						}
						else if(reader.IsStartElement() && reader.LocalName == "ReplyAllToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ReplyAllItem replyAllItem = new ReplyAllItem(reader);						
							responseItems.Add(replyAllItem);
						}
						else if(reader.IsStartElement() && reader.LocalName == "CancelCalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							CancelItem cancelItem = new CancelItem(reader);
							responseItems.Add(cancelItem);
						}
						else if(reader.IsStartElement() && reader.LocalName == "RemoveItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							RemoveItem removeItem = new RemoveItem(reader);
							responseItems.Add(removeItem);
						}
						else if(reader.IsStartElement() && reader.LocalName == "SuppressReadReceipt" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							SuppressReadReceipt suppressReadReceipt = new SuppressReadReceipt(reader);
							responseItems.Add(suppressReadReceipt);
						}
						else if(reader.IsStartElement() && reader.LocalName == "PostReplyItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							PostReplyItem postReplyItem = new PostReplyItem(reader);
							responseItems.Add(postReplyItem);
						}
						else if(reader.IsStartElement() && reader.LocalName == "AcceptSharingInvitation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							AcceptSharingInvitation acceptSharingInvitation = new AcceptSharingInvitation(reader);
							responseItems.Add(acceptSharingInvitation);
						}

						if(reader.LocalName == "ResponseObjects" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "DisplayCc" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					displayCc = reader.ReadString();
				}				
				else if(reader.IsStartElement() && reader.LocalName == "DisplayTo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					displayTo = reader.ReadString();
				}				
				else if(reader.IsStartElement() && reader.LocalName == "Sender" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Here the Mailbox constructor receives the reader on the Sender element
					// itself, whereas the recipient loops below hand it each Mailbox child; From,
					// ReceivedBy and ReceivedRepresenting work like Sender.
					sender = new Mailbox(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Only Mailbox children are kept, in document order, duplicates included; the
					// Cc, Bcc and ReplyTo loops follow the same pattern.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							Mailbox mailbox = new Mailbox(reader);
							toRecipients.Add(mailbox);
						}
						
						if(reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "CcRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							Mailbox mailbox = new Mailbox(reader);
							ccRecipients.Add(mailbox);
						}
						
						if(reader.LocalName == "CcRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "BccRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							Mailbox mailbox = new Mailbox(reader);
							bccRecipients.Add(mailbox);
						}
						
						if(reader.LocalName == "BccRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsReadReceiptRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeIsReadReceiptRequested = reader.ReadString();

					if(exchangeIsReadReceiptRequested != null && exchangeIsReadReceiptRequested.Length > 0)
					{
						isReadReceiptRequested = bool.Parse(exchangeIsReadReceiptRequested);
					}
				}				
				else if(reader.IsStartElement() && reader.LocalName == "IsDeliveryReceiptRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeIsDeliveryReceiptRequested = reader.ReadString();

					if(exchangeIsDeliveryReceiptRequested != null && exchangeIsDeliveryReceiptRequested.Length > 0)
					{
						isDeliveryReceiptRequested = bool.Parse(exchangeIsDeliveryReceiptRequested);
					}
				}				
				else if(reader.IsStartElement() && reader.LocalName == "ConversationIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					conversationIndex = reader.ReadString();					
				}				
				else if(reader.IsStartElement() && reader.LocalName == "ConversationTopic" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					conversationTopic = reader.ReadString();					
				}
				else if(reader.IsStartElement() && reader.LocalName == "From" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					from = new Mailbox(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "InternetMessageId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					internetMessageId = reader.ReadString();					
				}				
				else if(reader.IsStartElement() && reader.LocalName == "IsRead" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeIsRead = reader.ReadString();

					if(exchangeIsRead != null && exchangeIsRead.Length > 0)
					{
						isRead = bool.Parse(exchangeIsRead);
					}

				}				
				else if(reader.IsStartElement() && reader.LocalName == "IsResponseRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeIsResponseRequested = reader.ReadString();

					if(exchangeIsResponseRequested != null && exchangeIsResponseRequested.Length > 0)
					{
						isResponseRequested = bool.Parse(exchangeIsResponseRequested);
					}

				}
				else if(reader.IsStartElement() && reader.LocalName == "References" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					references = reader.ReadString();					
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReplyTo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							Mailbox mailbox = new Mailbox(reader);
							replyTo.Add(mailbox);
						}
						
						if(reader.LocalName == "ReplyTo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}				
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReceivedBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					receivedBy = new Mailbox(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReceivedRepresenting" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					receivedRepresenting = new Mailbox(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeIsAssociated = reader.ReadString();

					if(exchangeIsAssociated != null && exchangeIsAssociated.Length > 0)
					{
						isAssociated = bool.Parse(exchangeIsAssociated);
					}

				}				
				else if(reader.IsStartElement() && reader.LocalName == "WebClientEditFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					webClientEditFormQueryString = reader.ReadString();					
				}				
				else if(reader.IsStartElement() && reader.LocalName == "WebClientReadFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					webClientReadFormQueryString = reader.ReadString();					
				}				
				else if(reader.IsStartElement() && reader.LocalName == "ConversationId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					// Parsed with the ItemId class, passing ConversationId so it reads this
					// element name.
					conversationId = new ItemId(reader, "ConversationId");
				}				
				else if(reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					storeEntryId = reader.ReadString();					
				}
				else if(reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					uniqueBody = new Body(reader, "UniqueBody");
				}				
				else if(reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					effectiveRights = new EffectiveRights(reader);					
				}				
				else if(reader.IsStartElement() && reader.LocalName == "LastModifiedName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					// The LastModifiedName element fills the inherited lastModifierName field.
					lastModifierName = reader.ReadString();					
				}				
				else if(reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeLastModifiedTime = reader.ReadString();
					lastModifiedTime = Util.ParseDateTime(exchangeLastModifiedTime);					
				}				
				else if(reader.IsStartElement() && reader.LocalName == "Flag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					flag = new Flag(reader);					
				}				
				else if(reader.IsStartElement() && reader.LocalName == "InstanceKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					instanceKey = reader.ReadString();					
				}				
				else if(reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					// PolicyTag fills retentionTag; ToCreateXml writes it back under the same
					// PolicyTag name, and ArchiveTag round-trips likewise.
					retentionTag = new RetentionTag(reader);					
				}
				else if(reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					archiveTag = new RetentionTag(reader);					
				}				
				else if(reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeRetentionDate = reader.ReadString();
					retentionDate = Util.ParseDateTime(exchangeRetentionDate);
				}
				else if(reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					preview = reader.ReadString();
				}				
				else if(reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeNextPredictedAction = reader.ReadString();

					if(exchangeNextPredictedAction != null && exchangeNextPredictedAction.Length > 0)
					{
						nextPredictedAction = EnumUtil.ParsePredictedMessageAction(exchangeNextPredictedAction);
					}

				}
				else if(reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeGroupingAction = reader.ReadString();

					if(exchangeGroupingAction != null && exchangeGroupingAction.Length > 0)
					{
						// GroupingAction reuses the predicted-action parser, so both fields take
						// values from the same enum.
						groupingAction = EnumUtil.ParsePredictedMessageAction(exchangeGroupingAction);
					}

				}
				else if(reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeBlockStatus = reader.ReadString();

					if(exchangeBlockStatus != null && exchangeBlockStatus.Length > 0)
					{
						blockStatus = bool.Parse(exchangeBlockStatus);
					}

				}				
				else if(reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeHasBlockedImages = reader.ReadString();

					if(exchangeHasBlockedImages != null && exchangeHasBlockedImages.Length > 0)
					{
						hasBlockedImages = bool.Parse(exchangeHasBlockedImages);
					}

				}				
				else if(reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					textBody = new Body(reader, "TextBody");					
				}								
				else if(reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string exchangeIconIndex = reader.ReadString();

					if(exchangeIconIndex != null && exchangeIconIndex.Length > 0)
					{
						iconIndex = EnumUtil.ParseIconIndex(exchangeIconIndex);
					}

				}
				else if(reader.IsStartElement() && reader.LocalName == "EntityExtractionResult" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					entityExtractionResult = new EntityExtractionResult(reader);					
				}
				else if(reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ExtendedProperty reads the whole element; its PropertyPath decides which
					// field, if any, also takes the value. Three path kinds are checked: a fixed
					// tag, an id in a standard set, and an id in a set named by a string. Each
					// test compares number and type together, so the right number with another
					// type matches no branch. Whatever matched, the property is added to
					// extendedProperties at the end.
					ExtendedProperty extendedProperty = new ExtendedProperty(reader);

					if(extendedProperty.PropertyPath is PropertyTag)
					{
						PropertyTag tag = (PropertyTag)extendedProperty.PropertyPath;

						if(tag.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag && tag.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type)
						{
							displayName = extendedProperty.Value;
						}
						else if(tag.Tag == MapiPropertyTag.PR_ENTRYID.Tag && tag.Type == MapiPropertyTag.PR_ENTRYID.Type)
						{
							entryId = extendedProperty.Value;
						}
						else if(tag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && tag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
						{
							searchKey = extendedProperty.Value;
						}
						else if(tag.Tag == MapiPropertyTag.PR_HTML.Tag && tag.Type == MapiPropertyTag.PR_HTML.Type)
						{
							// The parsed body text is used for PR_HTML when a Body of type Html
							// came before this property; a Body that arrives after it does not
							// revisit bodyHtmlText, so element order decides which source wins.
							if(body != null && body.Type == BodyType.Html)
							{
								bodyHtmlText = body.Text;
							}
							else
							{
								// Otherwise the value is base64 decoded and read as UTF-8, for
								// example aGVsbG8= becomes hello; Convert.FromBase64String throws
								// FormatException on text that is not valid base64.
								String htmlBase64String = extendedProperty.Value;

								if(htmlBase64String != null && htmlBase64String.Length > 0)
								{
									byte[] bytes = Convert.FromBase64String(htmlBase64String);
									bodyHtmlText = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
								}
							}
						}
						else if(tag.Tag == MapiPropertyTag.PR_BODY.Tag && tag.Type == MapiPropertyTag.PR_BODY.Type)
						{
							bodyPlainText = extendedProperty.Value;
						}
						else if(tag.Tag == MapiPropertyTag.PR_COMMENT.Tag && tag.Type == MapiPropertyTag.PR_COMMENT.Type)
						{
							comment = extendedProperty.Value;
						}
						else if(tag.Tag == MapiPropertyTag.PR_ACTION.Tag && tag.Type == MapiPropertyTag.PR_ACTION.Type)
						{
							String noteIconColorString = extendedProperty.Value;

							if(noteIconColorString != null && noteIconColorString.Length > 0)
							{
								// Example: a value of 771 becomes 3, and the text 3 is what
								// EnumUtil.ParseNoteColor receives; int.Parse throws on text that
								// is not an integer.
								int noteIconColorInt = int.Parse(noteIconColorString);								
								noteIconColorInt = noteIconColorInt - 768;
								noteIconColor = EnumUtil.ParseNoteColor(noteIconColorInt.ToString());
							}
						}
						else if(tag.Tag == MapiPropertyTag.PR_LAST_VERB_EXECUTED.Tag && tag.Type == MapiPropertyTag.PR_LAST_VERB_EXECUTED.Type)
						{
							String lastVerbExecutedString = extendedProperty.Value;

							if(lastVerbExecutedString != null && lastVerbExecutedString.Length > 0)
							{
								lastVerbExecuted = EnumUtil.ParseLastVerbExecuted(lastVerbExecutedString);
							}
						}
						else if(tag.Tag == MapiPropertyTag.PR_MESSAGE_FLAGS.Tag && tag.Type == MapiPropertyTag.PR_MESSAGE_FLAGS.Type)
						{
							String messageFlagsString = extendedProperty.Value;

							if(messageFlagsString != null && messageFlagsString.Length > 0)
							{
								// uint.Parse reads the whole bit set as one unsigned number, and
								// EnumUtil.ParseMessageFlag returns the list that replaces
								// messageFlags.
								uint messageFlagsInt = uint.Parse(messageFlagsString);
								messageFlags = EnumUtil.ParseMessageFlag(messageFlagsInt);
							}
						}
						else if(tag.Tag == MapiPropertyTag.PR_IN_REPLY_TO_ID.Tag && tag.Type == MapiPropertyTag.PR_IN_REPLY_TO_ID.Type)
						{
							inReplyToId = extendedProperty.Value;	
						}
						else if(tag.Tag == MapiPropertyTag.PR_FLAG_STATUS.Tag && tag.Type == MapiPropertyTag.PR_FLAG_STATUS.Type)
						{
							String status = extendedProperty.Value;

							if(status != null && status.Length > 0)
							{
								flagStatus = EnumUtil.ParseFlagStatus(status);
							}
						}
						else if(tag.Tag == MapiPropertyTag.PR_FLAG_ICON.Tag && tag.Type == MapiPropertyTag.PR_FLAG_ICON.Type)
						{
							String flagIconString = extendedProperty.Value;

							if(flagIconString != null && flagIconString.Length > 0)
							{
								flagIcon = EnumUtil.ParseFlagIcon(flagIconString);
							}
						}
						else if(tag.Tag == MapiPropertyTag.PR_FLAG_COMPLETE.Tag && tag.Type == MapiPropertyTag.PR_FLAG_COMPLETE.Type)
						{
							String flagCompleteString = extendedProperty.Value;
							// Date properties go to Util.ParseDateTime without an emptiness guard,
							// as with the date elements above.
							flagCompleteTime = Util.ParseDateTime(flagCompleteString);
						}
						else if(tag.Tag == MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME.Tag && tag.Type == MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME.Type)
						{
							String deferredDeliveryTimeString = extendedProperty.Value;
							deferredDeliveryTime = Util.ParseDateTime(deferredDeliveryTimeString);
						}
						else if(tag.Tag == MapiPropertyTag.PR_DEFERRED_SEND_TIME.Tag && tag.Type == MapiPropertyTag.PR_DEFERRED_SEND_TIME.Type)
						{
							String deferredSendTimeString = extendedProperty.Value;
							deferredSendTime = Util.ParseDateTime(deferredSendTimeString);
						}
						else if(tag.Tag == MapiPropertyTag.PR_RTF_COMPRESSED.Tag && tag.Type == MapiPropertyTag.PR_RTF_COMPRESSED.Type)
						{
							String rtfCompressedString = extendedProperty.Value;

							if(rtfCompressedString != null && rtfCompressedString.Length > 0)
							{
								// Kept as raw bytes; ToCreateXml base64 encodes them again for
								// PR_RTF_COMPRESSED.
								rtfCompressed = Convert.FromBase64String(rtfCompressedString);
							}
						}
					}
					else if(extendedProperty.PropertyPath is PropertyId)
					{
						// For PropertyId paths each branch needs the numeric id, the set and the
						// property type to match together.
						PropertyId id = (PropertyId)extendedProperty.PropertyPath;

						if(id.Id == 0x8539 && id.Set == StandardPropertySet.Common && id.Type == MapiPropertyType.StringArray)
						{
							// Multi-valued properties arrive in Values rather than Value; each
							// entry is appended, so a repeated property adds its entries again.
							if(extendedProperty.Values != null)
							{
								for(int i = 0; i < extendedProperty.Values.Count; i++)
								{
									journalCompanies.Add(extendedProperty.Values[i]);
								}
							}
						}
						else if(id.Id == 0x853A && id.Set == StandardPropertySet.Common && id.Type == MapiPropertyType.StringArray)
						{
							if(extendedProperty.Values != null)
							{
								for(int i = 0; i < extendedProperty.Values.Count; i++)
								{
									journalContacts.Add(extendedProperty.Values[i]);
								}
							}
						}
						else if(id.Id == 0x8506 && id.Set == StandardPropertySet.Common && id.Type == MapiPropertyType.Boolean)
						{
							String journalIsPrivateString = extendedProperty.Value;

							if(journalIsPrivateString != null && journalIsPrivateString.Length > 0)
							{
								journalIsPrivate = bool.Parse(journalIsPrivateString);
							}						
						}
						else if(id.Id == 0x8516 && id.Set == StandardPropertySet.Common && id.Type == MapiPropertyType.SystemTime)
						{
							String journalCommonStartTimeString = extendedProperty.Value;
							journalCommonStartTime = Util.ParseDateTime(journalCommonStartTimeString);
						}
						else if(id.Id == 0x8517 && id.Set == StandardPropertySet.Common && id.Type == MapiPropertyType.SystemTime)
						{
							String journalCommonEndTimeString = extendedProperty.Value;
							journalCommonEndTime = Util.ParseDateTime(journalCommonEndTimeString);
						}
						else if(id.Id == 0x8530 && id.Set == StandardPropertySet.Common && id.Type == MapiPropertyType.String)
						{
							flagRequest = extendedProperty.Value;
						}
						else if(id.Id == 0x8514 && id.Set == StandardPropertySet.Common && id.Type == MapiPropertyType.Boolean)
						{
							String hideAttachmentsString = extendedProperty.Value;

							if(hideAttachmentsString != null && hideAttachmentsString.Length > 0)
							{
								hideAttachments = bool.Parse(hideAttachmentsString);
							}
						}
						else if(id.Id == MessagePropertyPath.VotingOptions.Id && id.Set == MessagePropertyPath.VotingOptions.Set && id.Type == MessagePropertyPath.VotingOptions.Type)
						{
							String votingOptionString = extendedProperty.Value;

							if(votingOptionString != null && votingOptionString.Length > 0)
							{
							}
						}
						else if(id.Id == MessagePropertyPath.VotingResponse.Id && id.Set == MessagePropertyPath.VotingResponse.Set && id.Type == MessagePropertyPath.VotingResponse.Type)
						{
							votingResponse = extendedProperty.Value;
						}
						else if(id.Id == MessagePropertyPath.StartDate.Id && id.Set == MessagePropertyPath.StartDate.Set && id.Type == MessagePropertyPath.StartDate.Type)
						{
							String startDateString = extendedProperty.Value;
							startDate = Util.ParseDateTime(startDateString);
						}
						else if(id.Id == MessagePropertyPath.DueDate.Id && id.Set == MessagePropertyPath.DueDate.Set && id.Type == MessagePropertyPath.DueDate.Type)
						{
							String dueDateString = extendedProperty.Value;
							dueDate = Util.ParseDateTime(dueDateString);
						}
					}
					else if(extendedProperty.PropertyPath is CustomPropertyId)
					{
						// CustomPropertyId paths name their set by a string, and == compares
						// ordinally, so the set text must match exactly, letter case included.
						CustomPropertyId id = (CustomPropertyId)extendedProperty.PropertyPath;

						if(id.Id == 0x8606 && id.Set == "0006200a-0000-0000-c000-000000000046" && id.Type == MapiPropertyType.SystemTime)
						{
							String journalStartTimeString = extendedProperty.Value;
							journalStartTime = Util.ParseDateTime(journalStartTimeString);
						}
						else if(id.Id == 0x8608 && id.Set == "0006200a-0000-0000-c000-000000000046" && id.Type == MapiPropertyType.SystemTime)
						{
							String journalEndTimeString = extendedProperty.Value;
							journalEndTime = Util.ParseDateTime(journalEndTimeString);
						}
						else if(id.Id == 0x8600 && id.Set == "0006200a-0000-0000-c000-000000000046" && id.Type == MapiPropertyType.String)
						{
							journalType = extendedProperty.Value;
						}
						else if(id.Id == 0x8612 && id.Set == "0006200a-0000-0000-c000-000000000046" && id.Type == MapiPropertyType.String)
						{
							journalTypeDescription = extendedProperty.Value;
						}
						else if(id.Id == 0x8607 && id.Set == "0006200a-0000-0000-c000-000000000046" && id.Type == MapiPropertyType.Integer)
						{
							String journalDurationString = extendedProperty.Value;

							if(journalDurationString != null && journalDurationString.Length > 0)
							{
								journalDuration = int.Parse(journalDurationString);
							}
						}
						else if(id.Id == 0x8B02 && id.Set == "0006200e-0000-0000-c000-000000000046" && id.Type == MapiPropertyType.Integer)
						{
							String noteWidthString = extendedProperty.Value;

							if(noteWidthString != null && noteWidthString.Length > 0)
							{
								noteWidth = int.Parse(noteWidthString);
							}
						}
						else if(id.Id == 0x8B03 && id.Set == "0006200e-0000-0000-c000-000000000046" && id.Type == MapiPropertyType.Integer)
						{
							String noteHeightString = extendedProperty.Value;

							if(noteHeightString != null && noteHeightString.Length > 0)
							{
								noteHeight = int.Parse(noteHeightString);
							}
						}
						else if(id.Id == 0x8B04 && id.Set == "0006200e-0000-0000-c000-000000000046" && id.Type == MapiPropertyType.Integer)
						{
							String noteLeftString = extendedProperty.Value;

							if(noteLeftString != null && noteLeftString.Length > 0)
							{
								noteLeft = int.Parse(noteLeftString);
							}
						}
						else if(id.Id == 0x8B05 && id.Set == "0006200e-0000-0000-c000-000000000046" && id.Type == MapiPropertyType.Integer)
						{
							String noteTopString = extendedProperty.Value;

							if(noteTopString != null && noteTopString.Length > 0)
							{
								noteTop = int.Parse(noteTopString);
							}
						}
						else if(id.Id == 0x8B00 && id.Set == "0006200e-0000-0000-c000-000000000046" && id.Type == MapiPropertyType.Integer)
						{
							String noteColorString = extendedProperty.Value;

							if(noteColorString != null && noteColorString.Length > 0)
							{
								// Unlike the PR_ACTION branch, this value goes to ParseNoteColor
								// unchanged.
								noteColor = EnumUtil.ParseNoteColor(noteColorString);
							}
						}
					}

					// Every extended property is kept here, whether or not it also filled a field,
					// and ToCreateXml writes all of them back.
					extendedProperties.Add(extendedProperty);
				}

				// The exit test runs after the branches, on the node where the last branch left
				// the reader. A Message end tag ends the loop; an empty Message start tag has no
				// end tag to wait for, so the method returns at once. Either way the reader is
				// left on the Message node for the caller to move past.
				if(reader.LocalName == "Message" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}

					if(reader.IsEmptyElement)
					{
						return;
					}
				}

				// Advances one node; after a text branch this moves off the end tag where
				// ReadString stopped.
				reader.Read();
			}
		}

		/// <summary>
		/// Builds the t:Message fragment by string concatenation in a fixed order: plain elements,
		/// then extended properties derived from fields, then every stored extended property, then
		/// flag and retention data, then sender, recipient and reply elements. Free text goes
		/// through Util.EncodeEscapeCharacters, while enum texts, numbers and dates are inserted as
		/// produced. Most parts are guarded by their unset marker, so a field left at its default
		/// produces no output.
		/// </summary>
		internal override string ToCreateXml()
		{
			string xml = "<t:Message>";

			if(mimeContent != null)
			{
				xml += mimeContent.ToXml();
			}

			if(itemClass != null)
			{
				xml += "<t:ItemClass>"+Util.EncodeEscapeCharacters(itemClass)+"</t:ItemClass>";
			}

			if(subject != null)
			{
				xml += "<t:Subject>"+Util.EncodeEscapeCharacters(subject)+"</t:Subject>";
			}

			// Sensitivity.None and Importance.None mean unset; other values become text through
			// the EnumUtil overloads that take an enum.
			if(sensitivity != Sensitivity.None)
			{
				xml += "<t:Sensitivity>"+EnumUtil.ParseSensitivity(sensitivity)+"</t:Sensitivity>";
			}

			if(body != null)
			{
				xml += body.ToXml();
			}

			// The container is written whenever the list is non-empty, even if entries are null;
			// for example the list a, null yields one t:String holding a.
			if(categories.Count > 0)
			{
				xml += "<t:Categories>";

				for(int i = 0; i < categories.Count; i++)
				{
					if(categories[i] != null)
					{
						xml += "<t:String>"+Util.EncodeEscapeCharacters(categories[i])+"</t:String>";
					}
				}

				xml += "</t:Categories>";
			}

			if(importance != Importance.None)
			{
				xml += "<t:Importance>"+EnumUtil.ParseImportance(importance)+"</t:Importance>";
			}

			if(inReplyTo != null)
			{
				xml += "<t:InReplyTo>"+Util.EncodeEscapeCharacters(inReplyTo)+"</t:InReplyTo>";
			}

			// DateTime.MinValue marks an unset date. The value is shifted to UTC and formatted
			// with milliseconds and a Z suffix under the invariant culture; a value of Unspecified
			// kind is treated as local time by ToUniversalTime.
			if(reminderDueBy.CompareTo(DateTime.MinValue) > 0)
			{
				xml += "<t:ReminderDueBy>"+reminderDueBy.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ",CultureInfo.InvariantCulture)+"</t:ReminderDueBy>";
			}

			// ReminderIsSet is written in both states, so output carries false rather than leaving
			// the element out.
			if(reminderIsSet)
			{
				xml += "<t:ReminderIsSet>true</t:ReminderIsSet>";
			}
			else
			{
				xml += "<t:ReminderIsSet>false</t:ReminderIsSet>";
			}

			// -1 is the unset marker here; zero is a valid value and is written, and 15 becomes a
			// ReminderMinutesBeforeStart element with text 15.
			if(reminderMinutesBeforeStart > -1)
			{
				xml += "<t:ReminderMinutesBeforeStart>"+reminderMinutesBeforeStart+"</t:ReminderMinutesBeforeStart>";
			}			

			// From here fields without an element of their own are sent as extended properties,
			// each built from a property path and value and rendered with ToString.
			if(displayName != null)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
				xml+= extendedProperty.ToString();
			}

			if(comment != null)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
				xml+= extendedProperty.ToString();
			}

			if(flagStatus != FlagStatus.NoValue)
			{
				// The enum is written as the text that EnumUtil.ParseFlagStatus returns for it.
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_FLAG_STATUS, EnumUtil.ParseFlagStatus(flagStatus));
				xml+= extendedProperty.ToString();
			}

			if(flagIcon != FlagIcon.None)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_FLAG_ICON, EnumUtil.ParseFlagIcon(flagIcon));
				xml+= extendedProperty.ToString();
			}

			if(flagCompleteTime.CompareTo(DateTime.MinValue) > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_FLAG_COMPLETE, flagCompleteTime);
				xml+= extendedProperty.ToString();
			}

			if(deferredDeliveryTime.CompareTo(DateTime.MinValue) > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME, deferredDeliveryTime);
				xml+= extendedProperty.ToString();
			}

			if(deferredSendTime.CompareTo(DateTime.MinValue) > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_DEFERRED_SEND_TIME, deferredSendTime);
				xml+= extendedProperty.ToString();
			}

			if(flagRequest != null)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MessagePropertyPath.FlagRequest, flagRequest);
				xml+= extendedProperty.ToString();
			}

			if(hideAttachments)
			{
				// Only true is written; false leaves the property out.
				ExtendedProperty extendedProperty = new ExtendedProperty(MessagePropertyPath.HideAttachments, true);
				xml+= extendedProperty.ToString();
			}

			if(messageFlags != null && messageFlags.Count > 0)
			{
				// The flag list is combined into one value by EnumUtil.ParseMessageFlag and cast
				// through int to long before being stored in the property.
				ExtendedProperty extendedProperty = new ExtendedProperty(MessagePropertyPath.MessageFlags, (long)(int)EnumUtil.ParseMessageFlag(messageFlags));
				xml+= extendedProperty.ToString();
			}

			if(votingOptions != null && votingOptions.Count > 0)
			{
				// Util.CreateVotingOptions turns the whole option list into the single value of
				// this property.
				ExtendedProperty extendedProperty = new ExtendedProperty(MessagePropertyPath.VotingOptions, Util.CreateVotingOptions(votingOptions));
				xml+= extendedProperty.ToString();
			}

			if(votingResponse != null)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MessagePropertyPath.VotingResponse, votingResponse);
				xml+= extendedProperty.ToString();
			}

			if(startDate.CompareTo(DateTime.MinValue) > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MessagePropertyPath.StartDate, startDate);
				xml+= extendedProperty.ToString();
			}

			if(dueDate.CompareTo(DateTime.MinValue) > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MessagePropertyPath.DueDate, dueDate);
				xml+= extendedProperty.ToString();
			}

			if(sentTime.CompareTo(DateTime.MinValue) > 0)
			{
				// No DateTimeSent element is written; sentTime travels only as
				// PR_CLIENT_SUBMIT_TIME.
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_CLIENT_SUBMIT_TIME, sentTime);
				xml+= extendedProperty.ToString();
			}

			if(rtfCompressed != null && rtfCompressed.Length > 0)
			{
				// rtfCompressed holds raw bytes, so it is base64 encoded here, matching the
				// decoding Parse applies on read.
				string base64CompressedContent = System.Convert.ToBase64String(rtfCompressed,0,rtfCompressed.Length);
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_RTF_COMPRESSED, base64CompressedContent);
				xml+= extendedProperty.ToString();
			}

			// All stored extended properties follow, in the order they were parsed or added, after
			// those built from fields above.
			for(int i = 0; i < extendedProperties.Count; i++)
			{
				xml+= extendedProperties[i].ToString();
			}			

			if(flag != null)
			{
				xml+=flag.ToXml();
			}

			if(retentionTag != null)
			{
				// The element name is passed so one RetentionTag class can write both PolicyTag
				// and ArchiveTag.
				xml+=retentionTag.ToXml("PolicyTag");
			}

			if(archiveTag != null)
			{
				xml+=archiveTag.ToXml("ArchiveTag");
			}

			if(retentionDate.CompareTo(DateTime.MinValue) > 0)
			{
				// Formatted the same way as ReminderDueBy: UTC, milliseconds, Z suffix, invariant
				// culture.
				xml += "<t:RetentionDate>"+retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ",CultureInfo.InvariantCulture)+"</t:RetentionDate>";
			}

			if(sender != null)
			{
				// Each mailbox is written through ToXml with the t:Mailbox element name, inside
				// Sender here and inside each list container below.
				xml += "<t:Sender>"+sender.ToXml("t:Mailbox")+"</t:Sender>";
			}

			if(toRecipients.Count > 0)
			{
				xml += "<t:ToRecipients>";

				for(int i = 0; i < toRecipients.Count; i++)
				{
					xml += toRecipients[i].ToXml("t:Mailbox");
				}

				xml += "</t:ToRecipients>";
			}

			if(ccRecipients.Count > 0)
			{
				xml += "<t:CcRecipients>";

				for(int i = 0; i < ccRecipients.Count; i++)
				{
					xml += ccRecipients[i].ToXml("t:Mailbox");
				}

				xml += "</t:CcRecipients>";
			}

			if(bccRecipients.Count > 0)
			{
				xml += "<t:BccRecipients>";

				for(int i = 0; i < bccRecipients.Count; i++)
				{
					xml += bccRecipients[i].ToXml("t:Mailbox");
				}

				xml += "</t:BccRecipients>";
			}

			// The receipt requests and IsRead are written only when true; false is expressed by
			// leaving the element out.
			if(isReadReceiptRequested)
			{
				xml += "<t:IsReadReceiptRequested>true</t:IsReadReceiptRequested>";
			}

			if(isDeliveryReceiptRequested)
			{
				xml += "<t:IsDeliveryReceiptRequested>true</t:IsDeliveryReceiptRequested>";
			}			

			if(from != null)
			{
				xml += "<t:From>"+from.ToXml("t:Mailbox")+"</t:From>";
			}

			if(isRead)
			{
				xml += "<t:IsRead>true</t:IsRead>";
			}

			// Written in both states, unlike the flags above.
			if(isResponseRequested)
			{
				xml += "<t:IsResponseRequested>true</t:IsResponseRequested>";
			}
			else
			{
				xml += "<t:IsResponseRequested>false</t:IsResponseRequested>";
			}

			if(references != null)
			{
				xml += "<t:References>"+Util.EncodeEscapeCharacters(references)+"</t:References>";
			}			

			if(replyTo.Count > 0)
			{
				xml += "<t:ReplyTo>";

				for(int i = 0; i < replyTo.Count; i++)
				{
					xml += replyTo[i].ToXml("t:Mailbox");
				}

				xml += "</t:ReplyTo>";
			}

			xml += "</t:Message>";
			
			return xml;
		}

		/// <summary>
		/// Returns the subject whenever it is not null, even if empty; otherwise falls back to the
		/// base implementation.
		/// </summary>
		public override string ToString()
		{
			if(subject != null)
			{
				return subject;
			}

			return base.ToString();
		}

		/// <summary>
		/// Getter only; DateTime.MinValue until a DateTimeReceived element has been parsed.
		/// </summary>
		public DateTime ReceivedTime
		{
			get
			{
				return receivedTime;
			}
		}

		/// <summary>
		/// A non-null value is written escaped as InReplyTo by ToCreateXml.
		/// </summary>
		public string InReplyTo
		{
			get
			{
				return inReplyTo;
			}			
			set
			{
				inReplyTo = value;
			}
		}

		public bool IsSubmitted
		{
			get
			{
				return isSubmitted;
			}
		}

		public bool IsDraft
		{
			get
			{
				return isDraft;
			}
		}

		public bool IsFromMe
		{
			get
			{
				return isFromMe;
			}
		}

		public bool IsResend
		{
			get
			{
				return isResend;
			}
		}

		public bool IsUnmodified
		{
			get
			{
				return isUnmodified;
			}
		}

		/// <summary>
		/// Returns the list filled by Parse; changes to it are not sent by ToCreateXml.
		/// </summary>
		public IList<InternetMessageHeader> InternetMessageHeaders
		{
			get
			{
				return internetMessageHeaders;
			}
		}

		/// <summary>
		/// Getter only, though ToCreateXml still writes a parsed value back as
		/// PR_CLIENT_SUBMIT_TIME.
		/// </summary>
		public DateTime SentTime
		{
			get
			{
				return sentTime;
			}
		}

		/// <summary>
		/// Returns the list of parsed response objects; ToCreateXml does not write them.
		/// </summary>
		public IList<ResponseItem> ResponseItems
		{
			get
			{
				return responseItems;
			}
		}

		public string DisplayCc
		{
			get
			{
				return displayCc;
			}
		}

		public string DisplayTo
		{
			get
			{
				return displayTo;
			}
		}

		/// <summary>
		/// Setting null leaves Sender out of ToCreateXml output.
		/// </summary>
		public Mailbox Sender
		{
			get
			{
				return sender;
			}
			set
			{
				this.sender = value;
			}
		}

		/// <summary>
		/// Returns the field's list itself, so recipients are added by calling Add on it, and
		/// ToCreateXml writes whatever it holds.
		/// </summary>
		public IList<Mailbox> ToRecipients
		{
			get
			{
				return toRecipients;
			}
		}

		public IList<Mailbox> CcRecipients
		{
			get
			{
				return ccRecipients;
			}
		}

		public IList<Mailbox> BccRecipients
		{
			get
			{
				return bccRecipients;
			}
		}

		public bool IsReadReceiptRequested
		{
			get
			{
				return isReadReceiptRequested;
			}
			set
			{
				this.isReadReceiptRequested = value;
			}
		}

		public bool IsDeliveryReceiptRequested
		{
			get
			{
				return isDeliveryReceiptRequested;
			}
			set
			{
				this.isDeliveryReceiptRequested = value;
			}
		}

		public string ConversationIndex
		{
			get
			{
				return conversationIndex;
			}
		}

		public string ConversationTopic
		{
			get
			{
				return conversationTopic;
			}
		}

		/// <summary>
		/// Setting null leaves From out of ToCreateXml output.
		/// </summary>
		public Mailbox From
		{
			get
			{
				return from;
			}
			set
			{
				this.from = value;
			}
		}

		public string InternetMessageId
		{
			get
			{
				return internetMessageId;
			}
		}

		public bool IsRead
		{
			get
			{
				return isRead;
			}
			set
			{
				this.isRead = value;
			}
		}

		public bool IsResponseRequested
		{
			get
			{
				return isResponseRequested;
			}
			set
			{
				this.isResponseRequested = value;
			}
		}

		public string References
		{
			get
			{
				return references;
			}
			set
			{
				this.references = value;
			}
		}

		/// <summary>
		/// Returns the list itself; entries added here are written inside ReplyTo.
		/// </summary>
		public IList<Mailbox> ReplyTo
		{
			get
			{
				return replyTo;
			}
		}

		/// <summary>
		/// Getter only; holds the enum's default value unless PR_LAST_VERB_EXECUTED was parsed with
		/// non-empty text.
		/// </summary>
		public LastVerbExecuted LastVerbExecuted
		{
			get
			{
				return lastVerbExecuted;
			}
		}

		public string InReplyToId
		{
			get
			{
				return inReplyToId;
			}
		}

		/// <summary>
		/// Assign FlagStatus.NoValue to keep PR_FLAG_STATUS out of the output.
		/// </summary>
		public FlagStatus FlagStatus
		{
			get
			{
				return flagStatus;
			}
			set
			{
				this.flagStatus = value;
			}
		}

		/// <summary>
		/// Assign FlagIcon.None to keep PR_FLAG_ICON out of the output.
		/// </summary>
		public FlagIcon FlagIcon
		{
			get
			{
				return flagIcon;
			}
			set
			{
				this.flagIcon = value;
			}
		}

		/// <summary>
		/// DateTime.MinValue keeps PR_FLAG_COMPLETE out of the output.
		/// </summary>
		public DateTime FlagCompleteTime
		{
			get
			{
				return flagCompleteTime;
			}
			set
			{
				this.flagCompleteTime = value;
			}
		}

		public string FlagRequest
		{
			get
			{
				return flagRequest;
			}
			set
			{
				this.flagRequest = value;
			}
		}

		public bool HideAttachments
		{
			get
			{
				return hideAttachments;
			}
			set
			{
				this.hideAttachments = value;
			}
		}

		/// <summary>
		/// Returns the list itself with no setter; options added to it are written by ToCreateXml
		/// as one voting property.
		/// </summary>
		public IList<string> VotingOptions
		{
			get
			{
				return votingOptions;
			}
		}

		public string VotingResponse
		{
			get
			{
				return votingResponse;
			}
			set
			{
				this.votingResponse = value;
			}
		}

		/// <summary>
		/// DateTime.MinValue, the default, omits this from the output; any later value is written
		/// as PR_DEFERRED_DELIVERY_TIME.
		/// </summary>
		public DateTime DeferredDeliveryTime
		{
			get
			{
				return deferredDeliveryTime;
			}
			set
			{
				this.deferredDeliveryTime = value;
			}
		}

		/// <summary>
		/// DateTime.MinValue omits this from the output; any later value is written as
		/// PR_DEFERRED_SEND_TIME.
		/// </summary>
		public DateTime DeferredSendTime
		{
			get
			{
				return deferredSendTime;
			}
			set
			{
				this.deferredSendTime = value;
			}
		}

		/// <summary>
		/// StartDate and DueDate follow the same MinValue rule and are written through
		/// MessagePropertyPath.
		/// </summary>
		public DateTime StartDate
		{
			get
			{
				return startDate;
			}
			set
			{
				this.startDate = value;
			}
		}

		public DateTime DueDate
		{
			get
			{
				return dueDate;
			}
			set
			{
				this.dueDate = value;
			}
		}

		/// <summary>
		/// Returns the list object itself; entries added to it are combined into the message flags
		/// property on write.
		/// </summary>
		public IList<MessageFlag> MessageFlags
		{
			get
			{
				return messageFlags;
			}
		}

		/// <summary>
		/// ReceivedBy and ReceivedRepresenting are filled only by parsing and have no setters.
		/// </summary>
		public Mailbox ReceivedBy
		{
			get
			{
				return receivedBy;
			}
		}

		public Mailbox ReceivedRepresenting
		{
			get
			{
				return receivedRepresenting;
			}
		}
	}
}
