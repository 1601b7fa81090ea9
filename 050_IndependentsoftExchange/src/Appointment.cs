/*
 * Converts a calendar item between EWS XML and an object. Parse walks an XmlTextReader through one
 * CalendarItem element, matching each child by local name in the types namespace and filling
 * fields declared here or inherited from Item. ToCreateXml builds a t:CalendarItem XML string back
 * from those fields. Extended properties pass both ways: Parse copies selected ones into typed
 * fields, notes in parsedTypedProperties the ones ToCreateXml rebuilds from those fields, and
 * keeps every one in the inherited list, so ToCreateXml can write the typed fields and then skip
 * the noted list entries instead of writing them twice. Unset values are marked by sentinels
 * (DateTime.MinValue, None enum members, -1, 0, null) that ToCreateXml checks before writing
 * anything. Nested CalendarItem elements under conflicting and adjacent meetings are read by
 * constructing further Appointment objects, so Parse recurses through its own constructor.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// A class that represents appointment data.
	/// </summary>	
	public class Appointment : Item
	{
		/// <summary>
		/// Every element test in Parse compares this namespace as well as the local name, so a
		/// child with a known local name but another namespace matches no branch and is simply
		/// stepped over by the Read at the bottom of the loop.
		/// </summary>
		private const string						TypesNamespace                             = "http://schemas.microsoft.com/exchange/services/2006/types";

		/// <summary>
		/// The DateTime fields start at default(DateTime), which equals DateTime.MinValue;
		/// ToCreateXml writes a date only when it compares greater than MinValue, so a date that
		/// was never parsed or set is left out of the output.
		/// </summary>
		private System.DateTime               	reminderNextTime;
		/// <summary>
		/// startWallClock and endWallClock are filled only by Parse from their own elements; they
		/// have no setters and ToCreateXml never writes them.
		/// </summary>
		private System.DateTime               	startWallClock;
		private System.DateTime               	endWallClock;
		/// <summary>
		/// Kept as raw text; ToCreateXml escapes it and writes it when non-null, so an empty string
		/// still produces an empty UID element.
		/// </summary>
		private string								uid;
		private System.DateTime               	recurrenceId;
		private System.DateTime               	dateTimeStamp;
		private System.DateTime               	startTime;
		private System.DateTime               	endTime;
		private System.DateTime               	originalStartTime;
		/// <summary>
		/// Parsed from IsAllDayEvent; ToCreateXml emits that element only when this is true, so
		/// false is expressed by leaving it out.
		/// </summary>
		private bool                         	isAllDayEvent;
		/// <summary>
		/// LegacyFreeBusy.None marks the status as unset: Parse replaces it only for a non-empty
		/// element, and ToCreateXml skips the element while it is still None.
		/// </summary>
		private LegacyFreeBusy						legacyFreeBusyStatus                       = LegacyFreeBusy.None;
		private string              				location;
		private string				              	when;
		private bool                         	isMeeting;
		private bool                         	isCancelled;
		private bool                         	isRecurring;
		private bool                         	meetingRequestWasSent;
		/// <summary>
		/// Unlike most flags here, ToCreateXml writes this one in both states, as true or as false.
		/// </summary>
		private bool                         	isResponseRequested;
		/// <summary>
		/// Stays None unless a non-empty CalendarItemType element is parsed; the element name
		/// differs from the field name.
		/// </summary>
		private InstanceType                      instanceType                               = InstanceType.None;
		private ResponseType						myResponse                                 = ResponseType.None;
		/// <summary>
		/// Built by the Mailbox reader constructor from the Organizer element; there is no setter
		/// and ToCreateXml does not write it.
		/// </summary>
		private Mailbox             				organizer;
		/// <summary>
		/// The three attendee lists are created here and never replaced, so they are never null;
		/// Parse appends to them, callers add through the getters, and ToCreateXml writes a wrapper
		/// element only for a list with at least one entry.
		/// </summary>
		private IList<Attendee>      				requiredAttendees                          = new List<Attendee>();
		private IList<Attendee>      				optionalAttendees                          = new List<Attendee>();
		private IList<Attendee>      				resources                                  = new List<Attendee>();
		/// <summary>
		/// These counts come from their own elements and are never recomputed from
		/// conflictingMeetings or adjacentMeetings, so nothing keeps a count equal to the Count of
		/// its list.
		/// </summary>
		private int                          	conflictingMeetingCount;
		private int                          	adjacentMeetingCount;
		/// <summary>
		/// Declared as Item lists but filled by Parse with Appointment objects, each built
		/// recursively from a nested CalendarItem element.
		/// </summary>
		private IList<Item>					conflictingMeetings                        = new List<Item>();
		private IList<Item>					adjacentMeetings                           = new List<Item>();
		/// <summary>
		/// duration and timeZone hold the element text unparsed and stay null when the element is
		/// absent; neither is written back.
		/// </summary>
		private string              				duration			                      = null;
		private string              				timeZone			    	                  = null;
		private System.DateTime               	replyTime;
		private int                          	sequenceNumber;
		private int                          	state;
		private Recurrence           				recurrence;
		/// <summary>
		/// firstOccurrence and lastOccurrence stay null unless the matching element appears; they
		/// are read-only and not written back.
		/// </summary>
		private Occurrence           				firstOccurrence;
		private Occurrence           				lastOccurrence;
		/// <summary>
		/// Both occurrence lists start empty and are filled only by Parse; ToCreateXml writes
		/// neither.
		/// </summary>
		private IList<Occurrence>    				modifiedOccurrences                        = new List<Occurrence>();
		private IList<DeletedOccurrence>		deletedOccurrences                         = new List<DeletedOccurrence>();
		/// <summary>
		/// When non-null this field switches Start, End and ReminderDueBy in ToCreateXml from UTC
		/// with a Z suffix to the stored clock time with no zone marker, besides being written
		/// itself after Recurrence.
		/// </summary>
		private TimeZone             				meetingTimeZone;
		/// <summary>
		/// startTimeZone and endTimeZone are written as their own elements but, unlike
		/// meetingTimeZone, do not change how the start and end times are formatted.
		/// </summary>
		private TimeZoneDefinition   				startTimeZone;
		private TimeZoneDefinition	 				endTimeZone;
		/// <summary>
		/// Written only when greater than zero, so 0 and negative values are omitted.
		/// </summary>
		private int	                         	conferenceType;
		private bool                         	allowNewTimeProposal;
		private bool                         	isOnlineMeeting;
		private string              				meetingWorkspaceUrl;
		private string              				netShowUrl;
		private EnhancedLocation	 				enhancedLocation                           = null;
		private string              				joinOnlineMeetingUrl;	
		/// <summary>
		/// Null unless parsed or set; ToCreateXml appends its XML as the last child, after the
		/// meeting URLs.
		/// </summary>
		private OnlineMeetingSettings 		onlineMeetingSettings                      = null;
		/// <summary>
		/// isPrivate and the fields below it up to recurrenceEnd have no element of their own in
		/// this class: Parse reads them from extended properties and ToCreateXml writes them back
		/// as extended properties.
		/// </summary>
		private bool								isPrivate;
        /// <summary>
        /// BusyStatus.None and MeetingStatus.None mean unset; ToCreateXml writes the matching
        /// extended property only for other values.
        /// </summary>
        private BusyStatus                    busyStatus                              = BusyStatus.None;
        private MeetingStatus                 meetingStatus                           = MeetingStatus.None;
        /// <summary>
        /// Starts at the enum value 0, which ToCreateXml treats as unset: the response status
        /// property is written only when the value differs from 0.
        /// </summary>
        private ResponseStatus                responseStatus                          = 0;
		private DateTime							commonStartTime;
		private DateTime							commonEndTime;
		private bool								reminderOverrideDefault;
		private bool								reminderPlaySound;		
		private string								reminderSoundFile;
		/// <summary>
		/// -1 means no label: ToCreateXml writes the property only for label &gt; -1, so a label of
		/// 3 is written and the default -1 is not.
		/// </summary>
		private int									label                                      = -1;
		private string								recurrencePattern;
		private DateTime							recurrenceStart;
		private DateTime							recurrenceEnd;
		/// <summary>
		/// Stays Priority.None unless Parse meets a non-empty PR_PRIORITY tagged property.
		/// </summary>
		private Priority								priority                                   = Exchange.Priority.None;
		/// <summary>
		/// Holds the ExtendedProperty objects from Parse whose values ToCreateXml rebuilds from
		/// typed fields; the same objects also stay in the inherited extendedProperties list, and
		/// ToCreateXml skips any list entry found here.
		/// </summary>
		private IList<ExtendedProperty>			parsedTypedProperties                      = new List<ExtendedProperty>();

		/// <summary>
		/// Initializes a new instance of the Appointment class.
		/// </summary>	
		public Appointment()
		{
		}

		/// <summary>
		/// Initializes a new instance of the Appointment class.
		/// </summary>
		/// <param name="subject">Subject</param>	
		public Appointment(string subject)
		{
			// Sets the subject field inherited from Item; every other field keeps its sentinel
			// default.
			this.subject = subject;
		}

		/// <summary>
		/// Initializes a new instance of the Appointment class.
        /// </summary>	
		/// <param name="mimeContent">Mime content</param>	
		public Appointment(MimeContent mimeContent)
		{
			// Only the inherited MIME content is set; ToCreateXml writes it first, before
			// ItemClass and Subject.
			this.mimeContent = mimeContent;
		}

		/// <summary>
		/// Parse itself calls this constructor for nested conflicting and adjacent meetings; the
		/// reader is expected at a CalendarItem start element so that Parse stops at its matching
		/// end.
		/// </summary>
		internal Appointment(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Consumes the reader node by node until the end of the enclosing CalendarItem. Each pass
		/// tests the current node against the known children; a matched simple element is read with
		/// ReadString, which moves the reader to the end of that element, and a matched complex
		/// element is handed to its type's reader constructor. Unknown nodes match nothing and are
		/// stepped over. A repeated simple element overwrites the earlier value, while list
		/// elements append.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				// ItemId and ParentFolderId pass their element name to the id reader; the same
				// ItemId type is reused for ConversationId further down.
				if(reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == TypesNamespace)
				{
					itemId = new ItemId(reader, "ItemId");
				}
				else if(reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == TypesNamespace)
				{
					parentId = new FolderId(reader, "ParentFolderId");
				}
				else if(reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == TypesNamespace) 
				{
					// ItemClass and Subject accept any text: an empty element sets the field to an
					// empty string rather than leaving it null.
					itemClass = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == TypesNamespace) 
				{
					subject = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == TypesNamespace) 
				{
					mimeContent = new MimeContent(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == TypesNamespace) 
				{
					// The enum, number and boolean branches share one rule: an empty element
					// leaves the field at its previous value, because only non-empty text reaches
					// the parser.
					string sensitivityValue = reader.ReadString();

					if(sensitivityValue != null && sensitivityValue.Length > 0)
					{
						// EnumUtil.ParseSensitivity maps text to the enum here; ToCreateXml calls
						// the same name with the enum to get the text back.
						sensitivity = EnumUtil.ParseSensitivity(sensitivityValue);
					}					
				}
				else if(reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == TypesNamespace)
				{
					body = new Body(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == TypesNamespace) 
				{
					// Attachments sets the container pattern repeated for categories, attendees,
					// meetings and occurrences: an inner loop starts on the container's own start
					// tag, hands each recognised child to its reader constructor, and stops at the
					// container's end tag or when the container is self-closing.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == TypesNamespace)
						{
							FileAttachmentInfo attachment = new FileAttachmentInfo(reader);							
							// File and item attachments both go into the one inherited attachments
							// list, in document order.
							attachments.Add(attachment);
						}
						else if(reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == TypesNamespace) 
						{
							ItemAttachmentInfo attachment = new ItemAttachmentInfo(reader);							
							attachments.Add(attachment);
						}

						// The IsEmptyElement test matters on the first pass: a self-closing
						// Attachments element has no end tag, so the loop would otherwise keep
						// reading past it into the following siblings.
						if(reader.LocalName == "Attachments" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)) // if element Attachments ends
						{
							break; //break from while (tread on while)
						}
						// Moves past nodes that are neither a recognised child nor the container
						// end, such as whitespace or the container's own start tag.
						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == TypesNamespace) 
				{
					string sizeValue = reader.ReadString();

					if(sizeValue != null && sizeValue.Length > 0)
					{
						// Int32.Parse throws FormatException for non-numeric text and
						// OverflowException out of range; a size of 3000000000 exceeds
						// int.MaxValue (2147483647) and throws, ending the whole parse.
						size = Int32.Parse(sizeValue);
					}	
				}
				else if(reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == TypesNamespace) 
				{
					while(true)
					{
						// Each String child adds one category; duplicates are kept, and
						// ToCreateXml writes them back in the same order.
						if(reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == TypesNamespace)
						{
							string category = reader.ReadString();
							
							categories.Add(category);
						}

						if(reader.LocalName == "Categories" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)) // if element Categories ends
						{
							break; //break from while (tread on while)
						}
						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == TypesNamespace) 
				{
					string importanceValue = reader.ReadString();
					
					if(importanceValue != null && importanceValue.Length > 0)
					{
						importance = EnumUtil.ParseImportance(importanceValue);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == TypesNamespace) 
				{
					string dateTimeString = reader.ReadString();
					// Date text goes straight to Util.ParseDateTime with no length check, unlike
					// the enum and boolean branches, so the result for an empty element depends on
					// that helper.
					createdTime = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						// Boolean.Parse accepts only true or false, ignoring case and surrounding
						// whitespace; text such as 1 or 0 throws FormatException.
						hasAttachments = Boolean.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == TypesNamespace) 
				{
					culture = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == TypesNamespace) 
				{
					string dateTimeString = reader.ReadString();
					reminderDueBy = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						reminderIsSet = Boolean.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == TypesNamespace) 
				{
					var value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						// Convert.ToInt32 on a string parses with the current culture and throws
						// on non-numeric text, as Int32.Parse does.
						reminderMinutesBeforeStart = Convert.ToInt32(value);
					}					
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReminderNextTime" && reader.NamespaceURI == TypesNamespace) 
				{
					string dateTimeString = reader.ReadString();
					// Read here and, unlike ReminderDueBy, always written back in UTC by
					// ToCreateXml whatever meetingTimeZone holds.
					reminderNextTime = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "StartWallClock" && reader.NamespaceURI == TypesNamespace) 
				{
					string dateTimeString = reader.ReadString();
					startWallClock = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "EndWallClock" && reader.NamespaceURI == TypesNamespace) 
				{
					string dateTimeString = reader.ReadString();
					endWallClock = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "UID" && reader.NamespaceURI == TypesNamespace) 
				{
					uid = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "RecurrenceId" && reader.NamespaceURI == TypesNamespace) 
				{
					string dateTimeString = reader.ReadString();
					recurrenceId = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "DateTimeStamp" && reader.NamespaceURI == TypesNamespace) 
				{
					string dateTimeString = reader.ReadString();
					dateTimeStamp = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "Start" && reader.NamespaceURI == TypesNamespace) 
				{
					string dateTimeString = reader.ReadString();
					// Start and End fill startTime and endTime, the fields ToCreateXml writes as
					// t:Start and t:End; the wall-clock values above are separate and read-only.
					startTime = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "End" && reader.NamespaceURI == TypesNamespace) 
				{
					string dateTimeString = reader.ReadString();
					endTime = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "OriginalStart" && reader.NamespaceURI == TypesNamespace) 
				{
					string dateTimeString = reader.ReadString();
					originalStartTime = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsAllDayEvent" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						isAllDayEvent = Boolean.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "LegacyFreeBusyStatus" && reader.NamespaceURI == TypesNamespace) 
				{
					string legacyFreeBusyValue = reader.ReadString();

					if(legacyFreeBusyValue != null && legacyFreeBusyValue.Length > 0)
					{
						// This is the LegacyFreeBusyStatus element; the busyStatus field further
						// down is a separate value taken from an extended property.
						legacyFreeBusyStatus = EnumUtil.ParseLegacyFreeBusy(legacyFreeBusyValue);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Location" && reader.NamespaceURI == TypesNamespace) 
				{
					// Stored as plain text; the EnhancedLocation element is parsed separately and
					// does not touch this field.
					location = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "When" && reader.NamespaceURI == TypesNamespace) 
				{
					when = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsMeeting" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						isMeeting = Boolean.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsCancelled" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						isCancelled = Boolean.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsRecurring" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						isRecurring = Boolean.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "MeetingRequestWasSent" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						meetingRequestWasSent = Boolean.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsResponseRequested" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						isResponseRequested = Boolean.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "CalendarItemType" && reader.NamespaceURI == TypesNamespace) 
				{				
					// The element is CalendarItemType but the value lands in instanceType, which
					// is read-only and not written back.
					string instanceTypeString = reader.ReadString();

					if(instanceTypeString != null && instanceTypeString.Length > 0)
					{
						instanceType = EnumUtil.ParseInstanceType(instanceTypeString);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "MyResponseType" && reader.NamespaceURI == TypesNamespace) 
				{
					// MyResponseType feeds myResponse, which is separate from responseStatus: that
					// one comes from the extended property with id 33304.
					string responseTypeString = reader.ReadString();

					if(responseTypeString != null && responseTypeString.Length > 0)
					{
						myResponse = EnumUtil.ParseResponseType(responseTypeString);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Organizer" && reader.NamespaceURI == TypesNamespace) 
				{
					organizer = new Mailbox(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "RequiredAttendees" && reader.NamespaceURI == TypesNamespace) 
				{
					// Required, optional and resource attendees use the same Attendee reader and
					// differ only in the container they come from and the list they join.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Attendee" && reader.NamespaceURI == TypesNamespace)
						{
							Attendee attendee = new Attendee(reader);
							
							requiredAttendees.Add(attendee);
						}

						if(reader.LocalName == "RequiredAttendees" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)) // if element RequiredAttendees ends
						{
							break; //break from while (tread on while)
						}
						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "OptionalAttendees" && reader.NamespaceURI == TypesNamespace) 
				{
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Attendee" && reader.NamespaceURI == TypesNamespace)
						{
							Attendee attendee = new Attendee(reader);
							
							optionalAttendees.Add(attendee);
						}

						if(reader.LocalName == "OptionalAttendees" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)) // if element OptionalAttendees ends
						{
							break; //break from while (tread on while)
						}
						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Resources" && reader.NamespaceURI == TypesNamespace) 
				{
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Attendee" && reader.NamespaceURI == TypesNamespace)
						{
							Attendee resource = new Attendee(reader);
							
							resources.Add(resource);
						}

						if(reader.LocalName == "Resources" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)) // if element Resources ends
						{
							break; //break from while (tread on while)
						}
						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ConflictingMeetings" && reader.NamespaceURI == TypesNamespace) 
				{
					// Each nested CalendarItem is parsed by a new Appointment whose own Parse
					// consumes everything up to that nested element's end tag; this keeps the
					// outer loop's CalendarItem end check from firing on a nested meeting.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "CalendarItem" && reader.NamespaceURI == TypesNamespace)
						{
							Appointment meeting = new Appointment(reader);
							
							conflictingMeetings.Add(meeting);
						}

						if(reader.LocalName == "ConflictingMeetings" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)) // if element ConflictingMeetings ends
						{
							break; //break from while (tread on while)
						}
						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "AdjacentMeetings" && reader.NamespaceURI == TypesNamespace) 
				{
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "CalendarItem" && reader.NamespaceURI == TypesNamespace)
						{
							Appointment meeting = new Appointment(reader);
							
							adjacentMeetings.Add(meeting);
						}

						if(reader.LocalName == "AdjacentMeetings" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)) // if element AdjacentMeetings ends
						{
							break; //break from while (tread on while)
						}
						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ConflictingMeetingCount" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						// The count is taken as sent and is not compared with the number of
						// ConflictingMeetings entries collected.
						conflictingMeetingCount = Int32.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "AdjacentMeetingCount" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						adjacentMeetingCount = Int32.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Duration" && reader.NamespaceURI == TypesNamespace) 
				{
					duration = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "TimeZone" && reader.NamespaceURI == TypesNamespace) 
				{
					timeZone = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "AppointmentReplyTime" && reader.NamespaceURI == TypesNamespace) 
				{
					string dateTimeString = reader.ReadString();
					// AppointmentReplyTime, AppointmentSequenceNumber and AppointmentState fill
					// replyTime, sequenceNumber and state, all read-only and none written back.
					replyTime = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "AppointmentSequenceNumber" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						sequenceNumber = Int32.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "AppointmentState" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						state = Int32.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Recurrence" && reader.NamespaceURI == TypesNamespace) 
				{
					// Recurrence reads its own element; ToCreateXml later writes the object
					// through its ToString rather than a ToXml method.
					recurrence = new Recurrence(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "FirstOccurrence" && reader.NamespaceURI == TypesNamespace) 
				{
					// Occurrence takes the name of the element it reads, so one type serves
					// FirstOccurrence, LastOccurrence and each Occurrence inside
					// ModifiedOccurrences.
					firstOccurrence = new Occurrence(reader, "FirstOccurrence");
				}
				else if(reader.IsStartElement() && reader.LocalName == "LastOccurrence" && reader.NamespaceURI == TypesNamespace) 
				{
					lastOccurrence = new Occurrence(reader, "LastOccurrence");
				}
				else if(reader.IsStartElement() && reader.LocalName == "ModifiedOccurrences" && reader.NamespaceURI == TypesNamespace) 
				{
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "Occurrence" && reader.NamespaceURI == TypesNamespace)
						{
							Occurrence occurrence = new Occurrence(reader, "Occurrence");
							
							modifiedOccurrences.Add(occurrence);
						}
							
						if(reader.LocalName == "ModifiedOccurrences" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)) // if element ModifiedOccurrences ends
						{
							break; //break from while (tread on while)
						}
						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "DeletedOccurrences" && reader.NamespaceURI == TypesNamespace) 
				{
					while(true)
				    {
						if(reader.IsStartElement() && reader.LocalName == "DeletedOccurrence" && reader.NamespaceURI == TypesNamespace)
						{
							DeletedOccurrence deletedOccurrence = new DeletedOccurrence(reader);
							
							deletedOccurrences.Add(deletedOccurrence);
						}
						
						if(reader.LocalName == "DeletedOccurrences" && reader.NamespaceURI == TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)) // if element DeletedOccurrences ends
						{
							break; //break from while (tread on while)
						}
						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "MeetingTimeZone" && reader.NamespaceURI == TypesNamespace) 
				{
					// Parsing MeetingTimeZone sets meetingTimeZone, which also changes the date
					// format ToCreateXml uses for Start, End and ReminderDueBy.
					meetingTimeZone = new TimeZone(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "StartTimeZone" && reader.NamespaceURI == TypesNamespace) 
				{
					startTimeZone = new TimeZoneDefinition(reader, "StartTimeZone");
				}
				else if(reader.IsStartElement() && reader.LocalName == "EndTimeZone" && reader.NamespaceURI == TypesNamespace) 
				{
					endTimeZone = new TimeZoneDefinition(reader, "EndTimeZone");
				}
				else if(reader.IsStartElement() && reader.LocalName == "ConferenceType" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						conferenceType = Int32.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "AllowNewTimeProposal" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						allowNewTimeProposal = Boolean.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsOnlineMeeting" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						isOnlineMeeting = Boolean.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "MeetingWorkspaceUrl" && reader.NamespaceURI == TypesNamespace) 
				{
					meetingWorkspaceUrl = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "NetShowUrl" && reader.NamespaceURI == TypesNamespace) 
				{
					netShowUrl = reader.ReadString();
				}		
				else if(reader.IsStartElement() && reader.LocalName == "EnhancedLocation" && reader.NamespaceURI == TypesNamespace) 
				{
					enhancedLocation = new EnhancedLocation(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "JoinOnlineMeetingUrl" && reader.NamespaceURI == TypesNamespace) 
				{
					joinOnlineMeetingUrl = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "OnlineMeetingSettings" && reader.NamespaceURI == TypesNamespace)
				{
					onlineMeetingSettings = new OnlineMeetingSettings(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						// IsAssociated and the branches after it fill fields inherited from Item;
						// of these, ToCreateXml writes Flag, PolicyTag, ArchiveTag and
						// RetentionDate.
						isAssociated = Boolean.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "WebClientEditFormQueryString" && reader.NamespaceURI == TypesNamespace) 
				{
					webClientEditFormQueryString = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "WebClientReadFormQueryString" && reader.NamespaceURI == TypesNamespace) 
				{
					webClientReadFormQueryString = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "ConversationId" && reader.NamespaceURI == TypesNamespace) 
				{
					// ConversationId reuses the ItemId reader, passing its own element name.
					conversationId = new ItemId(reader, "ConversationId");
				}
				else if(reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == TypesNamespace) 
				{
					storeEntryId = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == TypesNamespace) 
				{
					uniqueBody = new Body(reader, "UniqueBody");
				}
				else if(reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == TypesNamespace) 
				{
					effectiveRights = new EffectiveRights(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "LastModifiedName" && reader.NamespaceURI == TypesNamespace) 
				{
					// The LastModifiedName element fills the inherited lastModifierName field.
					lastModifierName = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == TypesNamespace) 
				{
					string dateTimeString = reader.ReadString();
					lastModifiedTime = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "Flag" && reader.NamespaceURI == TypesNamespace) 
				{
					flag = new Flag(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "InstanceKey" && reader.NamespaceURI == TypesNamespace) 
				{
					instanceKey = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == TypesNamespace) 
				{
					// PolicyTag and ArchiveTag both use RetentionTag; ToCreateXml passes the
					// element name back when writing each one.
					retentionTag = new RetentionTag(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == TypesNamespace) 
				{
					archiveTag = new RetentionTag(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == TypesNamespace) 
				{
					string dateTimeString = reader.ReadString();
					retentionDate = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == TypesNamespace) 
				{
					preview = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						// NextPredictedAction and GroupingAction share the one enum parser,
						// EnumUtil.ParsePredictedMessageAction.
						nextPredictedAction = EnumUtil.ParsePredictedMessageAction(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						groupingAction = EnumUtil.ParsePredictedMessageAction(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						blockStatus = Boolean.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						hasBlockedImages = Boolean.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == TypesNamespace) 
				{
					textBody = new Body(reader, "TextBody");
				}
				else if(reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == TypesNamespace) 
				{
					string value = reader.ReadString();

					if(value != null && value.Length > 0)
					{
						iconIndex = EnumUtil.ParseIconIndex(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "EntityExtractionResult" && reader.NamespaceURI == TypesNamespace) 
				{
					entityExtractionResult = new EntityExtractionResult(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == TypesNamespace) 
				{
					// Every ExtendedProperty element takes this route: it is copied into a typed
					// field when its path matches a known tag or id, recorded in
					// parsedTypedProperties when ToCreateXml rebuilds it from that field, and
					// always appended to extendedProperties, so the raw entry stays available
					// alongside any typed copy.
					ExtendedProperty extendedProperty = new ExtendedProperty(reader);
					
					if(extendedProperty.PropertyPath is PropertyTag)
					{
						PropertyTag propertyPathTag = (PropertyTag)extendedProperty.PropertyPath;

						// A tagged path matches only when both tag and type equal the
						// MapiPropertyTag constant, so the same tag under a different type fills
						// no field.
						if(propertyPathTag.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag && propertyPathTag.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type)
						{
							// displayName, entryId and searchKey take the property's value text
							// unchanged.
							displayName = extendedProperty.Value;
						}
						else if(propertyPathTag.Tag == MapiPropertyTag.PR_ENTRYID.Tag && propertyPathTag.Type == MapiPropertyTag.PR_ENTRYID.Type)
						{
							entryId = extendedProperty.Value;
						}
						else if(propertyPathTag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && propertyPathTag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
						{
							searchKey = extendedProperty.Value;
						}
						else if(propertyPathTag.Tag == MapiPropertyTag.PR_HTML.Tag && propertyPathTag.Type == MapiPropertyTag.PR_HTML.Type)
						{
							// PR_HTML depends on element order: if Body was parsed earlier and is
							// HTML, its text is used and this property's value is ignored;
							// otherwise the value is base64-decoded as UTF-8. A Body that comes
							// after this property does not affect the result.
							if(body != null && body.Type == BodyType.HTML)
							{
								bodyHtmlText = body.Text;
							}
							else
							{
								var value = extendedProperty.Value;

								if(value != null && value.Length > 0)
								{
									// Convert.FromBase64String throws FormatException on invalid
									// base64; every four base64 characters yield up to three
									// bytes, so an eight-character value gives at most six bytes
									// for UTF-8 decoding.
									byte[] bytes = Convert.FromBase64String(value);										
									bodyHtmlText = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
								}
							}							
						}
						else if(propertyPathTag.Tag == MapiPropertyTag.PR_BODY.Tag && propertyPathTag.Type == MapiPropertyTag.PR_BODY.Type)
						{
							// The PR_BODY text goes to bodyPlainText as received, with no
							// decoding.
							bodyPlainText = extendedProperty.Value;
						}
						else if(propertyPathTag.Tag == MapiPropertyTag.PR_COMMENT.Tag && propertyPathTag.Type == MapiPropertyTag.PR_COMMENT.Type)
						{
							comment = extendedProperty.Value;
						}		
						else if(propertyPathTag.Tag == MapiPropertyTag.PR_PRIORITY.Tag && propertyPathTag.Type == MapiPropertyTag.PR_PRIORITY.Type)
						{
							if(extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								// PR_PRIORITY is not among the properties IsWrittenAsTypedProperty
								// accepts, so besides filling priority its entry stays unfiltered
								// in extendedProperties and ToCreateXml writes it back from there.
								priority = EnumUtil.ParsePriority(extendedProperty.Value);
							}
						}
						else if(propertyPathTag.Tag == MapiPropertyTag.PR_RTF_COMPRESSED.Tag && propertyPathTag.Type == MapiPropertyTag.PR_RTF_COMPRESSED.Type)
						{
							var value = extendedProperty.Value;

							if(value != null && value.Length > 0)
							{
								// The compressed RTF arrives as base64 and is kept as bytes;
								// ToCreateXml encodes the bytes to base64 again when writing.
								rtfCompressed = Convert.FromBase64String(value);
							}
						}							
					}
					else if(extendedProperty.PropertyPath is PropertyId)
					{
						PropertyId propertyPathId = (PropertyId)extendedProperty.PropertyPath;

						// Named properties match on three parts: numeric id, property set and
						// type. An id whose typed field ToCreateXml writes must also be accepted
						// by IsWrittenAsTypedProperty, or the parsed entry would be written a
						// second time from the generic list.
						if(propertyPathId.Id == 34054 && propertyPathId.Set == StandardPropertySet.Common && propertyPathId.Type == MapiPropertyType.Boolean)
						{
							if(extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								// A value other than true or false throws here, and the exception
								// ends the whole parse.
								isPrivate = Boolean.Parse(extendedProperty.Value);
							}
						}
						else if(propertyPathId.Id == 33285 && propertyPathId.Set == StandardPropertySet.Appointment && propertyPathId.Type == MapiPropertyType.Integer)
						{
							if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								// EnumUtil.ParseBusyStatus converts the integer text; this id in
								// the Appointment set is the only source of busyStatus.
								busyStatus = EnumUtil.ParseBusyStatus(extendedProperty.Value);
							}
						}
						else if(propertyPathId.Id == 33304 && propertyPathId.Set == StandardPropertySet.Appointment && propertyPathId.Type == MapiPropertyType.Integer)
						{
							if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								responseStatus = EnumUtil.ParseResponseStatus(extendedProperty.Value);
							}
						}
						else if(propertyPathId.Id == 33303 && propertyPathId.Set == StandardPropertySet.Appointment && propertyPathId.Type == MapiPropertyType.Integer)
						{
							if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								meetingStatus = EnumUtil.ParseMeetingStatus(extendedProperty.Value);
							}
						}
						else if(propertyPathId.Id == 34070 && propertyPathId.Set == StandardPropertySet.Common && propertyPathId.Type == MapiPropertyType.SystemTime)
						{
							// SystemTime values go to Util.ParseDateTime without the empty-value
							// check used for the Boolean and Integer cases.
							commonStartTime = Util.ParseDateTime(extendedProperty.Value);
						}
						else if(propertyPathId.Id == 34071 && propertyPathId.Set == StandardPropertySet.Common && propertyPathId.Type == MapiPropertyType.SystemTime)
						{
							commonEndTime = Util.ParseDateTime(extendedProperty.Value);
						}
						else if(propertyPathId.Id == 34076 && propertyPathId.Set == StandardPropertySet.Common && propertyPathId.Type == MapiPropertyType.Boolean)
						{
							if(extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								reminderOverrideDefault = Boolean.Parse(extendedProperty.Value);
							}
						}
						else if(propertyPathId.Id == 34078 && propertyPathId.Set == StandardPropertySet.Common && propertyPathId.Type == MapiPropertyType.Boolean)
						{
							if(extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								reminderPlaySound = Boolean.Parse(extendedProperty.Value);
							}
						}
						else if(propertyPathId.Id == 34079 && propertyPathId.Set == StandardPropertySet.Common && propertyPathId.Type == MapiPropertyType.String)
						{
							// String values such as the sound file and recurrence pattern are
							// stored as received; ToCreateXml escapes them when writing.
							reminderSoundFile = extendedProperty.Value;
						}
						else if(propertyPathId.Id == 33300 && propertyPathId.Set == StandardPropertySet.Appointment && propertyPathId.Type == MapiPropertyType.Integer)
						{
							if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
							{
								// A parsed label of 0 is kept and later written, because
								// ToCreateXml's test is label > -1.
								label = Convert.ToInt32(extendedProperty.Value);
							}
						}
						else if(propertyPathId.Id == 33330 && propertyPathId.Set == StandardPropertySet.Appointment && propertyPathId.Type == MapiPropertyType.String)
						{
							recurrencePattern = extendedProperty.Value;
						}
						else if(propertyPathId.Id == 33333 && propertyPathId.Set == StandardPropertySet.Appointment && propertyPathId.Type == MapiPropertyType.SystemTime)
						{
							recurrenceStart = Util.ParseDateTime(extendedProperty.Value);
						}
						else if(propertyPathId.Id == 33334 && propertyPathId.Set == StandardPropertySet.Appointment && propertyPathId.Type == MapiPropertyType.SystemTime)
						{
							recurrenceEnd = Util.ParseDateTime(extendedProperty.Value);
						}
					}

					// Recording does not depend on whether a typed field was set, so the typed
					// field alone decides what ToCreateXml writes for that property; a parsed id
					// 34054 with the text false leaves isPrivate false, and since that property is
					// written only when isPrivate is true, nothing is written for it.
					if(IsWrittenAsTypedProperty(extendedProperty))
					{
						parsedTypedProperties.Add(extendedProperty);
					}

					// Every extended property ends up in this inherited list, whether it was
					// recorded above or not.
					extendedProperties.Add(extendedProperty);
				}

				// The loop ends on the CalendarItem end tag, or returns at once when the
				// CalendarItem itself is self-closing, which can only be seen while the reader is
				// still on its start node.
				if(reader.LocalName == "CalendarItem" && reader.NamespaceURI == TypesNamespace) 
				{										
					if(reader.NodeType == XmlNodeType.EndElement)
					{		
						break;
					}
					else if(reader.IsEmptyElement)
					{
						return;
					}
				}

				// Runs after every branch and moves to the node after wherever the branch left the
				// reader; without it the same node would be matched again on each pass.
				reader.Read();
			}	
		}

		/// <summary>
		/// Returns true for three MAPI tags and thirteen named ids, the properties that Parse
		/// copies into typed fields and that ToCreateXml writes through its own extended property
		/// calls. Parse uses the answer to fill parsedTypedProperties. PR_ENTRYID, PR_SEARCH_KEY,
		/// PR_HTML, PR_BODY and PR_PRIORITY are copied into fields by Parse but are not accepted
		/// here, so they are written back only from the generic list.
		/// </summary>
		private static bool IsWrittenAsTypedProperty(ExtendedProperty extendedProperty)
		{
			if(extendedProperty.PropertyPath is PropertyTag)
			{
				PropertyTag tag = (PropertyTag)extendedProperty.PropertyPath;

				// Tagged paths must match both tag and type, the same test Parse applies.
				return (tag.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag && tag.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type) ||
					(tag.Tag == MapiPropertyTag.PR_COMMENT.Tag && tag.Type == MapiPropertyTag.PR_COMMENT.Type) ||
					(tag.Tag == MapiPropertyTag.PR_RTF_COMPRESSED.Tag && tag.Type == MapiPropertyTag.PR_RTF_COMPRESSED.Type);
			}
			else if(extendedProperty.PropertyPath is PropertyId)
			{
				PropertyId id = (PropertyId)extendedProperty.PropertyPath;

				// Named ids are grouped by property set, so an id from the Common group does not
				// match when it arrives under the Appointment set, and the reverse.
				if(id.Set == StandardPropertySet.Common)
				{
					return (id.Id == 34054 && id.Type == MapiPropertyType.Boolean) ||
						(id.Id == 34070 && id.Type == MapiPropertyType.SystemTime) ||
						(id.Id == 34071 && id.Type == MapiPropertyType.SystemTime) ||
						(id.Id == 34076 && id.Type == MapiPropertyType.Boolean) ||
						(id.Id == 34078 && id.Type == MapiPropertyType.Boolean) ||
						(id.Id == 34079 && id.Type == MapiPropertyType.String);
				}
				else if(id.Set == StandardPropertySet.Appointment)
				{
					return (id.Id == 33285 && id.Type == MapiPropertyType.Integer) ||
						(id.Id == 33304 && id.Type == MapiPropertyType.Integer) ||
						(id.Id == 33303 && id.Type == MapiPropertyType.Integer) ||
						(id.Id == 33300 && id.Type == MapiPropertyType.Integer) ||
						(id.Id == 33330 && id.Type == MapiPropertyType.String) ||
						(id.Id == 33333 && id.Type == MapiPropertyType.SystemTime) ||
						(id.Id == 33334 && id.Type == MapiPropertyType.SystemTime);
				}
			}

			// Anything else, including a path that is neither PropertyTag nor PropertyId, stays in
			// the generic output.
			return false;
		}

		/// <summary>
		/// Builds the XML by string concatenation in a fixed order: base item fields, reminder
		/// settings, typed extended properties, the remaining extended properties, flag and
		/// retention data, then calendar fields, attendees, recurrence and time zones. Free-text
		/// values written directly between tags go through Util.EncodeEscapeCharacters, and each
		/// optional element is guarded by its sentinel so that unset values are omitted.
		/// </summary>
		internal override string ToCreateXml()
		{
			// The t prefix carries no namespace declaration in this string, so the enclosing
			// document must bind it.
			string s = "<t:CalendarItem>";
			
			if(mimeContent != null)
			{
				s += mimeContent.ToXml();
			}

			if(itemClass != null) 
			{
				s = s + "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
			}
			if(subject != null)
			{
				s = s + "<t:Subject>" + Util.EncodeEscapeCharacters(subject) + "</t:Subject>";
			}
			if(sensitivity != Sensitivity.None)
			{
				// Here EnumUtil.ParseSensitivity takes the enum and returns its text, the reverse
				// of its use in Parse.
				s = s + "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
			}
			if(body != null)
			{
				s += body.ToXml();
			}
			if(categories.Count > 0)
			{
				s += "<t:Categories>";

				for(int i = 0; i < categories.Count; i++)
				{
					// Null categories are skipped, so a list holding only nulls writes an empty
					// Categories wrapper, while an empty list writes no wrapper at all.
					if(categories[i] != null)
					{
						s = s + "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";

					}						
				}

				s += "</t:Categories>";
			}
			if(importance != Importance.None)
			{
				s = s + "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
			}
			// Without meetingTimeZone the reminder time is converted to UTC and written with
			// milliseconds and a literal Z; ToUniversalTime treats an Unspecified or Local value
			// as machine-local time, so on a machine at UTC+2 a local 10:00 is written as
			// 08:00:00.000Z.
			if(reminderDueBy.CompareTo(DateTime.MinValue) > 0 && this.meetingTimeZone == null)
			{
				s = s + "<t:ReminderDueBy>" + reminderDueBy.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", DateTimeFormatInfo.InvariantInfo) + "</t:ReminderDueBy>";
			}
			else if(reminderDueBy.CompareTo(DateTime.MinValue) > 0)
			{
				// With a meetingTimeZone the value is written as stored, to whole seconds and with
				// no zone suffix; the format truncates fractions, so 10:00:05.750 becomes
				// 10:00:05.
				s = s + "<t:ReminderDueBy>" + reminderDueBy.ToString("yyyy-MM-ddTHH:mm:ss", DateTimeFormatInfo.InvariantInfo) + "</t:ReminderDueBy>";
			}
            // ReminderIsSet is written in both states, so the created item always states the flag
            // explicitly.
            if (reminderIsSet)
            {
                s += "<t:ReminderIsSet>true</t:ReminderIsSet>";
            }
            else
            {
                s += "<t:ReminderIsSet>false</t:ReminderIsSet>";
            }
			// A value of -1 or below is omitted; 0 and above are written as the number, so 15 is
			// written as 15.
			if(reminderMinutesBeforeStart > -1)
			{
				s += "<t:ReminderMinutesBeforeStart>" + reminderMinutesBeforeStart + "</t:ReminderMinutesBeforeStart>";
			}
			// From here to recurrenceEnd each typed field becomes an ExtendedProperty whose
			// ToString supplies the XML; boolean fields are written only when true, with the text
			// true.
			if(isPrivate)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(AppointmentPropertyPath.IsPrivate, "true");
				
				s += extendedProperty.ToString();
			}	
			if(busyStatus != BusyStatus.None)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(AppointmentPropertyPath.BusyStatus, EnumUtil.ParseBusyStatus(busyStatus));
				
				s += extendedProperty.ToString();
			}
			if(meetingStatus != MeetingStatus.None)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(AppointmentPropertyPath.MeetingStatus, EnumUtil.ParseMeetingStatus(meetingStatus));

				s += extendedProperty.ToString();
			}
			// responseStatus is compared with 0 rather than with a named member, matching its
			// initial value.
			if (responseStatus != 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(AppointmentPropertyPath.ResponseStatus, EnumUtil.ParseResponseStatus(responseStatus));

				s += extendedProperty.ToString();
			}
			// Date-valued extended properties are passed as DateTime, so their formatting is left
			// to ExtendedProperty rather than to the meetingTimeZone rule used for Start and End.
			if(commonStartTime.CompareTo(DateTime.MinValue) > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(AppointmentPropertyPath.CommonStartTime, commonStartTime);

				s += extendedProperty.ToString();
			}
			if(commonEndTime.CompareTo(DateTime.MinValue) > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(AppointmentPropertyPath.CommonEndTime, commonEndTime);

				s += extendedProperty.ToString();
			}
			if(reminderOverrideDefault)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(AppointmentPropertyPath.ReminderOverrideDefault, "true");

				s += extendedProperty.ToString();
			}			
			if(reminderPlaySound)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(AppointmentPropertyPath.ReminderPlaySound, "true");

				s += extendedProperty.ToString();
			}			
			if(reminderSoundFile != null)
			{
				// The sound file and the recurrence pattern are escaped before being handed to
				// ExtendedProperty.
				ExtendedProperty extendedProperty = new ExtendedProperty(AppointmentPropertyPath.ReminderSoundFile, Util.EncodeEscapeCharacters(reminderSoundFile));

				s += extendedProperty.ToString();
			}
			if(label > -1)
			{
				// The label is widened to long for the ExtendedProperty constructor.
				ExtendedProperty extendedProperty = new ExtendedProperty(AppointmentPropertyPath.Label, (long)label);

				s += extendedProperty.ToString();
			}
			if(recurrencePattern != null)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(AppointmentPropertyPath.RecurrencePattern, Util.EncodeEscapeCharacters(recurrencePattern));

				s += extendedProperty.ToString();
			}
			if(recurrenceStart.CompareTo(DateTime.MinValue) > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(AppointmentPropertyPath.RecurrenceStart, recurrenceStart);

				s += extendedProperty.ToString();
			}
			if(recurrenceEnd.CompareTo(DateTime.MinValue) > 0)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(AppointmentPropertyPath.RecurrenceEnd, recurrenceEnd);

				s += extendedProperty.ToString();
			}
			if(displayName != null)
			{
				// Display name and comment are written as tagged MAPI properties whenever
				// non-null, even when empty.
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);

				s += extendedProperty.ToString();
			}
			if(comment != null)
			{
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);

				s += extendedProperty.ToString();
			}
			if(rtfCompressed != null && rtfCompressed.Length > 0)
			{
				// The compressed RTF bytes are encoded to base64 for the property value; an empty
				// array is treated like null and not written.
				string value = Convert.ToBase64String(rtfCompressed, 0, rtfCompressed.Length);
				ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_RTF_COMPRESSED, value);

				s += extendedProperty.ToString();
			}

			// The generic list is written after the typed properties. Entries that Parse also
			// copied into typed fields are skipped, since those fields are written above.
			for(int i = 0; i < extendedProperties.Count; ++i) 
			{
				// Entries that callers add to extendedProperties are never in
				// parsedTypedProperties, so they are always written.
				if(parsedTypedProperties.Contains(extendedProperties[i]))
				{
					continue;
				}

				s += extendedProperties[i].ToString();	
			}	

			// Flag and retention data come from base Item fields and sit between the extended
			// properties and the calendar elements.
			if(flag != null)
			{	
				s += flag.ToXml();
			}
			if(retentionTag != null)
			{	
				// The same RetentionTag type writes either element, depending on the name passed
				// in.
				s += retentionTag.ToXml("PolicyTag");
			}
			if(archiveTag != null)
			{	
				s += archiveTag.ToXml("ArchiveTag");
			}
			if(retentionDate.CompareTo(DateTime.MinValue) > 0)
			{
				// RetentionDate is always converted to UTC, whatever meetingTimeZone holds.
				s = s + "<t:RetentionDate>" + retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", DateTimeFormatInfo.InvariantInfo) + "</t:RetentionDate>";
			}

	
			if(uid != null)
			{
				s = s + "<t:UID>" + Util.EncodeEscapeCharacters(uid) + "</t:UID>";
			}
			if(reminderNextTime.CompareTo(DateTime.MinValue) > 0)
			{
				// ReminderNextTime is also always written in UTC.
				s = s + "<t:ReminderNextTime>" + reminderNextTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", DateTimeFormatInfo.InvariantInfo) + "</t:ReminderNextTime>";
			}											
			// Start and End follow the same two-way rule as ReminderDueBy: with a Local-kind 11:30
			// on a UTC+1 machine, End is written as 10:30:00.000Z without a meeting time zone and
			// as 11:30:00 with one.
			if(startTime.CompareTo(DateTime.MinValue) > 0 && this.meetingTimeZone == null)
			{
				s = s + "<t:Start>" + startTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", DateTimeFormatInfo.InvariantInfo) + "</t:Start>";
			}
			else if(startTime.CompareTo(DateTime.MinValue) > 0)
			{
				s = s + "<t:Start>" + startTime.ToString("yyyy-MM-ddTHH:mm:ss", DateTimeFormatInfo.InvariantInfo) + "</t:Start>";
			}
			if(endTime.CompareTo(DateTime.MinValue) > 0 && this.meetingTimeZone == null)
			{
				s = s + "<t:End>" + endTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", DateTimeFormatInfo.InvariantInfo) + "</t:End>";
			}
			else if(endTime.CompareTo(DateTime.MinValue) > 0)
			{
				s = s + "<t:End>" + endTime.ToString("yyyy-MM-ddTHH:mm:ss", DateTimeFormatInfo.InvariantInfo) + "</t:End>";
			}
			
			if(isAllDayEvent)
			{
				s += "<t:IsAllDayEvent>true</t:IsAllDayEvent>";
			}
			if(legacyFreeBusyStatus != LegacyFreeBusy.None)
			{
				s = s + "<t:LegacyFreeBusyStatus>" + EnumUtil.ParseLegacyFreeBusy(legacyFreeBusyStatus) + "</t:LegacyFreeBusyStatus>";
			}
			if(location != null)
			{
				s = s + "<t:Location>" + Util.EncodeEscapeCharacters(location) + "</t:Location>";
			}
			if(when != null)
			{
				s = s + "<t:When>" + Util.EncodeEscapeCharacters(when) + "</t:When>";
			}
			// Like ReminderIsSet, IsResponseRequested is written in both states.
			if(isResponseRequested)
			{
				s += "<t:IsResponseRequested>true</t:IsResponseRequested>";
			}
            else
            {
                s += "<t:IsResponseRequested>false</t:IsResponseRequested>";
            }

			// Each attendee writes its own XML; the wrapper is omitted for an empty list, so no
			// empty RequiredAttendees element is written.
			if(requiredAttendees.Count > 0)
			{
				s += "<t:RequiredAttendees>";

				for(int i = 0; i < requiredAttendees.Count; i++)
				{
					s += requiredAttendees[i].ToXml();		
				}

				s += "</t:RequiredAttendees>";
			}

			if(optionalAttendees.Count > 0)
			{
				s += "<t:OptionalAttendees>";
				
				for(int i = 0; i < optionalAttendees.Count; i++)
				{
					s += optionalAttendees[i].ToXml();		
				}

				s += "</t:OptionalAttendees>";
			}

			if(resources.Count > 0)
			{
				s += "<t:Resources>";
				
				for(int i = 0; i < resources.Count; i++)
				{
					s += resources[i].ToXml();		
				}

				s += "</t:Resources>";
			}

			// Recurrence is written through ToString, not through a ToXml method.
			if(recurrence != null)
			{
				s += recurrence.ToString();
			}

			// MeetingTimeZone is written after Recurrence, but its presence has already decided
			// the format of Start, End and ReminderDueBy above.
			if(meetingTimeZone != null)
			{
				s += meetingTimeZone.ToString(); 
			}

			if(startTimeZone != null)
			{
				// Start and end time zone definitions take the name of the element to write.
				s += startTimeZone.ToXml("StartTimeZone"); 
			}

			if(endTimeZone != null)
			{
				s += endTimeZone.ToXml("EndTimeZone"); 
			}

			if(conferenceType > 0)
			{
				s += "<t:ConferenceType>" + conferenceType + "</t:ConferenceType>";
			}
			if(allowNewTimeProposal)
			{
				s += "<t:AllowNewTimeProposal>true</t:AllowNewTimeProposal>";
			}
			if(isOnlineMeeting)
			{
				s += "<t:IsOnlineMeeting>true</t:IsOnlineMeeting>";
			}
			if(meetingWorkspaceUrl != null)
			{
				s = s + "<t:MeetingWorkspaceUrl>" + Util.EncodeEscapeCharacters(meetingWorkspaceUrl) + "</t:MeetingWorkspaceUrl>";
			}
			if(netShowUrl != null)
			{
				s = s + "<t:NetShowUrl>" + Util.EncodeEscapeCharacters(netShowUrl) + "</t:NetShowUrl>";
			}
			if(joinOnlineMeetingUrl != null)
			{
				s = s + "<t:JoinOnlineMeetingUrl>" + Util.EncodeEscapeCharacters(joinOnlineMeetingUrl) + "</t:JoinOnlineMeetingUrl>";
			}
			if(onlineMeetingSettings != null)
			{
				// Online meeting settings are the last child before the closing tag.
				s += onlineMeetingSettings.ToXml();
			}
			s += "</t:CalendarItem>";
			
			return s;
		}		

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			// Returns the subject when it is non-null, even if empty; only a null subject falls
			// back to the base class text.
			if(subject != null)
			{
				return subject;
			}
			else
			{
				return base.ToString();
			}
		}

		/// <summary>
		/// Gets or sets appointment reminder's next time.
		/// </summary>
		public System.DateTime ReminderNextTime
		{
			get
			{
				return reminderNextTime;
			}
			set
			{
				reminderNextTime = value;
			}
		}

		/// <summary>
		/// Gets appointment start time, as applicable.
		/// </summary>
		public System.DateTime StartWallClock
		{
			// No setter: the value comes only from a parsed StartWallClock element and stays
			// DateTime.MinValue otherwise.
			get
			{
				return startWallClock;
			}
		}

		/// <summary>
		/// Gets appointment end time, as applicable.
		/// </summary>
		public System.DateTime EndWallClock
		{
			get
			{
				return endWallClock;
			}
		}

		/// <summary>
		/// Gets or sets unique identifier for the calendar item on the client or the organizer.
		/// </summary>
		public string Uid
		{
			get
			{
				return uid;
			}
			set
			{
				uid = value;
			}
		}

		/// <summary>
		/// Gets the original date and time of the calendar meeting item.
		/// </summary>
		public System.DateTime RecurrenceId
		{
			get
			{
				// Read-only and never written back; DateTime.MinValue when the element was absent.
				return recurrenceId;
			}
		}

		/// <summary>
		/// Gets date and time meeting response was sent.
		/// </summary>
		public System.DateTime DateTimeStamp
		{
			get
			{
				return dateTimeStamp;
			}
		}

		/// <summary>
		/// Gets or sets the start time of the calendar item.
		/// </summary>
		public System.DateTime StartTime
		{
			get
			{
				return startTime;
			}
			set
			{
				// A start time is written only when greater than DateTime.MinValue, and its
				// written form depends on MeetingTimeZone.
				startTime = value;
			}
		}

		/// <summary>
		/// Gets or sets the finish time of the event to which the calendar item refers.
		/// </summary>
		public System.DateTime EndTime
		{
			get
			{
				return endTime;
			}
			set
			{
				endTime = value;
			}
		}

		/// <summary>
		/// Gets the original start time of a calendar item if it has been moved to a different time by an attendee.
		/// </summary>
		public System.DateTime OriginalStartTime
		{
			get
			{
				return originalStartTime;
			}
		}

		/// <summary>
		/// Gets or sets if the calendar event is "all day".
		/// </summary>
		public bool IsAllDayEvent
		{
			get
			{
				return isAllDayEvent;
			}
			set
			{
				isAllDayEvent = value;
			}
		}

		/// <summary>
		/// Gets or sets what the user's free/busy status should show as, if it is different than BusyType.
		/// </summary>
		public LegacyFreeBusy LegacyFreeBusyStatus
		{
			get
			{
				return legacyFreeBusyStatus;
			}
			set
			{
				legacyFreeBusyStatus = value;
			}
		}

		/// <summary>
		/// Gets or sets the location where the event is intended to be held.
		/// </summary>
		public string Location
		{
			get
			{
				return location;
			}
			set
			{
				location = value;
			}
		}

		/// <summary>
		/// Gets or sets the time and date range the calendar event will be held.
		/// </summary>
		public string When
		{
			get
			{
				return when;
			}
			set
			{
				when = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether calendar item is a meeting.
		/// </summary>
		public bool IsMeeting
		{
			get
			{
				return isMeeting;
			}
		}

		/// <summary>
		/// Gets a value indicating whether calendar item has been cancelled.
		/// </summary>
		public bool IsCancelled
		{
			get
			{
				return isCancelled;
			}
		}

		/// <summary>
		/// Gets a value indicating whether calendar item occurs one or more times.
		/// </summary>
		public bool IsRecurring
		{
			get
			{
				return isRecurring;
			}
		}

		/// <summary>
		/// Gets a value indicating whether meeting request for this calendar item was sent or not.
		/// </summary>
		public bool MeetingRequestWasSent
		{
			get
			{
				return meetingRequestWasSent;
			}
		}

		/// <summary>
		/// Gets or sets whether a response is requested to the meeting request.
		/// </summary>
		public bool IsResponseRequested
		{
			get
			{
				return isResponseRequested;
			}
			set
			{
				isResponseRequested = value;
			}
		}

		/// <summary>
		/// Gets if item is a single instance.
		/// </summary>
		public InstanceType InstanceType
		{
			get
			{
				return instanceType;
			}
		}

		/// <summary>
		/// Gets the logged-on user's response to the meeting request.
		/// </summary>
		public ResponseType MyResponse
		{
			get
			{
				return myResponse;
			}
		}

		/// <summary>
		/// Gets the meeting organizer.
		/// </summary>
		public Mailbox Organizer
		{
			get
			{
				return organizer;
			}
		}

		/// <summary>
		/// Gets required attendees.
		/// </summary>
		public IList<Attendee> RequiredAttendees
		{
			get
			{
				// Returns the field itself, so attendees added through this property are written
				// by ToCreateXml.
				return requiredAttendees;
			}
		}

		/// <summary>
		/// Gets optional attendees.
		/// </summary>
		public IList<Attendee> OptionalAttendees
		{
			get
			{
				return optionalAttendees;
			}
		}

		/// <summary>
		/// Gets resources attendees.
		/// </summary>
		public IList<Attendee> Resources
		{
			get
			{
				return resources;
			}
		}

		/// <summary>
		/// Gets the number of meetings that overlap this meeting.
		/// </summary>
		public int ConflictingMeetingCount
		{
			get
			{
				// Reports the parsed count, not ConflictingMeetings.Count.
				return conflictingMeetingCount;
			}
		}

		/// <summary>
		/// Gets the number of meetings that are adjacent to this meeting.
		/// </summary>
		public int AdjacentMeetingCount
		{
			get
			{
				return adjacentMeetingCount;
			}
		}

		/// <summary>
		/// Gets overlap this meeting.
		/// </summary>
		public IList<Item> ConflictingMeetings
		{
			get
			{
				// The entries are Appointment objects typed as Item, so a caller can cast them
				// back to Appointment.
				return conflictingMeetings;
			}
		}

		/// <summary>
		/// Gets adjacent to this meeting.
		/// </summary>
		public IList<Item> AdjacentMeetings
		{
			get
			{
				return adjacentMeetings;
			}
		}

		/// <summary>
		/// Gets a duration of the event.
		/// </summary>
		public string Duration
		{
			get
			{
				// Raw element text, null when no Duration element was parsed.
				return duration;
			}
		}

		/// <summary>
		/// Gets time zone description.
		/// </summary>
		public string TimeZone
		{
			get
			{
				return timeZone;
			}
		}

		/// <summary>
		/// Gets date and time the meeting response was received.
		/// </summary>
		public System.DateTime ReplyTime
		{
			get
			{
				return replyTime;
			}
		}

		/// <summary>
		/// Gets the response sequence number, indicates the revision number of the meeting.
		/// </summary>
		public int SequenceNumber
		{
			get
			{
				return sequenceNumber;
			}
		}
		
		/// <summary>
		/// Gets appointment state.
		/// </summary>
		public int State
		{
			get
			{
				// A plain integer from AppointmentState; no enum mapping is applied.
				return state;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence structure that generates occurrences of a calendar item that repeats.
		/// </summary>
		public Recurrence Recurrence
		{
			get
			{
				return recurrence;
			}
			set
			{
				recurrence = value;
			}
		}

		/// <summary>
		/// Gets the first occurrence of the event.
		/// </summary>
		public Occurrence FirstOccurrence
		{
			get
			{
				return firstOccurrence;
			}
		}

		/// <summary>
		/// Gets the last occurrence of the event.
		/// </summary>
		public Occurrence LastOccurrence
		{
			get
			{
				return lastOccurrence;
			}
		}

		/// <summary>
		/// Gets collection that indicates occurrences that have been moved from the pattern of the recurring meeting or that have been changed in some way that the occurrence is no longer identical to the pattern.
		/// </summary>
		public IList<Occurrence> ModifiedOccurrences
		{
			get
			{
				return modifiedOccurrences;
			}
		}

		/// <summary>
		/// Gets collection that indicates generated occurrences that are not present in the series generated from the recurrence pattern.
		/// </summary>
		public IList<DeletedOccurrence> DeletedOccurrences
		{
			get
			{
				return deletedOccurrences;
			}
		}

		/// <summary>
		/// Gets or sets the time zone that is associated with a calendar item.
		/// </summary>
		public TimeZone MeetingTimeZone
		{
			get
			{
				// Setting this changes how ToCreateXml formats Start, End and ReminderDueBy, not
				// only whether a time zone element is written.
				return meetingTimeZone;
			}
			set
			{
				meetingTimeZone = value;
			}
		}

		/// <summary>
		/// Gets or sets the time zone that is associated with a calendar item's start time.
		/// </summary>
		public TimeZoneDefinition StartTimeZone
		{
			get
			{
				return startTimeZone;
			}
			set
			{
				startTimeZone = value;
			}
		}

		/// <summary>
		/// Gets or sets the time zone that is associated with a calendar item's end time.
		/// </summary>
		public TimeZoneDefinition EndTimeZone
		{
			get
			{
				return endTimeZone;
			}
			set
			{
				endTimeZone = value;
			}
		}

		/// <summary>
		/// Gets or sets the Exchange conference setting type ID.
		/// </summary>
		public int ConferenceType
		{
			get
			{
				// Values of zero or below are not written.
				return conferenceType;
			}
			set
			{
				conferenceType = value;
			}
		}

		/// <summary>
		/// Gets or sets whether attendee-proposed alternate dates and times are allowed.
		/// </summary>
		public bool AllowNewTimeProposal
		{
			get
			{
				return allowNewTimeProposal;
			}
			set
			{
				allowNewTimeProposal = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the meeting was set up using an online meeting service.
		/// </summary>
		public bool IsOnlineMeeting
		{
			get
			{
				return isOnlineMeeting;
			}
			set
			{
				isOnlineMeeting = value;
			}
		}

		/// <summary>
		/// Gets or sets a meeting workspace URL.
		/// </summary>
		public string MeetingWorkspaceUrl
		{
			get
			{
				return meetingWorkspaceUrl;
			}
			set
			{
				meetingWorkspaceUrl = value;
			}
		}

		/// <summary>
		/// Gets or sets a NetShow URL.
		/// </summary>
		public string NetShowUrl
		{
			get
			{
				return netShowUrl;
			}
			set
			{
				netShowUrl = value;
			}
		}

		/// <summary>
		/// Gets or sets the enhanced location attribute.
		/// </summary>
		public EnhancedLocation EnhancedLocation
		{
			get
			{
				return enhancedLocation;
			}
			set
			{
				enhancedLocation = value;
			}
		}

		/// <summary>
		/// Gets or sets the join online meeting URL.
		/// </summary>
		public string JoinOnlineMeetingUrl
		{
			get
			{
				return joinOnlineMeetingUrl;
			}
			set
			{
				joinOnlineMeetingUrl = value;
			}
		}

		/// <summary>
		/// Gets or sets the online meeting settings.
		/// </summary>
		public OnlineMeetingSettings OnlineMeetingSettings
		{
			get
			{
				return onlineMeetingSettings;
			}
			set
			{
				onlineMeetingSettings = value;
			}
		}

        /// <summary>
        /// Gets or sets busy status.
        /// </summary>		
        public BusyStatus BusyStatus
        {
            get
            {
                // BusyStatus.None means no busy status property is written.
                return busyStatus;
            }

            set
            {
                busyStatus = value;
            }
        }

        /// <summary>
        /// Gets or sets meeting status.
        /// </summary>		
        public MeetingStatus MeetingStatus
        {
            get
            {
                return meetingStatus;
            }

            set
            {
                meetingStatus = value;
            }
        }

        /// <summary>
        /// Gets or sets response status.
        /// </summary>		
        public ResponseStatus ResponseStatus
        {
            get
            {
                return responseStatus;
            }

            set
            {
                responseStatus = value;
            }
        }

		/// <summary>
		/// Gets or sets if calendar item is private.
		/// </summary>
		public bool IsPrivate
		{
			get
			{
				// Only true is written; false is expressed by leaving the property out.
				return isPrivate;
			}
			set
			{
				isPrivate = value;
			}
		}

		/// <summary>
		/// Gets or sets the common start time of the item instance.
		/// </summary>
		public DateTime CommonStartTime
		{
			get
			{
				return commonStartTime;
			}
			set
			{
				commonStartTime = value;
			}
		}

		/// <summary>
		/// Gets or sets the common end time of the item instance.
		/// </summary>
		public DateTime CommonEndTime
		{
			get
			{
				return commonEndTime;
			}
			set
			{
				commonEndTime = value;
			}
		}

		/// <summary>
		/// Gets or sets if the reminder has been modified for this particular item or whether it's using the default value.
		/// </summary>
		public bool ReminderOverrideDefault
		{
			get
			{
				return reminderOverrideDefault;
			}
			set
			{
				reminderOverrideDefault = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether sound should be played when the reminder triggers. The default setting is false.
		/// </summary>
		public bool ReminderPlaySound
		{
			get
			{
				return reminderPlaySound;
			}
			set
			{
				reminderPlaySound = value;
			}
		}

		/// <summary>
		/// Gets or sets a sound file that will be played when the reminder triggers.
		/// </summary>
		public string ReminderSoundFile
		{
			get
			{
				return reminderSoundFile;
			}
			set
			{
				reminderSoundFile = value;
			}
		}

		/// <summary>
		/// Gets or sets item color.
		/// </summary>
		public int Label
		{
			get
			{
				// -1 means no label; any value from 0 up is written.
				return label;
			}
			set
			{
				label = value;
			}
		}

		/// <summary>
		/// Gets or sets recurrence pattern.
		/// </summary>
		public string RecurrencePattern
		{
			get
			{
				return recurrencePattern;
			}
			set
			{
				recurrencePattern = value;
			}
		}

		/// <summary>
		/// Gets or sets beginning of the date range over which the calendar recurrence repeats.
		/// </summary>
		public System.DateTime RecurrenceStart
		{
			get
			{
				return recurrenceStart;
			}
			set
			{
				recurrenceStart = value;
			}
		}

		/// <summary>
		/// Gets or sets end of the date range over which the calendar recurrence repeats.
		/// </summary>
		public System.DateTime RecurrenceEnd
		{
			get
			{
				return recurrenceEnd;
			}
			set
			{
				recurrenceEnd = value;
			}
		}

		/// <summary>
		/// Gets or sets priority.
		/// </summary>
		public Priority Priority
		{
			get
			{
				return priority;
			}
			set
			{
				priority = value;
			}
		}
	}
}
