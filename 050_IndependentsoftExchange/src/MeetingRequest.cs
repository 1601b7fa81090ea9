/*
 * Builds a read-only meeting request object from a streaming XML reader. The internal constructor
 * hands the reader to Parse, which walks forward one node at a time until the closing
 * MeetingRequest tag. Each recognised element in the type namespace fills one field, either a
 * field declared here or one from the base type. Repeating containers such as attendee or
 * recipient lists are walked by inner loops that append to lists created up front. Extended
 * properties are checked against known MAPI tags and named ids to fill typed fields, and every one
 * is also kept in a general list. After construction the object only exposes getters, so all state
 * comes from that single pass over the XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Carries both the message-level data parsed into base-type fields and the calendar data
    /// declared below, all filled from one MeetingRequest element. No property has a setter, so the
    /// values can't change after the constructor returns, apart from the contents of the lists the
    /// getters hand out.
    /// </summary>
    public class MeetingRequest : MeetingMessage
    {
		/// <summary>
		/// Keeps None unless a non-empty MeetingRequestType element is read. A second such element
		/// would overwrite the first, as with every scalar field here.
		/// </summary>
		private MeetingRequestType type = MeetingRequestType.None;
		private LegacyFreeBusy intendedFreeBusyStatus = LegacyFreeBusy.None;
		private ChangeHighlights changeHighlights = null;
		/// <summary>
		/// The DateTime fields from here on have no initializer, so each stays DateTime.MinValue
		/// when its element never appears. Callers can use MinValue as the "not sent" marker.
		/// </summary>
		private DateTime reminderNextTime;
		private DateTime startWallClock;
		private DateTime endWallClock;
		private DateTime startTime;
		private DateTime endTime;
		private DateTime originalStartTime;
		/// <summary>
		/// The booleans start false and change only when their element carries text. An empty
		/// element such as IsAllDayEvent with no content leaves the default in place.
		/// </summary>
		private bool isAllDayEvent = false;
		private LegacyFreeBusy legacyFreeBusyStatus = LegacyFreeBusy.None;
		private string location = null;
		private string when = null;
		private bool isMeeting = false;
		private bool isCancelled = false;
		private bool isRecurring = false;
		private bool meetingRequestWasSent = false;
		private InstanceType instanceType = InstanceType.None;
		private ResponseType myResponse = ResponseType.None;
		private Mailbox organizer = null;
        /// <summary>
        /// These lists are created when the object is built, so the getters never return null.
        /// Parse only ever appends to them, so a missing or empty container gives a list with zero
        /// entries.
        /// </summary>
        private IList<Attendee> requiredAttendees = new List<Attendee>();
		private IList<Attendee> optionalAttendees = new List<Attendee>();
		private IList<Attendee> resources = new List<Attendee>();
		/// <summary>
		/// The counts come from their own elements and are parsed on their own. Nothing ties them
		/// to the lengths of conflictingMeetings or adjacentMeetings, so the two can differ.
		/// </summary>
		private int conflictingMeetingCount = 0;
		private int adjacentMeetingCount = 0;
		/// <summary>
		/// Declared as lists of Item, but Parse stores Appointment objects built from CalendarItem
		/// children.
		/// </summary>
		private IList<Item> conflictingMeetings = new List<Item>();
		private IList<Item> adjacentMeetings = new List<Item>();
		/// <summary>
		/// Kept as the raw element text and never converted to a TimeSpan, so its format is
		/// whatever the server sent.
		/// </summary>
		private string duration = null;
		private string timeZone = null;
		private DateTime replyTime;
		private int sequenceNumber = 0;
		/// <summary>
		/// A raw integer taken from AppointmentState; no enum mapping is applied to it.
		/// </summary>
		private int state = 0;
		private Recurrence recurrence = null;
		private Occurrence firstOccurrence = null;
		private Occurrence lastOccurrence = null;
		private IList<Occurrence> modifiedOccurrences = new List<Occurrence>();
		private IList<DeletedOccurrence> deletedOccurrences = new List<DeletedOccurrence>();
		/// <summary>
		/// The legacy meeting time zone and the separate start and end definitions come from three
		/// different elements. None of them is derived from the others, so any of them may be null
		/// while the rest are set.
		/// </summary>
		private TimeZone meetingTimeZone = null;
		private TimeZoneDefinition startTimeZone = null;
		private TimeZoneDefinition endTimeZone = null;
		/// <summary>
		/// A plain integer from the ConferenceType element, left unmapped.
		/// </summary>
		private int conferenceType = 0;
		private bool allowNewTimeProposal = false;
		private bool isOnlineMeeting = false;
		private string meetingWorkspaceUrl = null;
		private string netShowUrl = null;
		private EnhancedLocation enhancedLocation = null;
		private string joinOnlineMeetingUrl = null;
		private OnlineMeetingSettings onlineMeetingSettings = null;
		/// <summary>
		/// The three status fields below are not set by named elements. Only ExtendedProperty
		/// entries whose named id, property set and type all match fill them.
		/// </summary>
		private BusyStatus busyStatus = BusyStatus.None;
		private MeetingStatus meetingStatus = MeetingStatus.None;
		private ResponseStatus responseStatus = ResponseStatus.None;
		/// <summary>
		/// Has no initializer, so it reads false unless the matching Boolean extended property is
		/// present and non-empty.
		/// </summary>
		private bool isPrivate;
		/// <summary>
		/// Filled only from SystemTime extended properties in the Common set. These are separate
		/// from startTime and endTime, which come from the Start and End elements.
		/// </summary>
		private DateTime commonStartTime;
		private DateTime commonEndTime;
		private bool reminderOverrideDefault = false;
		private bool reminderPlaySound=false;
		private string reminderSoundFile = null;
		/// <summary>
		/// Starts at -1 rather than 0, so a label extended property whose value is 0 can be told
		/// apart from no property at all.
		/// </summary>
		private int label = -1;
		/// <summary>
		/// A string taken from an extended property. It is independent of the structured recurrence
		/// object, which is parsed from the Recurrence element.
		/// </summary>
		private string recurrencePattern = null;
		private DateTime recurrenceStart;
		private DateTime recurrenceEnd;
		/// <summary>
		/// Changed only by a non-empty PR_PRIORITY extended property; no named element sets it.
		/// </summary>
		private Priority priority = Priority.None;

        /// <summary>
        /// Being private, this constructor can't be called from outside the class. Other code in
        /// the assembly gets instances through the reader constructor.
        /// </summary>
        private MeetingRequest()
            : base()
        {
        }

        /// <summary>
        /// Internal, so only code in this assembly can build an instance from XML. The reader is
        /// used up by Parse: when the constructor returns, the reader sits on the closing
        /// MeetingRequest node or on the empty MeetingRequest element.
        /// </summary>
        internal MeetingRequest(XmlTextReader reader)
            : base()
        {            
            // Parse reads from whatever node the reader is on now. Each branch is tested against
            // that current node, so the caller must position the reader at or just before the
            // MeetingRequest start tag.
            Parse(reader);
        }

        /// <summary>
        /// Walks the XML stream forward once and fills fields as it goes. Each outer pass tests the
        /// current node against the known element names in the type namespace, then checks whether
        /// that node closes MeetingRequest, and only then calls Read. Elements with a matching
        /// local name in another namespace are ignored. Unknown elements are not skipped as a
        /// whole: Read steps into them node by node, so their children are tested against the same
        /// names.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {            
            // Ends only through the break below, when the reader stands on the MeetingRequest end
            // tag or on an empty MeetingRequest element. For an input that is just an empty
            // MeetingRequest element, the first pass matches nothing and breaks at once, leaving
            // every field at its default.
            while (true)
            {
                // The ItemId constructor gets the reader on the start tag together with the
                // element name. The same type is reused for AssociatedCalendarItemId and
                // ConversationId, each with its own name passed in.
                if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    itemId = new ItemId(reader,"ItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    parentId = new FolderId(reader, "ParentFolderId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // ReadString returns the element's text and consumes it, so the later Read
                    // moves past this element instead of reading the same text again as a separate
                    // node.
                    itemClass = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    subject = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    mimeContent = new MimeContent(reader);
                } 
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // Enum and number elements follow one pattern: read the text, and parse it
                    // only when it is non-empty. An empty element therefore keeps the field's
                    // default instead of passing an empty string to the parser.
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        sensitivity = EnumUtil.ParseSensitivity(value);
                    }                       
                }                
                else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    body = new Body(reader);
                }               
                else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // The inner loop walks the Attachments subtree. Only FileAttachment and
                    // ItemAttachment children are kept, in document order; other children are
                    // stepped over node by node.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == Constants.TypeNamespace)
                        {
                            // The attachment constructors read from the reader on the child's
                            // start tag. The inner loop's Read then continues from wherever that
                            // constructor left the reader.
                            AttachmentInfo fileAttachment = new FileAttachmentInfo(reader);
                            attachments.Add(fileAttachment);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == Constants.TypeNamespace)
                        {
                            AttachmentInfo itemAttachment = new ItemAttachmentInfo(reader);
                            attachments.Add(itemAttachment);
                        }

                        // This single test covers both shapes of the container. For an empty
                        // Attachments element, IsEmptyElement is true on the first pass and the
                        // loop stops with nothing added. For a filled one, it stops at the closing
                        // tag.
                        if (reader.LocalName == "Attachments" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        // After the break, control goes back to the outer loop on the Attachments
                        // end node. The outer end check fails there, because the name is not
                        // MeetingRequest, and the outer Read moves on.
                        reader.Read();
                    }
                }
				else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == Constants.TypeNamespace)
				{
					String value = reader.ReadString();

					if (value != null && value.Length > 0)
					{
						// int.Parse throws on anything that isn't a whole number in range. For
						// example, "2048" gives 2048, but "2147483648" raises OverflowException
						// and ends the whole constructor.
						size = int.Parse(value);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == Constants.TypeNamespace)
				{
					while (true)
					{
					    // Only String children are collected, in order, and duplicates are kept.
					    // For example, Categories holding String "Red" and String "Red" adds two
					    // entries.
					    if(reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == Constants.TypeNamespace)
					    {
						    String category = reader.ReadString();
						    categories.Add(category);
					    }

						// The categories list is appended to, not replaced. If a second Categories
						// element appeared, its strings would follow the first set.
						if(reader.LocalName == "Categories" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
					    {
						    break;
					    }

					    reader.Read();
					}
				}
                else if (reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        importance = EnumUtil.ParseImportance(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    // Unlike the boolean and enum branches, the date branches pass the text to
                    // Util.ParseDateTime without an emptiness check. What an empty value gives is
                    // left to that helper.
                    createdTime = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // Boolean.Parse accepts "true" or "false" in any letter case, with
                        // surrounding white space. "True" gives true, while "1" or "yes" throws
                        // FormatException and stops construction.
                        hasAttachments = Boolean.Parse(value);
                    }
                }                  
                else if (reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    culture = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    // ReminderDueBy goes into the base-type field reminderDueBy. The separate
                    // ReminderNextTime element has its own field, declared in this class.
                    reminderDueBy = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        reminderIsSet = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        reminderMinutesBeforeStart = int.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeReceived" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    receivedTime = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InReplyTo" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // InReplyTo is kept as plain text. The separate inReplyToId field is filled
                    // only from the PR_IN_REPLY_TO_ID extended property further down.
                    inReplyTo = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsSubmitted" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isSubmitted = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDraft" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isDraft = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsFromMe" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isFromMe = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsResend" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isResend = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsUnmodified" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isUnmodified = Boolean.Parse(value);
                    }
                }
				else if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == Constants.TypeNamespace)
				{
					while (true) 
					{
						// Each InternetMessageHeader child becomes one name and value pair.
						// Headers with the same name are all kept as separate entries, in document
						// order.
						if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeader" && reader.NamespaceURI == Constants.TypeNamespace) 
						{
							InternetMessageHeader inetMessageHeader = new InternetMessageHeader();							
							// The HeaderName attribute must be read before ReadString. ReadString
							// moves the reader off the start tag, and after that the element's
							// attributes can no longer be reached.
							inetMessageHeader.Name = reader.GetAttribute("HeaderName");
							inetMessageHeader.Value = reader.ReadString();														
							internetMessageHeaders.Add(inetMessageHeader);

						}

						if (reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)) 
						{
							break;
						}

						reader.Read();
					}
				} 
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeSent" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    sentTime = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseObjects" && reader.NamespaceURI == Constants.TypeNamespace)
				{
					// Each known response-object child is turned into its own ResponseItem subtype
					// and appended in document order. Children with other names are stepped over
					// without being recorded.
					while (true) 
					{
						if (reader.IsStartElement() && reader.LocalName == "AcceptItem" && reader.NamespaceURI == Constants.TypeNamespace) 
						{							
							ResponseItem responseItem = new AcceptItem(reader);
							responseItems.Add(responseItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "TentativelyAcceptItem" && reader.NamespaceURI == Constants.TypeNamespace) 
						{							
							ResponseItem responseItem = new TentativelyAcceptItem(reader);
							responseItems.Add(responseItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "DeclineItem" && reader.NamespaceURI == Constants.TypeNamespace) 
						{							
							ResponseItem responseItem = new DeclineItem(reader);
							responseItems.Add(responseItem);
						}						
						else if (reader.IsStartElement() && reader.LocalName == "ReplyToItem" && reader.NamespaceURI == Constants.TypeNamespace) 
						{							
							// The element name and the class name differ here: ReplyToItem builds
							// a ReplyItem, just as ReplyAllToItem builds a ReplyAllItem below.
							ResponseItem responseItem = new ReplyItem(reader);
							responseItems.Add(responseItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "ForwardItem" && reader.NamespaceURI == Constants.TypeNamespace) 
						{							
							ResponseItem responseItem = new ForwardItem(reader);
							responseItems.Add(responseItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "ReplyAllToItem" && reader.NamespaceURI == Constants.TypeNamespace) 
						{
                            ResponseItem responseItem = new ReplyAllItem(reader);
                            responseItems.Add(responseItem);
						}
						else if (reader.IsStartElement() && reader.LocalName == "CancelCalendarItem" && reader.NamespaceURI == Constants.TypeNamespace) 
						{                            
                            // CancelCalendarItem is stored as a CancelItem.
                            ResponseItem responseItem = new CancelItem(reader);
                            responseItems.Add(responseItem);  
						}
						else if (reader.IsStartElement() && reader.LocalName == "RemoveItem" && reader.NamespaceURI == Constants.TypeNamespace) 
						{
                            ResponseItem responseItem = new RemoveItem(reader);
                            responseItems.Add(responseItem); 
						}
						else if (reader.IsStartElement() && reader.LocalName == "SuppressReadReceipt" && reader.NamespaceURI == Constants.TypeNamespace) 
						{                            
                            ResponseItem responseItem = new SuppressReadReceipt(reader);
                            responseItems.Add(responseItem); 
						}
						else if (reader.IsStartElement() && reader.LocalName == "PostReplyItem" && reader.NamespaceURI == Constants.TypeNamespace) 
						{                            
                            ResponseItem responseItem = new PostReplyItem(reader);
                            responseItems.Add(responseItem); 
						}
						else if (reader.IsStartElement() && reader.LocalName == "AcceptSharingInvitation" && reader.NamespaceURI == Constants.TypeNamespace) 
						{							
							ResponseItem responseItem = new AcceptSharingInvitation(reader);
							responseItems.Add(responseItem);
						}

						// As with the other containers, an empty ResponseObjects element or its
						// closing tag ends the inner loop, and the outer loop resumes from that
						// node.
						if (reader.LocalName == "ResponseObjects" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)) 
						{
							break;
						}	
					
						reader.Read();
					}
				}
                else if (reader.IsStartElement() && reader.LocalName == "DisplayCc" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    displayCc = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayTo" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    displayTo = reader.ReadString();
                }                
                else if (reader.IsStartElement() && reader.LocalName == "Sender" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // Sender, From, ReceivedBy, ReceivedRepresenting and Organizer each become one
                    // Mailbox. A repeated element replaces the earlier one.
                    sender = new Mailbox(reader); 
                }
                else if (reader.IsStartElement() && reader.LocalName == "ToRecipients" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // The ToRecipients, CcRecipients, BccRecipients and ReplyTo loops share one
                    // shape. They differ only in which list the Mailbox children go into and which
                    // container name ends the loop.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Constants.TypeNamespace)
                        {
                            Mailbox recipient = new Mailbox(reader);
                            toRecipients.Add(recipient);
                        }

                        if (reader.LocalName == "ToRecipients" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "CcRecipients" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Constants.TypeNamespace)
                        {
                            Mailbox recipient = new Mailbox(reader);
                            ccRecipients.Add(recipient);
                        }

                        if (reader.LocalName == "CcRecipients" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BccRecipients" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Constants.TypeNamespace)
                        {
                            Mailbox recipient = new Mailbox(reader);
                            bccRecipients.Add(recipient);
                        }

                        if (reader.LocalName == "BccRecipients" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsReadReceiptRequested" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isReadReceiptRequested = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDeliveryReceiptRequested" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isDeliveryReceiptRequested = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationIndex" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // ConversationIndex is kept as the raw element text. No decoding is applied
                    // here.
                    conversationIndex = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationTopic" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    conversationTopic = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "From" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    from = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InternetMessageId" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    internetMessageId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsRead" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isRead = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsResponseRequested" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isResponseRequested = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "References" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    references = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReplyTo" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Constants.TypeNamespace)
                        {
                            // ReplyTo addresses go into the base-type list replyTo, separate from
                            // the To, Cc and Bcc recipient lists.
                            Mailbox mailbox = new Mailbox(reader);
                            replyTo.Add(mailbox);
                        }

                        if (reader.LocalName == "ReplyTo" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedBy" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    receivedBy = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedRepresenting" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    receivedRepresenting = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "AssociatedCalendarItemId" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // The calendar item linked to this request is stored in the base-type field
                    // appointmentId, using the same ItemId parser as ItemId and ConversationId.
                    appointmentId = new ItemId(reader, "AssociatedCalendarItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDelegated" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isDelegated = Boolean.Parse(value);
                    }
                }
				else if (reader.IsStartElement() && reader.LocalName == "IsOutOfDate" && reader.NamespaceURI == Constants.TypeNamespace)
				{
					String value = reader.ReadString();

					if (value != null && value.Length > 0)
					{
						isOutOfDate = Boolean.Parse(value);
					}
				} 
                else if (reader.IsStartElement() && reader.LocalName == "HasBeenProcessed" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        hasBeenProcessed = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseType" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // ResponseType fills the base-type responseType field. The MyResponseType
                        // element, handled further down, fills the separate myResponse field, so
                        // the two can hold different values.
                        responseType = EnumUtil.ParseResponseType(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "MeetingRequestType" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // Both MeetingRequestType and IntendedFreeBusyStatus are mapped through
                        // EnumUtil helpers. Any failure for an unknown name is left to those
                        // helpers.
                        type = EnumUtil.ParseMeetingRequestType(value);
                    }
                }            
                else if (reader.IsStartElement() && reader.LocalName == "IntendedFreeBusyStatus" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        intendedFreeBusyStatus = EnumUtil.ParseLegacyFreeBusy(value);
                    }
                }           
                else if (reader.IsStartElement() && reader.LocalName == "ChangeHighlights" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // ChangeHighlights is parsed as its own object from the start tag. It stays
                    // null when the element is absent.
                    changeHighlights = new ChangeHighlights(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderNextTime" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    reminderNextTime = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "StartWallClock" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    // StartWallClock and EndWallClock are stored apart from the Start and End
                    // values below. No conversion between them is done here.
                    startWallClock = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "EndWallClock" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    endWallClock = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "UID" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    uid = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "RecurrenceId" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    // RecurrenceId and DateTimeStamp go into base-type fields through the same
                    // date helper. UID is kept as plain text.
                    recurrenceId = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeStamp" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    dateTimeStamp = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Start" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    // Start and End fill startTime and endTime directly from the element text.
                    // These are independent of the Common-set start and end extended properties.
                    startTime = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "End" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    endTime = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "OriginalStart" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    originalStartTime = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAllDayEvent" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isAllDayEvent = Boolean.Parse(value);
                    }
                }                              
                else if (reader.IsStartElement() && reader.LocalName == "LegacyFreeBusyStatus" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // IntendedFreeBusyStatus and LegacyFreeBusyStatus share the
                        // ParseLegacyFreeBusy mapping but fill separate fields.
                        legacyFreeBusyStatus = EnumUtil.ParseLegacyFreeBusy(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Location" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // Location is kept as a plain string. The structured EnhancedLocation element
                    // is parsed into its own object further down.
                    location = reader.ReadString();
                }                
                else if (reader.IsStartElement() && reader.LocalName == "When" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    when = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsMeeting" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isMeeting = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsCancelled" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isCancelled = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsRecurring" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isRecurring = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "MeetingRequestWasSent" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        meetingRequestWasSent = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsResponseRequested" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isResponseRequested = Boolean.Parse(value);
                    }
                }                                  
                else if (reader.IsStartElement() && reader.LocalName == "CalendarItemType" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // The CalendarItemType element fills the field named instanceType; the
                        // element name and the field name differ.
                        instanceType = EnumUtil.ParseInstanceType(value);
                    }
                }               
				else if (reader.IsStartElement() && reader.LocalName == "MyResponseType" && reader.NamespaceURI == Constants.TypeNamespace)
				{
					String value = reader.ReadString();

					if (value != null && value.Length > 0)
					{
						myResponse = EnumUtil.ParseResponseType(value);
					}
				}
                else if (reader.IsStartElement() && reader.LocalName == "Organizer" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    organizer = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "RequiredAttendees" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    while (true)
                    {
                        // Only Attendee children are kept. The required, optional and resource
                        // loops are the same except for the target list and the container name
                        // that ends them.
                        if (reader.IsStartElement() && reader.LocalName == "Attendee" && reader.NamespaceURI == Constants.TypeNamespace)
                        {
                            Attendee requiredAttendee = new Attendee(reader);
                            requiredAttendees.Add(requiredAttendee);
                        }

                        if (reader.LocalName == "RequiredAttendees" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "OptionalAttendees" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Attendee" && reader.NamespaceURI == Constants.TypeNamespace)
                        {
                            Attendee optionalAttendee = new Attendee(reader);
                            optionalAttendees.Add(optionalAttendee);
                        }

                        if (reader.LocalName == "OptionalAttendees" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }                                                
                else if (reader.IsStartElement() && reader.LocalName == "Resources" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Attendee" && reader.NamespaceURI == Constants.TypeNamespace)
                        {
                            Attendee resource = new Attendee(reader);
                            resources.Add(resource);
                        }

                        if (reader.LocalName == "Resources" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }                                               
                else if (reader.IsStartElement() && reader.LocalName == "ConflictingMeetings" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    while (true)
                    {
                        // Each CalendarItem child is parsed as a full Appointment from its start
                        // tag and added to the conflicting list. The adjacent-meetings loop below
                        // does the same for AdjacentMeetings.
                        if (reader.IsStartElement() && reader.LocalName == "CalendarItem" && reader.NamespaceURI == Constants.TypeNamespace)
                        {
                            Appointment conflictingMeeting = new Appointment(reader);
                            conflictingMeetings.Add(conflictingMeeting);
                        }

                        if (reader.LocalName == "ConflictingMeetings" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "AdjacentMeetings" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "CalendarItem" && reader.NamespaceURI == Constants.TypeNamespace)
                        {
                            Appointment adjacentMeeting = new Appointment(reader);
                            adjacentMeetings.Add(adjacentMeeting);
                        }

                        if (reader.LocalName == "AdjacentMeetings" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConflictingMeetingCount" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // The count is taken straight from the element text; an empty element
                        // keeps 0. For example, "2" gives 2 whether or not two CalendarItem
                        // children were also sent.
                        conflictingMeetingCount = int.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "AdjacentMeetingCount" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        adjacentMeetingCount = int.Parse(value);
                    }
                }                   
                else if (reader.IsStartElement() && reader.LocalName == "Duration" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    duration = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "TimeZone" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    timeZone = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "AppointmentReplyTime" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    replyTime = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "AppointmentSequenceNumber" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // AppointmentSequenceNumber and AppointmentState are plain integers with
                        // the same empty check. Non-numeric text throws from int.Parse.
                        sequenceNumber = int.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "AppointmentState" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        state = int.Parse(value);
                    }
                }                                                
                else if (reader.IsStartElement() && reader.LocalName == "Recurrence" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // Recurrence is parsed into an object from its start tag and stays null for a
                    // single meeting that has no Recurrence element.
                    recurrence = new Recurrence(reader);                    
                }                           
                else if (reader.IsStartElement() && reader.LocalName == "FirstOccurrence" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // The Occurrence type is reused for FirstOccurrence, LastOccurrence and each
                    // modified occurrence, each time with the element name passed in.
                    firstOccurrence = new Occurrence(reader,"FirstOccurrence");
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastOccurrence" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    lastOccurrence = new Occurrence(reader,"LastOccurrence");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ModifiedOccurrences" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Occurrence" && reader.NamespaceURI == Constants.TypeNamespace)
                        {
                            // Modified occurrences are collected from Occurrence children only, in
                            // document order.
                            Occurrence modifiedOccurrence = new Occurrence(reader,"Occurrence");
                            modifiedOccurrences.Add(modifiedOccurrence);
                        }

                        if (reader.LocalName == "ModifiedOccurrences" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DeletedOccurrences" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "DeletedOccurrence" && reader.NamespaceURI == Constants.TypeNamespace)
                        {
                            // Deleted occurrences use their own DeletedOccurrence type, filled
                            // from DeletedOccurrence children of the container.
                            DeletedOccurrence deletedOccurrence = new DeletedOccurrence(reader);
                            deletedOccurrences.Add(deletedOccurrence);
                        }

                        if (reader.LocalName == "DeletedOccurrences" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "MeetingTimeZone" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // MeetingTimeZone builds a TimeZone object. StartTimeZone and EndTimeZone
                    // build TimeZoneDefinition objects, again with the element name passed in.
                    meetingTimeZone = new TimeZone(reader);
                }                
                else if (reader.IsStartElement() && reader.LocalName == "StartTimeZone" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    startTimeZone = new TimeZoneDefinition(reader, "StartTimeZone");
                }
                else if (reader.IsStartElement() && reader.LocalName == "EndTimeZone" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    endTimeZone = new TimeZoneDefinition(reader, "EndTimeZone");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConferenceType" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // ConferenceType, AllowNewTimeProposal and IsOnlineMeeting follow the
                        // parse-if-non-empty pattern, so a missing or empty element keeps 0 or
                        // false.
                        conferenceType = int.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "AllowNewTimeProposal" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        allowNewTimeProposal = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsOnlineMeeting" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isOnlineMeeting = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "MeetingWorkspaceUrl" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // MeetingWorkspaceUrl, NetShowUrl and JoinOnlineMeetingUrl are stored as raw
                    // strings; nothing checks that they are well-formed URIs.
                    meetingWorkspaceUrl = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "NetShowUrl" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    netShowUrl = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "EnhancedLocation" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // EnhancedLocation and OnlineMeetingSettings are parsed as objects and stay
                    // null when absent.
                    enhancedLocation = new EnhancedLocation(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "JoinOnlineMeetingUrl" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    joinOnlineMeetingUrl = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "OnlineMeetingSettings" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    onlineMeetingSettings = new OnlineMeetingSettings(reader);
                }                       
                else if (reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isAssociated = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "WebClientEditFormQueryString" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // WebClientEditFormQueryString and WebClientReadFormQueryString are stored as
                    // the raw text the server sent.
                    webClientEditFormQueryString = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "WebClientReadFormQueryString" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    webClientReadFormQueryString = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationId" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    conversationId = new ItemId(reader,"ConversationId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    storeEntryId = reader.ReadString();
                }                
                else if (reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    uniqueBody = new Body(reader, "UniqueBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    effectiveRights = new EffectiveRights(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedName" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // The LastModifiedName element fills the base-type field lastModifierName; the
                    // two names differ.
                    lastModifierName = reader.ReadString();
                }               
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    lastModifiedTime = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Flag" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    flag = new Flag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InstanceKey" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    instanceKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // PolicyTag fills retentionTag and ArchiveTag fills archiveTag. Both use the
                    // RetentionTag parser.
                    retentionTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    archiveTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();
                    retentionDate = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    preview = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // NextPredictedAction and GroupingAction share the
                        // ParsePredictedMessageAction mapping but fill separate fields.
                        nextPredictedAction = EnumUtil.ParsePredictedMessageAction(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        groupingAction = EnumUtil.ParsePredictedMessageAction(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        blockStatus = Boolean.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        hasBlockedImages = Boolean.Parse(value);
                    }
                }                
                else if (reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // TextBody and UniqueBody reuse the Body parser with their own element names.
                    // The main Body element uses the overload without a name.
                    textBody = new Body(reader, "TextBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    String value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // IconIndex maps the text through EnumUtil.ParseIconIndex when it is
                        // non-empty.
                        iconIndex = EnumUtil.ParseIconIndex(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == Constants.TypeNamespace)
                {
                    // Each extended property is parsed once from its start tag. Its PropertyPath
                    // then decides which typed field, if any, it fills before the property is
                    // added to the general list.
                    ExtendedProperty extendedProperty = new ExtendedProperty(reader);

                    // Only two path kinds are checked: a PropertyTag, matched by tag and type, and
                    // a PropertyId, matched by id, property set and type. Any other path kind goes
                    // straight to the general list.
                    if (extendedProperty.PropertyPath is PropertyTag)
                    {
                        PropertyTag propertyTag = (PropertyTag)extendedProperty.PropertyPath;

                        // Both Tag and Type must match the known constant. A property with the
                        // right tag but a different type fills no typed field and is only kept in
                        // the list.
                        if (propertyTag.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag && propertyTag.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type)
                        {
                            displayName = extendedProperty.Value;
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_ENTRYID.Tag && propertyTag.Type == MapiPropertyTag.PR_ENTRYID.Type)
                        {
                            entryId = extendedProperty.Value;
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && propertyTag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
                        {
                            searchKey = extendedProperty.Value;
                        }                        
                        else if (propertyTag.Tag == MapiPropertyTag.PR_HTML.Tag && propertyTag.Type == MapiPropertyTag.PR_HTML.Type)
                        {
                            // This depends on order. If a Body element of type Html was parsed
                            // earlier in the stream, its text wins and the property's value is
                            // ignored. If Body comes after this property, or is not Html, the
                            // property's value is decoded instead.
                            if (body != null && body.Type == BodyType.Html)
                            {
                                bodyHtmlText = body.Text;
                            }
                            else
                            {
                                String value = extendedProperty.Value;                                                                

                                if (value != null && value.Length > 0)
                                {
                                    // The value is treated as Base64 and the bytes are read as
                                    // UTF-8. Text that is not valid Base64 makes
                                    // Convert.FromBase64String throw FormatException, which ends
                                    // the constructor.
                                    byte[] temp = Convert.FromBase64String(value);
                                    bodyHtmlText = Encoding.UTF8.GetString(temp, 0, temp.Length);                                    
                                }
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_BODY.Tag && propertyTag.Type == MapiPropertyTag.PR_BODY.Type)
                        {
                            bodyPlainText = extendedProperty.Value;
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_COMMENT.Tag && propertyTag.Type == MapiPropertyTag.PR_COMMENT.Type)
                        {
                            comment = extendedProperty.Value;
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_LAST_VERB_EXECUTED.Tag && propertyTag.Type == MapiPropertyTag.PR_LAST_VERB_EXECUTED.Type)
                        {
                            String value = extendedProperty.Value;

                            if (value != null && value.Length > 0)
                            {
                                // PR_LAST_VERB_EXECUTED is mapped through EnumUtil only when the
                                // value is non-empty; otherwise lastVerbExecuted keeps its
                                // default.
                                lastVerbExecuted = EnumUtil.ParseLastVerbExecuted(value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_MESSAGE_FLAGS.Tag && propertyTag.Type == MapiPropertyTag.PR_MESSAGE_FLAGS.Type)
                        {
                            String value = extendedProperty.Value;

                            if (value != null && value.Length > 0)
                            {
                                // The flags arrive as decimal text and are parsed as an unsigned
                                // integer before being mapped. A negative or non-numeric value
                                // makes uint.Parse throw.
                                uint flags = uint.Parse(value);
                                messageFlags = EnumUtil.ParseMessageFlag(flags);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_IN_REPLY_TO_ID.Tag && propertyTag.Type == MapiPropertyTag.PR_IN_REPLY_TO_ID.Type)
                        {
                            inReplyToId = extendedProperty.Value;
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_FLAG_STATUS.Tag && propertyTag.Type == MapiPropertyTag.PR_FLAG_STATUS.Type)
                        {
                            String value = extendedProperty.Value;

                            if (value != null && value.Length > 0)
                            {
                                flagStatus = EnumUtil.ParseFlagStatus(value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_FLAG_ICON.Tag && propertyTag.Type == MapiPropertyTag.PR_FLAG_ICON.Type)
                        {
                            String value = extendedProperty.Value;

                            if (value != null && value.Length > 0)
                            {
                                flagIcon = EnumUtil.ParseFlagIcon(value);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_FLAG_COMPLETE.Tag && propertyTag.Type == MapiPropertyTag.PR_FLAG_COMPLETE.Type)
                        {
                            String value = extendedProperty.Value;
                            // The three time-valued tags, PR_FLAG_COMPLETE,
                            // PR_DEFERRED_DELIVERY_TIME and PR_DEFERRED_SEND_TIME, go through
                            // Util.ParseDateTime with no emptiness check, matching the date
                            // elements above.
                            flagCompleteTime = Util.ParseDateTime(value);
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME.Tag && propertyTag.Type == MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME.Type)
                        {
                            String value = extendedProperty.Value;
                            deferredDeliveryTime = Util.ParseDateTime(value);
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_DEFERRED_SEND_TIME.Tag && propertyTag.Type == MapiPropertyTag.PR_DEFERRED_SEND_TIME.Type)
                        {
                            String value = extendedProperty.Value;
                            deferredSendTime = Util.ParseDateTime(value);
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_PRIORITY.Tag && propertyTag.Type == MapiPropertyTag.PR_PRIORITY.Type &&
                                 extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                        {
                            priority = EnumUtil.ParsePriority(extendedProperty.Value);
                        }
                    }
                    else if (extendedProperty.PropertyPath is PropertyId)
                    {
                        PropertyId propertyId = (PropertyId)extendedProperty.PropertyPath;
                        
                        // Named ids are matched on id, property set and MAPI type together. The
                        // same id under a different set or type fills nothing and is only kept in
                        // the list.
                        if (propertyId.Id == 0x8506 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.Boolean)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                // Boolean.Parse on the property text gives the privacy flag. An
                                // empty value leaves isPrivate false.
                                isPrivate = Boolean.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyId.Id == 0x8205 && propertyId.Set == StandardPropertySet.Appointment && propertyId.Type == MapiPropertyType.Integer)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                // The three Integer properties in the Appointment set are each
                                // mapped by their own EnumUtil helper, and only when the value is
                                // non-empty.
                                busyStatus = EnumUtil.ParseBusyStatus(extendedProperty.Value);
                            }                            
                        }
                        else if (propertyId.Id == 0x8218 && propertyId.Set == StandardPropertySet.Appointment && propertyId.Type == MapiPropertyType.Integer)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                responseStatus = EnumUtil.ParseResponseStatus(extendedProperty.Value);
                            }
                        }                        
                        else if (propertyId.Id == 0x8217 && propertyId.Set == StandardPropertySet.Appointment && propertyId.Type == MapiPropertyType.Integer)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                meetingStatus = EnumUtil.ParseMeetingStatus(extendedProperty.Value);
                            }
                        }                      
                        else if (propertyId.Id == 0x8516 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.SystemTime)
                        {
                            // The Common-set start and end times are parsed directly, with no
                            // emptiness check, into fields separate from startTime and endTime.
                            commonStartTime = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (propertyId.Id == 0x8517 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.SystemTime)
                        {
                            commonEndTime = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (propertyId.Id == 0x851C && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.Boolean)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                reminderOverrideDefault = Boolean.Parse(extendedProperty.Value);
                            }
                        }                                          
                        else if (propertyId.Id == 0x851E && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.Boolean)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                reminderPlaySound = Boolean.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyId.Id == 0x851F && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.String)
                        {
                            // The sound-file path is copied as-is from a String-typed property;
                            // nothing checks that it points to an existing file.
                            reminderSoundFile = extendedProperty.Value;
                        }                         
                        else if (propertyId.Id == 0x8214 && propertyId.Set == StandardPropertySet.Appointment && propertyId.Type == MapiPropertyType.Integer)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                // label changes from -1 only here. For example, a value of "3"
                                // gives 3, while text that is not a number throws from int.Parse.
                                label = int.Parse(extendedProperty.Value);
                            }                            
                        }
                        else if (propertyId.Id == 0x8232 && propertyId.Set == StandardPropertySet.Appointment && propertyId.Type == MapiPropertyType.String)
                        {
                            recurrencePattern = extendedProperty.Value;
                        }
                        else if (propertyId.Id == 0x8235 && propertyId.Set == StandardPropertySet.Appointment && propertyId.Type == MapiPropertyType.SystemTime)
                        {
                            // The recurrence start and end times come from SystemTime properties
                            // in the Appointment set and are independent of the Recurrence object
                            // and the occurrence fields.
                            recurrenceStart = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (propertyId.Id == 0x8236 && propertyId.Set == StandardPropertySet.Appointment && propertyId.Type == MapiPropertyType.SystemTime)
                        {
                            recurrenceEnd = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (propertyId.Id == 0x8530 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.String)
                        {
                            // flagRequest is copied as plain text from a String property in the
                            // Common set.
                            flagRequest = extendedProperty.Value;
                        }
                        else if (propertyId.Id == 0x8514 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.Boolean &&
                                 extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                        {
                            hideAttachments = Boolean.Parse(extendedProperty.Value);
                        }
                    }

                    // Every extended property is appended, including those that have just filled a
                    // typed field. The list therefore holds the complete set in document order,
                    // and the typed fields are a convenience on top of it.
                    extendedProperties.Add(extendedProperty);
                } 
                
                // This outer check runs on every node, including the container end tags where the
                // inner loops stop. Only a MeetingRequest end tag, or an empty MeetingRequest
                // element, in the type namespace stops parsing.
                if (reader.LocalName == "MeetingRequest" && reader.NamespaceURI == Constants.TypeNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                // The advance happens only after the end check, so the closing MeetingRequest node
                // is never read past. The reader is left there for the caller.
                reader.Read();
            }
        }

		/// <summary>
		/// The meeting request type property.
		/// </summary>
		public MeetingRequestType Type
		{
			get
			{
				// Returns None when the request had no non-empty MeetingRequestType element.
				return type;
			}
		}

		/// <summary>
		/// The IntendedFreeBusyStatus element is used in meeting request, meeting response, and meeting cancellation messages. 
		/// This property indicates the free/busy status that the meeting organizer is sending to each invited recipient who 
		/// has responded with new time suggestions for the meeting. The attribute is required.
		/// </summary>
		public LegacyFreeBusy IntendedFreeBusyStatus
		{
			get
			{
				// Returns None when IntendedFreeBusyStatus was absent or empty.
				return intendedFreeBusyStatus;
			}
		}

		/// <summary>
		/// The change highlights property in meeting request, response, and cancellation messages.
		/// </summary>	
		public ChangeHighlights ChangeHighlights
		{
			get
			{
				// Null when no ChangeHighlights element was present.
				return changeHighlights;
			}
		}

		/// <summary>
		/// The next reminder time property.
		/// </summary>
		public DateTime ReminderNextTime 
		{
			get 
			{ 
				// DateTime.MinValue means no ReminderNextTime element was read.
				return reminderNextTime;
			} 
		}

		/// <summary>
		/// The wall clock time must match the start time for the occurrence, expressed in the event time zone, 
		/// not the zone of the recipient's mailbox.
		/// </summary>
		public DateTime StartWallClock 
		{
			get 
			{ 
				// DateTime.MinValue when the StartWallClock element was absent.
				return startWallClock;
			} 
		}

		/// <summary>
		/// The wall clock time must match the end time for the occurrence, expressed in the event time zone, 
		/// not the zone of the recipient's mailbox.
		/// </summary>
		public DateTime EndWallClock 
		{
			get 
			{ 
				return endWallClock;
			} 
		}

		/// <summary>
		/// The start time property
		/// </summary>
		public DateTime StartTime 
		{
			get 
			{ 
				// Taken from the Start element; DateTime.MinValue if it was missing.
				return startTime;
			} 
		}

		/// <summary>
		/// The end time property.
		/// </summary>
		public DateTime EndTime 
		{
			get 
			{ 
				return endTime; 
			} 
		}

		/// <summary>
		/// The OriginalStart Start element is used to identify the original start time of the exception.
		/// </summary>
		public DateTime OriginalStartTime 
		{
			get 
			{ 
				// DateTime.MinValue when no OriginalStart element was present.
				return originalStartTime; 
			} 
		}

		/// <summary>
		/// Indicates whether the event is an all-day event.
		/// </summary>
		public bool IsAllDayEvent 
		{
			get 
			{ 
				return isAllDayEvent;
			} 
		}

		/// <summary>
		/// Specifies the free/busy status of the appointment for display in a shared calendar. 
		/// </summary>
		public LegacyFreeBusy LegacyFreeBusyStatus 
		{
			get 
			{ 
				return legacyFreeBusyStatus;
			} 
		}

		/// <summary>
		/// The location property.
		/// </summary>
		public string Location 
		{
			get 
			{ 
				// Null when the request had no Location element; an empty element gives an empty
				// string.
				return location;
			} 
		}

		/// <summary>
		/// The when property.
		/// </summary>
		public string When 
		{
			get 
			{ 
				// The When element's text, as sent; null if the element was absent.
				return when; 
			} 
		}

		/// <summary>
		/// The value of IsMeeting is always true in the user's calendar for received meeting requests and received meeting 
		/// responses. In all other circumstances and in all other item types, this property is false (meeting request depends on context).
		/// </summary>
		public bool IsMeeting 
		{
			get 
			{ 
				return isMeeting; 
			} 
		}

		/// <summary>
		/// Indicates whether the appointment has been cancelled.
		/// </summary>
		public bool IsCancelled 
		{
			get 
			{ 
				return isCancelled; 
			} 
		}

		/// <summary>
		/// Indicates whether the appointment is a recurring appointment.
		/// </summary>
		public bool IsRecurring 
		{
			get 
			{ 
				return isRecurring; 
			} 
		}

		/// <summary>
		/// Indicates whether a meeting request was previously sent for the appointment.
		/// </summary>
		public bool MeetingRequestWasSent 
		{
			get 
			{ 
				return meetingRequestWasSent; 
			}
		}

		/// <summary>
		/// This property indicates whether the meeting object the request or response refers to is a single appointment, a 
		/// recurring appointment, or an occurrence or exception within a recurring appointment.
		/// </summary>
		public InstanceType InstanceType 
		{
			get 
			{ 
				// Comes from the CalendarItemType element; None if it was absent.
				return instanceType; 
			}
		}

		/// <summary>
		/// The value of MyResponseType is always Organizer in the user's calendar for received meeting requests and received meeting 
		/// responses. In all other circumstances and in all other object types, the property is None (meeting request depends on context).
		/// </summary>
		public ResponseType MyResponse 
		{
			get 
			{ 
				// Filled from the MyResponseType element, not from ResponseType, which goes to a
				// base-type field.
				return myResponse;
			} 
		}

		/// <summary>
		/// Indicates the current user that is recorded as the organizer of the meeting. This is the user who sent the meeting request and who 
		/// appears on the client user interface (UI) with an icon that indicates the requested appointment is a meeting.
		/// </summary>
		public Mailbox Organizer 
		{
			get 
			{ 
				// Null when no Organizer element was parsed.
				return organizer;
			} 
		}

        /// <summary>
        /// The list of required attendees.
        /// </summary>
		public IList<Attendee> RequiredAttendees
		{
			get
			{
				// Returns the object's own list, not a copy, so changes a caller makes to it are
				// seen by every later reader of this property.
				return requiredAttendees;
			}
		}

        /// <summary>
        /// The list of optional attendees.
        /// </summary>
        public IList<Attendee> OptionalAttendees 
		{
			get 
			{ 
				return optionalAttendees;
			} 
		}

        /// <summary>
        /// The list of resources requested for the current appointment.
        /// </summary>
		public IList<Attendee> Resources 
		{
			get 
			{ 
				// The same live list Parse filled from the Resources container; empty, not null,
				// when none were sent.
				return resources;
			} 
		}

		/// <summary>
		/// The count of meetings that overlap the appointment. A meeting is considered to conflict with an appointment if the free/busy status of 
		///    the user is Busy or OOF at any time during the meeting.
		/// </summary>
		public int ConflictingMeetingCount 
		{
			get 
			{ 
				// The server's count as sent, which may differ from ConflictingMeetings.Count.
				return conflictingMeetingCount;
			} 
		}

		/// <summary>
		/// The count of meetings that are adjacent to the start or end time of the appointment. An adjacent meeting is one that occurs in the 
		///   user's calendar and is within 24 hours of the start or end time.
		/// </summary>
		public int AdjacentMeetingCount 
		{
			get 
			{ 
				return adjacentMeetingCount;
			} 
		}

		/// <summary>
		/// The list of conflicting meetings in the user's calendar.
		/// </summary>
		public IList<Item> ConflictingMeetings 
		{
			get 
			{ 
				// Holds Appointment objects typed as Item; callers can cast the entries to reach
				// the calendar fields.
				return conflictingMeetings;
			} 
		}

		/// <summary>
		/// The list of adjacent meetings in the user's calendar.
		/// </summary>
		public IList<Item> AdjacentMeetings 
		{
			get 
			{ 
				return adjacentMeetings; 
			} 
		}

		/// <summary>
		/// The length of the appointment.
		/// </summary>
		public string Duration 
		{
			get 
			{ 
				// The raw Duration text; callers must parse it themselves if they need a time
				// span.
				return duration;
			} 
		}

		/// <summary>
		/// The appointment's time zone. The display name of the time zone follows the following format: (offset from UTC) City, Country/Region. 
		/// For example, the time zone for Central Time is displayed as (UTC-06:00) Central Time (US & Canada).
		/// </summary>
		public string TimeZone 
		{
			get 
			{ 
				// The plain TimeZone element text, separate from the MeetingTimeZone,
				// StartTimeZone and EndTimeZone objects.
				return timeZone;
			} 
		}

		/// <summary>
		/// Represents the time at which the appointment reply was received from an attendee.
		/// </summary>
		public DateTime ReplyTime 
		{
			get 
			{ 
				return replyTime; 
			} 
		}

		/// <summary>
		/// The version number of the appointment.
		/// </summary>
		public int SequenceNumber 
		{
			get 
			{ 
				// 0 when the AppointmentSequenceNumber element was absent or empty.
				return sequenceNumber;
			} 
		}

		/// <summary>
		/// Represents whether the appointment is new, has been sent, received, cancelled, or corresponds to a meeting.
		/// </summary>
		public int State 
		{
			get 
			{ 
				// The raw AppointmentState integer, with no enum mapping applied.
				return state; 
			} 
		}

		/// <summary>
		/// Represents the recurrence pattern for a recurring meeting. Describes a pattern that defines occurrences and any recurring exceptions 
		/// to those occurrences.
		/// </summary>
		public Recurrence Recurrence
		{
			get 
			{ 
				// Null unless a Recurrence element was parsed.
				return recurrence; 
			}
		}

		/// <summary>
		/// Represents the first instance of the entry in a recurring calendar item.
		/// </summary>
		public Occurrence FirstOccurrence 
		{
			get 
			{ 
				return firstOccurrence; 
			}
		}

		/// <summary>
		/// Represents the last instance of the entry in a recurring calendar item.
		/// </summary>
		public Occurrence LastOccurrence 
		{
			get 
			{ 
				return lastOccurrence; 
			}
		}

		/// <summary>
		/// Represents the exceptions in the ModifiedEvent series that are different from the regular ModifiedEvent series defined by the recurrence 
		/// pattern. An exception can be calendar item that have been modified or have additional meeting requests.
		/// </summary>
		public IList<Occurrence> ModifiedOccurrences 
		{
			get 
			{ 
				// The live list of Occurrence objects from ModifiedOccurrences, in document order.
				return modifiedOccurrences;
			}
		}

		/// <summary>
		/// Represents the occurrences that are deleted from a regular recurrence series.
		/// </summary>
		public IList<DeletedOccurrence> DeletedOccurrences 
		{
			get 
			{ 
				return deletedOccurrences;
			}
		}

		/// <summary>
		/// Represents the specified time zone data that are required to adjust the appointment start time and the appointment end time. 
		/// If a meeting occurs between North America and Europe, the meeting time is adjusted based on the geographic location.
		/// </summary>
		public TimeZone MeetingTimeZone 
		{
			get 
			{ 
				// Null unless a MeetingTimeZone element was present.
				return meetingTimeZone;
			} 
		}

		/// <summary>
		/// Represents the time zone that is associated with the StartTime element.
		/// </summary>
		public TimeZoneDefinition StartTimeZone 
		{
			get 
			{ 
				return startTimeZone;
			} 
		}

		/// <summary>
		/// Represents the time zone that is associated with the EndTime element.
		/// </summary>
		public TimeZoneDefinition EndTimeZone 
		{
			get 
			{ 
				return endTimeZone;
			} 
		}

		/// <summary>
		/// The conference type property.
		/// </summary>
		public int ConferenceType 
		{
			get 
			{ 
				// 0 when ConferenceType was absent or empty.
				return conferenceType;
			}
		}

		/// <summary>
		/// Indicates whether the attendee is permitted to propose a new time for a meeting.
		/// </summary>
		public bool AllowNewTimeProposal 
		{
			get 
			{ 
				return allowNewTimeProposal;
			} 
		}

		/// <summary>
		/// Indicates whether the calendar item represents an online meeting.
		/// </summary>
		public bool IsOnlineMeeting 
		{
			get 
			{ 
				return isOnlineMeeting;
			} 
		}

		/// <summary>
		/// Specifies the URL of the online meeting workspace URL.
		/// </summary>
		public string MeetingWorkspaceUrl 
		{
			get 
			{ 
				return meetingWorkspaceUrl;
			}
		}

		/// <summary>
		/// Specifies the NetShow URL of the online meeting.
		/// </summary>
		public string NetShowUrl 
		{
			get 
			{ 
				return netShowUrl; 
			} 
		}

		/// <summary>
		/// Specifies the physical location of the online meeting.
		/// </summary>
		public EnhancedLocation EnhancedLocation 
		{
			get 
			{ 
				return enhancedLocation;
			}
		}

		/// <summary>
		/// Specifies the URL of a Microsoft Exchange resource for a Microsoft Lync client.
		/// </summary>
		public string JoinOnlineMeetingUrl 
		{
			get 
			{ 
				return joinOnlineMeetingUrl; 
			} 
		}

		/// <summary>
		/// Specifies rights and permissions for an online meeting, such as the role if an attendee, 
		/// including access to the public switched telephone network (PSTN).
		/// </summary>
		public OnlineMeetingSettings OnlineMeetingSettings 
		{
			get 
			{ 
				return onlineMeetingSettings; 
			} 
		}

		/// <summary>
		/// Represents a personal calendar appointment or meeting as it appears in the time grid.
		/// </summary>
		public BusyStatus BusyStatus 
		{
			get 
			{ 
				// Set only from the matching Integer extended property in the Appointment set;
				// otherwise None.
				return busyStatus;
			} 
		}

		/// <summary>
		/// Represents the meeting status of the calendar item.
		/// </summary>
		public MeetingStatus MeetingStatus 
		{
			get 
			{ 
				// Set only from its extended property; None when that property was not returned.
				return meetingStatus; 
			} 
		}

		/// <summary>
		/// Enumerates the possible states of a meeting response or of a recipient who has received a meeting request.
		/// </summary>
		public ResponseStatus ResponseStatus 
		{
			get 
			{ 
				return responseStatus; 
			} 
		}

		/// <summary>
		/// Indicates whether the calendar item is private.
		/// </summary>
		public bool IsPrivate 
		{
			get 
			{ 
				// False both when the Boolean extended property was absent and when it was present
				// and false; the two cases can't be told apart here.
				return isPrivate;
			} 
		}

		/// <summary>
		/// Represents a range of time for a meeting.
		/// </summary>
		public DateTime CommonStartTime 
		{
			get 
			{ 
				// DateTime.MinValue unless the Common-set SystemTime property was returned.
				return commonStartTime; 
			} 
		}

		/// <summary>
		/// Represents a range of time for a meeting.
		/// </summary>
		public DateTime CommonEndTime 
		{
			get 
			{ 
				return commonEndTime;
			} 
		}

		/// <summary>
		/// Indicates whether to override the default reminder setting.
		/// </summary>
		public bool ReminderOverrideDefault 
		{
			get 
			{ 
				return reminderOverrideDefault;
			} 
		}

		/// <summary>
		/// Indicates whether to play a sound when the reminder displays.
		/// </summary>
		public bool ReminderPlaySound 
		{
			get 
			{ 
				return reminderPlaySound;
			} 
		}

		/// <summary>
		/// Represents the path to a sound file to play when the reminder is triggered.
		/// </summary>
		public string ReminderSoundFile 
		{
			get 
			{ 
				// Null unless the matching String extended property was present.
				return reminderSoundFile;
			} 
		}

		/// <summary>
		/// Represents a label that is associated with a calendar item.
		/// </summary>
		public int Label 
		{
			get 
			{ 
				// -1 means no label property was returned; any other value is the property's
				// integer as sent.
				return label;
			} 
		}

		/// <summary>
		/// Represents the recurrence pattern for the calendaring entry as a human-readable string.
		/// </summary>
		public string RecurrencePattern 
		{
			get 
			{ 
				// Text from an extended property, independent of the structured Recurrence object.
				return recurrencePattern;
			} 
		}

		/// <summary>
		/// Represents the first occurrence of a series of appointments.
		/// </summary>
		public DateTime RecurrenceStart 
		{
			get 
			{ 
				// DateTime.MinValue unless the Appointment-set SystemTime property was returned.
				return recurrenceStart; 
			}
		}

		/// <summary>
		/// Represents the last occurrence of a series of appointments.
		/// </summary>
		public DateTime RecurrenceEnd 
		{
			get 
			{ 
				return recurrenceEnd; 
			} 
		}

		/// <summary>
		/// Specifies the priority property. Priority values lesser than 0 indicate low-priority items, priority 0 
		/// indicate the default level, and priority values greater than zero indicate high-priority items.
		/// </summary>
		public Priority Priority 
		{
			get 
			{ 
				// None unless a non-empty PR_PRIORITY extended property was parsed.
				return priority;
			} 
		}
	}	
}
