/*
 * Converts a task item between the server's XML and a typed object. The internal reader
 * constructor passes an XmlTextReader to Parse, which walks the reader one node at a time until
 * the closing Task tag. Parse fills fields declared here and fields inherited from Item.
 * ToCreateXml turns the same fields back into a t:Task fragment for a create request, writing each
 * value only when it differs from its default (DateTime.MinValue, zero, null, None or an empty
 * list), so those defaults mean "not set". Extended properties are matched by MAPI tag or by
 * numeric id into typed fields, and every one is also kept in extendedProperties.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents an item in Exchange server that is used to track something that needs to be done.
	/// </summary>
	public class Task : Item
	{
        /// <summary>
        /// Whole-number work amount. Parse overwrites it only when the ActualWork text is
        /// non-empty, and ToCreateXml writes it only when it is above zero, so zero never reaches
        /// the output.
        /// </summary>
        private int							actualWork;
        /// <summary>
        /// Filled only by Parse from the AssignedTime element. It stays DateTime.MinValue when that
        /// element is absent, and the property over it has no setter.
        /// </summary>
        private DateTime					assignedTime;
        private string						billingInformation;
        /// <summary>
        /// Read-only count taken from the ChangeCount element. Empty text leaves it at zero, and
        /// non-numeric text makes int.Parse throw.
        /// </summary>
        private int							changeCount;
        /// <summary>
        /// Created together with the object so Parse can append to it and ToCreateXml can test
        /// Count without a null check. The Companies property returns this same instance, so
        /// callers edit the list in place.
        /// </summary>
        private IList<string>				companies					= new List<string>();
        private DateTime					completeDate;
        private IList<string>				contacts					= new List<string>();
        /// <summary>
        /// Starts at None and keeps that value when the DelegationState text is empty. It is only
        /// ever assigned by Parse.
        /// </summary>
        private TaskDelegateState			delegationState				= TaskDelegateState.None;
        private string						delegator;
        /// <summary>
        /// DateTime.MinValue marks the date as unset: ToCreateXml writes DueDate only for values
        /// later than MinValue.
        /// </summary>
        private DateTime					dueDate;
        /// <summary>
        /// Parse sets this to true whenever the element text is anything but "0". It starts false
        /// and the property has no setter.
        /// </summary>
        private bool						isAssignmentEditable;
        private bool						isComplete;
        private bool						isRecurring;
        private bool						isTeamTask;
        private string						mileage;
        private string						owner;
        /// <summary>
        /// The 0 to 100 range is enforced only by the PercentComplete setter; Parse assigns the
        /// parsed double to this field directly.
        /// </summary>
        private double						percentComplete;
        /// <summary>
        /// Built by TaskRecurrence from the reader and written back through its ToString inside
        /// ToCreateXml. Null means no recurrence element is produced.
        /// </summary>
        private TaskRecurrence				recurrence;
        private DateTime					startDate;
        /// <summary>
        /// None means unset: ToCreateXml skips the Status element for it, and Parse keeps it when
        /// the text is empty.
        /// </summary>
        private TaskStatus					status						= TaskStatus.None;
        private string						statusDescription;
        private int							totalWork;
        /// <summary>
        /// This field and the ones down to reminderTime are carried as extended properties rather
        /// than task elements. Parse reads them by numeric id and property set, and ToCreateXml
        /// writes them through TaskPropertyPath entries.
        /// </summary>
        private bool						isPrivate;
        private DateTime					commonStartDate;
        private DateTime					commonEndDate;
        private bool						reminderOverrideDefault;
        private bool						reminderPlaySound;
        private string						reminderSoundFile;
        private DateTime					reminderTime;
        /// <summary>
        /// Filled only from the PR_PRIORITY extended property during parsing. It stays None when
        /// that property is absent or empty.
        /// </summary>
        private Priority					priority					= Priority.None;

		/// <summary>
		/// Initializes a new instance of the Task class.
		/// </summary>
		public Task()
		{

		}

		/// <summary>
		/// Initializes a new instance of the Task class.
		/// </summary>
		/// <param name="subject">The subject of the task</param>
		public Task(string subject)
		{
			// Sets the subject inherited from Item, which is also the text ToString returns for
			// this task.
			this.subject = subject;
		}

		/// <summary>
		/// Initializes a new instance of the Task class with the specified MIME content.
		/// </summary>
		/// <param name="mimeContent">The mime content of the task</param>
		public Task(MimeContent mimeContent)
		{
			// When set, ToCreateXml writes this MIME content first inside t:Task, ahead of every
			// other element.
			this.mimeContent = mimeContent;
		}
	

		/// <summary>
		/// Used when reading a response. The reader is expected on the Task start tag, and
		/// construction consumes input up to the matching end tag.
		/// </summary>
		internal Task(XmlTextReader reader) 
		{
			Parse(reader);
		}

		/// <summary>
		/// Each pass tests the current node against one branch per known element name, always in
		/// the types namespace. Plain values are taken with ReadString, which leaves the reader on
		/// that child's end tag, so the Read at the bottom of the loop steps past it. Complex
		/// children are handed to their own constructors, which advance the reader themselves.
		/// Elements with no matching branch are passed over one node at a time by the same bottom
		/// Read.
		/// </summary>
		private void Parse(XmlTextReader reader) 
		{
			// The loop ends only through the Task end tag (break) or an empty <Task/> (return).
			// Each pass handles at most one element and then advances.
			while(true)
			{
				// Every test also requires the types namespace, so an element with the same local
				// name in another namespace falls through and is skipped.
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
					// The text is stored as read. An empty element gives an empty string here, not
					// null, so ToCreateXml would still write an empty ItemClass.
					itemClass = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					subject = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					mimeContent = new MimeContent(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sensitivityText = reader.ReadString();
					
					// Empty text leaves sensitivity at its current value instead of passing an
					// empty string to EnumUtil.
					if(sensitivityText != null && sensitivityText.Length > 0)
					{
						sensitivity = EnumUtil.ParseSensitivity(sensitivityText);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					body = new Body(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Inner loop over the attachment list. Each FileAttachment or ItemAttachment
					// child becomes an info object appended to attachments, and the loop stops on
					// the Attachments end tag or on an empty <Attachments/>; the outer Read then
					// moves past it.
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

						// This check runs after the child tests on every pass, so an empty
						// <Attachments/> breaks on the first pass without adding anything.
						if(reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string sizeText = reader.ReadString();

					if(sizeText != null && sizeText.Length > 0)
					{
						// int.Parse throws FormatException for text that is not a whole number and
						// OverflowException for values beyond int range.
						size = int.Parse(sizeText);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Same pattern as the attachment loop. The text of each String child is
					// appended to categories, duplicates included, and an empty <Categories/> ends
					// the loop at once.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI=="http://schemas.microsoft.com/exchange/services/2006/types")
						{
							string category = reader.ReadString();
							categories.Add(category);
				
						}

						// Tested on every pass, including the first, which is still on the
						// Categories start tag; an empty element therefore exits before any Read.
						if(reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string importanceText = reader.ReadString();
					if(importanceText != null && importanceText.Length > 0)
					{
						importance = EnumUtil.ParseImportance(importanceText);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ParseDateTime is called without the empty-text guard used for the numeric
					// and boolean fields.
					string dataTimeCreatedText = reader.ReadString();
					createdTime = Util.ParseDateTime(dataTimeCreatedText);
				}
				else if(reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string hasAttachmentsText = reader.ReadString();
					
					if(hasAttachmentsText != null && hasAttachmentsText.Length > 0)
					{
						// bool.Parse accepts "true" or "false" in any letter case, ignoring
						// surrounding white space, and throws FormatException for anything else,
						// such as "1".
						hasAttachments = bool.Parse(hasAttachmentsText);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					culture = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string reminderText = reader.ReadString();
					reminderDueBy = Util.ParseDateTime(reminderText);
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string isSetText = reader.ReadString();
					
					if(isSetText != null && isSetText.Length > 0)
					{
						reminderIsSet = bool.Parse(isSetText);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string reminderMinutesBeforeStartText = reader.ReadString();
					
					if(reminderMinutesBeforeStartText != null && reminderMinutesBeforeStartText.Length > 0)
					{
						// A whole number of minutes. Text such as "15.5" makes int.Parse throw
						// rather than round.
						reminderMinutesBeforeStart = int.Parse(reminderMinutesBeforeStartText);
					}
				}
                else if (reader.IsStartElement() && reader.LocalName == "ActualWork" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                   string actualWorkText = reader.ReadString();
                    if (actualWorkText != null && actualWorkText.Length > 0)
                    {
                        // Whole-number parse, so fractional text throws here instead of being
                        // truncated.
                        actualWork = int.Parse(actualWorkText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "AssignedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string assignedTimeText = reader.ReadString();
                    // Read-only afterwards, because AssignedTime has no setter; this is the only
                    // place the value is assigned.
                    assignedTime = Util.ParseDateTime(assignedTimeText);
                }
                else if (reader.IsStartElement() && reader.LocalName == "BillingInformation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    billingInformation = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ChangeCount" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string changeCountText = reader.ReadString();

                    if (changeCountText != null && changeCountText.Length > 0)
                    {
                        changeCount = int.Parse(changeCountText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Companies" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Appends to the list created with the object, so values already in the list
                    // stay ahead of the parsed ones.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string company = reader.ReadString();
                            companies.Add(company);

                        }

                        if (reader.LocalName == "Companies" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "CompleteDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string compeleteDateText = reader.ReadString();
                    // CompleteDate is later written back only when it is later than
                    // DateTime.MinValue.
                    completeDate = Util.ParseDateTime(compeleteDateText);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Contacts" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Same loop pattern as Companies, collecting each String child into contacts
                    // until the Contacts end tag or an empty element.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string contact = reader.ReadString();
                            contacts.Add(contact);

                        }

                        if (reader.LocalName == "Contacts" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DelegationState" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string delegationStateText = reader.ReadString();

                    if (delegationStateText != null && delegationStateText.Length > 0)
                    {
                        // EnumUtil turns the text into a TaskDelegateState. Empty text keeps the
                        // None default.
                        delegationState = EnumUtil.ParseTaskDelegateState(delegationStateText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Delegator" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    delegator = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "DueDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string dueDateText = reader.ReadString();
                    dueDate = Util.ParseDateTime(dueDateText);
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAssignmentEditable" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string isAssignmentEditableText = reader.ReadString();

                    // Any text other than exactly "0", including "false" or empty text, results in
                    // true.
                    if (isAssignmentEditableText != "0")
                    {
                        isAssignmentEditable = true;
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsComplete" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string isCompleteText = reader.ReadString();

                    if (isCompleteText != null && isCompleteText.Length > 0)
                    {
                        // May later be overwritten by the task-set extended property with id
                        // 33052, whichever of the two comes later in the stream.
                        isComplete = bool.Parse(isCompleteText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsRecurring" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string isRecurringText = reader.ReadString();

                    if (isRecurringText != null && isRecurringText.Length > 0)
                    {
                        // Also assignable from the task-set extended property with id 33062; the
                        // value read last wins.
                        isRecurring = bool.Parse(isRecurringText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsTeamTask" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string isTeamTaskText = reader.ReadString();

                    if (isTeamTaskText != null && isTeamTaskText.Length > 0)
                    {
                        // Also assignable from the task-set extended property with id 33027; the
                        // value read last wins.
                        isTeamTask = bool.Parse(isTeamTaskText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Mileage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Kept as free text, with no numeric parsing.
                    mileage = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Owner" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Can be replaced afterwards by the task-set extended property with id 33055
                    // if that appears later in the stream.
                    owner = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "PercentComplete" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string percentCompleteText = reader.ReadString();

                    if (percentCompleteText != null && percentCompleteText.Length > 0)
                    {
                        // Invariant culture makes "12.5" read as twelve and a half even on
                        // machines whose culture uses a comma separator. No range check happens
                        // here, unlike the PercentComplete setter.
                        percentComplete = double.Parse(percentCompleteText, CultureInfo.InvariantCulture);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Recurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // TaskRecurrence reads the whole Recurrence subtree from the reader.
                    recurrence = new TaskRecurrence(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "StartDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string startDateText = reader.ReadString();
                    startDate = Util.ParseDateTime(startDateText);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Status" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string statusText = reader.ReadString();

                    if (statusText != null && statusText.Length > 0)
                    {
                        // EnumUtil maps the text to a TaskStatus. Empty text keeps the None
                        // default, which ToCreateXml then omits.
                        status = EnumUtil.ParseTaskStatus(statusText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "StatusDescription" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    statusDescription = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "TotalWork" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string totalWorkText = reader.ReadString();
                    if (totalWorkText != null && totalWorkText.Length > 0)
                    {
                        // Zero after parsing behaves like absent on output, because ToCreateXml
                        // writes TotalWork only when it is above zero.
                        totalWork = int.Parse(totalWorkText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string isAssociatedText = reader.ReadString();

                    if (isAssociatedText != null && isAssociatedText.Length > 0)
                    {
                        // isAssociated is an inherited field and is only set when the text is
                        // non-empty.
                        isAssociated = bool.Parse(isAssociatedText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "WebClientEditFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    webClientEditFormQueryString = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "WebClientReadFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    webClientReadFormQueryString = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The conversation id is read with the same ItemId type as the item's own id,
                    // given its own element name.
                    conversationId = new ItemId(reader, "ConversationId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    storeEntryId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // UniqueBody and TextBody reuse the Body reader with their own element names,
                    // while the plain Body branch uses the constructor without a name.
                    uniqueBody = new Body(reader, "UniqueBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    effectiveRights = new EffectiveRights(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The element is LastModifiedName and the field is lastModifierName; both
                    // names are kept as they stand.
                    lastModifierName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string lastModifiedTimeText = reader.ReadString();
                    lastModifiedTime = Util.ParseDateTime(lastModifiedTimeText);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Flag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    flag = new Flag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InstanceKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    instanceKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // PolicyTag is stored in retentionTag, and ToCreateXml writes it back under
                    // the PolicyTag element name.
                    retentionTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    archiveTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string retentionDateText = reader.ReadString();
                    retentionDate = Util.ParseDateTime(retentionDateText);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    preview = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string nextPredictedActionText = reader.ReadString();

                    if (nextPredictedActionText != null && nextPredictedActionText.Length > 0)
                    {
                        // NextPredictedAction and GroupingAction both go through
                        // ParsePredictedMessageAction, so they share one enum.
                        nextPredictedAction = EnumUtil.ParsePredictedMessageAction(nextPredictedActionText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string groupingActionText = reader.ReadString();

                    if (groupingActionText != null && groupingActionText.Length > 0)
                    {
                        groupingAction = EnumUtil.ParsePredictedMessageAction(groupingActionText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string blockStatusText = reader.ReadString();

                    if (blockStatusText != null && blockStatusText.Length > 0)
                    {
                        blockStatus = bool.Parse(blockStatusText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string hasBlockedImagesText = reader.ReadString();

                    if (hasBlockedImagesText != null && hasBlockedImagesText.Length > 0)
                    {
                        hasBlockedImages = bool.Parse(hasBlockedImagesText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    textBody = new Body(reader, "TextBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string iconIndexText = reader.ReadString();

                    if (iconIndexText != null && iconIndexText.Length > 0)
                    {
                        // EnumUtil converts the icon index text. Empty text leaves the inherited
                        // field unchanged.
                        iconIndex = EnumUtil.ParseIconIndex(iconIndexText);
                    }
                }
				else if(reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The property is read once, then its path type decides the mapping:
					// PropertyTag paths are compared by tag and type, and PropertyId paths by id,
					// property set and type.
					ExtendedProperty extendedProperty = new ExtendedProperty(reader);

                    if (extendedProperty.PropertyPath is PropertyTag)
                    {
                        PropertyTag propertyTag = (PropertyTag)extendedProperty.PropertyPath;

                        // Both the tag and the MAPI type must equal those of the MapiPropertyTag
                        // constant; a matching tag with another type falls through unmapped.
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
                            // If a Body element with HTML type was already read, its text is used
                            // and this property's value is ignored. This only happens when Body
                            // comes before the extended property in the stream.
                            if (body != null && body.Type == BodyType.HTML)
                            {
                                bodyHtmlText = body.Text;
                            }
                            else
                            {
                                string encoded = extendedProperty.Value;
                                // A null or empty value leaves bodyHtmlText unchanged. Otherwise
                                // the value is treated as base64 for UTF-8 bytes, and
                                // Convert.FromBase64String throws FormatException on text that is
                                // not valid base64.
                                if (encoded != null && encoded.Length > 0)
                                {
                                    byte[] decoded = Convert.FromBase64String(encoded);
                                    bodyHtmlText = System.Text.Encoding.UTF8.GetString(decoded, 0, decoded.Length);
                                }
                            }						
						}
                        else if (propertyTag.Tag == MapiPropertyTag.PR_BODY.Tag && propertyTag.Type == MapiPropertyTag.PR_BODY.Type)
						{
							// Plain-text body taken as-is from PR_BODY, without decoding.
							bodyPlainText = extendedProperty.Value;
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_COMMENT.Tag && propertyTag.Type == MapiPropertyTag.PR_COMMENT.Type)
						{
							comment = extendedProperty.Value;
						}
                        else if (propertyTag.Tag == MapiPropertyTag.PR_PRIORITY.Tag && propertyTag.Type == MapiPropertyTag.PR_PRIORITY.Type)
						{
							string priorityText = extendedProperty.Value;
							if(priorityText != null && priorityText.Length > 0)
							{
								// Empty priority text keeps the current value rather than reaching
								// EnumUtil.
								priority = EnumUtil.ParsePriority(priorityText);
							}
						}
                    }
                    else if (extendedProperty.PropertyPath is PropertyId)
                    {
                        // Id, set and type must all match. A property with a known id but a
                        // different type is not mapped into a field, but it is still added to
                        // extendedProperties below.
                        PropertyId propertyId = (PropertyId)extendedProperty.PropertyPath;
                        if (propertyId.Id == 34054 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.Boolean)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                // Same empty-text guard and bool.Parse rules as the element-based
                                // booleans.
                                isPrivate = bool.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyId.Id == 34070 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.SystemTime)
                        {
                            // No empty-value guard here, so ParseDateTime receives whatever text
                            // the property carried.
                            commonStartDate = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (propertyId.Id == 34071 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.SystemTime)
                        {
                            commonEndDate = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (propertyId.Id == 34076 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.Boolean)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                reminderOverrideDefault = bool.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyId.Id == 34078 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.Boolean)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                reminderPlaySound = bool.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyId.Id == 34079 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.String)
                        {
                            reminderSoundFile = extendedProperty.Value;
                        }
                        else if (propertyId.Id == 34050 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.SystemTime)
                        {
                            // reminderTime comes only from this extended property; no Task element
                            // maps to it.
                            reminderTime = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (propertyId.Id == 33055 && propertyId.Set == StandardPropertySet.Task && propertyId.Type == MapiPropertyType.String)
                        {
                            // Overwrites any value taken from the Owner element, and the Owner
                            // element overwrites this if it comes later; the last one read wins.
                            owner = extendedProperty.Value;
                        }
                        else if (propertyId.Id == 33027 && propertyId.Set == StandardPropertySet.Task && propertyId.Type == MapiPropertyType.Boolean)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                // Shares the field with the IsTeamTask element, so the later of
                                // the two decides the value.
                                isTeamTask = bool.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyId.Id == 33052 && propertyId.Set == StandardPropertySet.Task && propertyId.Type == MapiPropertyType.Boolean)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                isComplete = bool.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyId.Id == 33062 && propertyId.Set == StandardPropertySet.Task && propertyId.Type == MapiPropertyType.Boolean)
                        {
                            if (extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                            {
                                isRecurring = bool.Parse(extendedProperty.Value);
                            }
                        }
                    }

                    // Every extended property is kept, whether or not it was mapped into a field
                    // above, so its raw form is available to ToCreateXml.
                    extendedProperties.Add(extendedProperty);
				}

				// Runs on every pass after the branches. The end tag finishes parsing, and an
				// empty <Task/> returns at once because no end tag follows it and reading on would
				// leave the task.
				if(reader.LocalName=="Task" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement) //<Task/>
					{
						return;
					}
				}

				// Advances one node. After a ReadString branch this steps off the child's end tag;
				// for unmatched elements it walks through their content node by node.
				reader.Read();
			}
		}

		/// <summary>
		/// Builds the create fragment by string concatenation. The output element order is exactly
		/// the order of the blocks below, so moving a block changes the XML sent. The t: prefix
		/// must be bound by the enclosing request document.
		/// </summary>
		internal override string ToCreateXml()
		{
			string xml = "<t:Task>";
			
			if(mimeContent != null)
			{
				// MimeContent produces its own XML, placed first when present.
				xml += mimeContent.ToXml();
			}

			if(itemClass != null)
			{
				// Text values pass through Util.EncodeEscapeCharacters before being placed between
				// tags.
				xml += "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
			}

			if(subject != null)
			{
				xml += "<t:Subject>" + Util.EncodeEscapeCharacters(subject) + "</t:Subject>";
			}

			if(sensitivity != Sensitivity.None)
			{
				// None means unset. The EnumUtil overload that takes the enum supplies the text
				// form.
				xml += "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
			}

			if(body != null)
			{
				xml += body.ToXml();
			}

			// An empty list writes nothing. A list holding only null entries still writes an empty
			// Categories element, because the Count check comes before the null filtering.
			if(categories.Count > 0)
			{
				xml += "<t:Categories>";
				for(int i=0; i < categories.Count; i++)
				{
					// Null entries are skipped one by one, so the remaining entries keep their
					// relative order.
					if(categories[i] != null)
					{
						xml += "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";
					}
				}
				xml += "</t:Categories>";
			}

			if(importance != Importance.None)
			{
				xml += "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
			}

			// CompareTo > 0 means later than MinValue; an unset field holds MinValue and is left
			// out.
			if(reminderDueBy.CompareTo(DateTime.MinValue) > 0)
			{
				// ToUniversalTime shifts Local values and treats Unspecified values as local, then
				// the invariant format adds milliseconds and a Z suffix. For example, a local time
				// of 09:15:30.250 in a UTC+2 zone is written as 07:15:30.250Z.
				xml += "<t:ReminderDueBy>" + reminderDueBy.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ",DateTimeFormatInfo.InvariantInfo) + "</t:ReminderDueBy>";
			}

			if(reminderIsSet)
			{
				// ReminderIsSet is always written, false included, unlike the other booleans,
				// which are written only when true.
				xml += "<t:ReminderIsSet>true</t:ReminderIsSet>";
			}
			else
			{
				xml += "<t:ReminderIsSet>false</t:ReminderIsSet>";
			}

			if(displayName != null)
			{
				// The display name is sent as the PR_DISPLAY_NAME extended property, with its
				// value passed in without escaping.
				ExtendedProperty dnProperty = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
				xml += dnProperty.ToString();
			}

			if(comment != null)
			{
				// The comment goes out through PR_COMMENT in the same way as the display name,
				// also without escaping.
				ExtendedProperty commentProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
				xml += commentProperty.ToString();
			}

            // Boolean extended properties are written only when true, so false is expressed by
            // leaving the property out.
            if (isPrivate)
            {
                ExtendedProperty isPrivateProperty = new ExtendedProperty(TaskPropertyPath.IsPrivate, "true");
                xml += isPrivateProperty.ToString();
            }

            if (commonStartDate.CompareTo(DateTime.MinValue) > 0)
            {
                // The DateTime overload of ExtendedProperty is used here, and the same MinValue
                // test as for the plain date elements decides whether it is written.
                ExtendedProperty commonStartDateProperty = new ExtendedProperty(TaskPropertyPath.CommonStartDate, commonStartDate);
                xml += commonStartDateProperty.ToString();
            }

            if (commonEndDate.CompareTo(DateTime.MinValue) > 0)
            {
                ExtendedProperty commonEndDateProperty = new ExtendedProperty(TaskPropertyPath.CommonEndDate, commonEndDate);
                xml += commonEndDateProperty.ToString();
            }

            if (reminderOverrideDefault)
            {
                ExtendedProperty reminderOverrideDefaultProperty = new ExtendedProperty(TaskPropertyPath.ReminderOverrideDefault, "true");
                xml += reminderOverrideDefaultProperty.ToString();
            }

            if (reminderPlaySound)
            {
                ExtendedProperty reminderPlaySoundProperty = new ExtendedProperty(TaskPropertyPath.ReminderPlaySound, "true");
                xml += reminderPlaySoundProperty.ToString();
            }

            if (reminderSoundFile != null)
            {
                // The sound file name is escaped before being wrapped, unlike displayName and
                // comment.
                ExtendedProperty reminderSoundFileProperty = new ExtendedProperty(TaskPropertyPath.ReminderSoundFile, Util.EncodeEscapeCharacters(reminderSoundFile));
                xml += reminderSoundFileProperty.ToString();
            }

            if (reminderTime.CompareTo(DateTime.MinValue) > 0)
            {
                ExtendedProperty reminderTimeProperty = new ExtendedProperty(TaskPropertyPath.ReminderTime, reminderTime);
                xml += reminderTimeProperty.ToString();
            }

            if (owner != null)
            {
                // The owner is escaped before being wrapped, like the sound file name.
                ExtendedProperty ownerProperty = new ExtendedProperty(TaskPropertyPath.Owner, Util.EncodeEscapeCharacters(owner));
                xml += ownerProperty.ToString();
            }

            if (isTeamTask)
            {
                ExtendedProperty isTeamTaskProperty = new ExtendedProperty(TaskPropertyPath.IsTeamTask, "true");
                xml += isTeamTaskProperty.ToString();
            }

            if (isComplete)
            {
                ExtendedProperty isCompleteProperty = new ExtendedProperty(TaskPropertyPath.IsComplete, "true");
                xml += isCompleteProperty.ToString();
            }

            if (isRecurring)
            {
                ExtendedProperty isRecurringProperty = new ExtendedProperty(TaskPropertyPath.IsRecurring, "true");
                xml += isRecurringProperty.ToString();
            }

			// All kept extended properties follow the typed ones, including those Parse read into
			// fields such as isPrivate or owner.
			for(int i=0; i < extendedProperties.Count; i++)
			{
				xml += extendedProperties[i].ToString();
			}

			if(flag != null)
			{
				xml += flag.ToXml();
			}

			if(retentionTag != null)
			{
				// retentionTag and archiveTag share the RetentionTag type and differ only in the
				// element name given to ToXml.
				xml += retentionTag.ToXml("PolicyTag");
			}

			if(archiveTag != null)
			{
				xml += archiveTag.ToXml("ArchiveTag");
			}

			if(retentionDate.CompareTo(DateTime.MinValue) > 0)
			{
				// Same UTC conversion and format as ReminderDueBy.
				xml += "<t:RetentionDate>" + retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ",DateTimeFormatInfo.InvariantInfo) + "</t:RetentionDate>";
			}

            if (actualWork > 0)
            {
                // Zero or negative work is omitted. The int is concatenated directly into the
                // element text.
                xml += "<t:ActualWork>" + actualWork + "</t:ActualWork>";
            }

            if (billingInformation != null)
            {
                xml += "<t:BillingInformation>" + Util.EncodeEscapeCharacters(billingInformation) + "</t:BillingInformation>";
            }

            // Same list rules as Categories: null entries are dropped and an empty list writes
            // nothing.
            if (companies.Count > 0)
            {
                xml += "<t:Companies>";
                for (int i = 0; i < companies.Count; i++)
                {
                    if (companies[i] != null)
                    {
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(companies[i]) + "</t:String>";
                    }
                }
                xml += "</t:Companies>";
            }

            if (completeDate.CompareTo(DateTime.MinValue) > 0)
            {
                // Written only when later than MinValue, using the same UTC conversion and format
                // as the other dates.
                xml += "<t:CompleteDate>" + completeDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", DateTimeFormatInfo.InvariantInfo) + "</t:CompleteDate>";
            }

            // Same pattern as Companies, each non-null contact escaped into a String element.
            if (contacts.Count > 0)
            {
                xml += "<t:Contacts>";
                for (int i = 0; i < contacts.Count; i++)
                {
                    if (contacts[i] != null)
                    {
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(contacts[i]) + "</t:String>";
                    }
                }
                xml += "</t:Contacts>";
            }

            if (dueDate.CompareTo(DateTime.MinValue) > 0)
            {
                xml += "<t:DueDate>" + dueDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", DateTimeFormatInfo.InvariantInfo) + "</t:DueDate>";
            }

            if (mileage != null)
            {
                xml += "<t:Mileage>" + Util.EncodeEscapeCharacters(mileage) + "</t:Mileage>";
            }

            // Zero is treated as unset and omitted. Invariant formatting writes 37.5 as "37.5" on
            // any machine culture.
            if (percentComplete > 0)
            {
                xml += "<t:PercentComplete>" + percentComplete.ToString(CultureInfo.InvariantCulture) + "</t:PercentComplete>";
            }

            if (recurrence != null)
            {
                // TaskRecurrence supplies its own XML through ToString.
                xml += recurrence.ToString();
            }

            if (startDate.CompareTo(DateTime.MinValue) > 0)
            {
                xml += "<t:StartDate>" + startDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", DateTimeFormatInfo.InvariantInfo) + "</t:StartDate>";
            }

            if (status != TaskStatus.None)
            {
                // The enum is converted to its element text by the EnumUtil overload that takes a
                // TaskStatus.
                xml += "<t:Status>" + EnumUtil.ParseTaskStatus(status) + "</t:Status>";
            }

            if (totalWork > 0)
            {
                // Like ActualWork, only positive values are written.
                xml += "<t:TotalWork>" + totalWork + "</t:TotalWork>";
            }

			xml += "</t:Task>";
			return xml;
		}

		/// <summary>
		/// Returns a string that represents the task.
		/// </summary>
		/// <returns>A System.String that represents the task.</returns>
		public override string ToString()
		{
            // A non-null subject is returned even when it is an empty string. Only a null subject
            // falls back to the base implementation.
            if (subject != null)
            {
                return subject;
            }
            else
            {
                return base.ToString();
            }
		}

        /// <summary>
        /// Gets or sets the actual amount of effort contributed so far towards completion of the task.
        /// </summary>
        public int ActualWork
        {
            get
            {
                return actualWork;
            }
            set
            {
                actualWork = value;
            }
        }

        /// <summary>
        /// Gets the date and time when this task was delegated to the task's assignee.
        /// </summary>
        public DateTime AssignedTime
        {
            // Read-only because only Parse assigns this value.
            get
            {
                return assignedTime;
            }
        }
        
        /// <summary>
        /// Gets the billing information associated with the task.
        /// </summary>
        public string BillingInformation
        {
            get
            {
                return billingInformation;
            }
            set
            {
                billingInformation = value;
            }
        }
        
        /// <summary>
        /// Gets the change count of the task.
        /// </summary>
        public int ChangeCount
        {
            // Reflects the ChangeCount element from the last parse and is zero for a task built
            // locally.
            get
            {
                return changeCount;
            }
        }

        /// <summary>
        /// Gets the collaborative user information that this task is related to.
        /// </summary>
        public IList<string> Companies
        {
            // Returns the stored list itself, so adding or removing entries changes what
            // ToCreateXml writes.
            get
            {
                return companies;
            }
        }

        /// <summary>
        /// Gets the date the task was completed.
        /// </summary>
        public DateTime CompleteDate
        {
            get
            {
                return completeDate;
            }
            set
            {
                completeDate = value;
            }
        }
        
        /// <summary>
        /// Gets the collaborative user information that this task is related to.
        /// </summary>
        public IList<string> Contacts
        {
            // Same live-list behaviour as Companies.
            get
            {
                return contacts;
            }
        }

        /// <summary>
        /// Gets the status of the latest task delegation operation (Accepted, Declined, None, NoMatch, OwnNew, or Owned).
        /// </summary>
        public TaskDelegateState DelegationState
        {
            // Read-only; None unless Parse found a non-empty DelegationState element.
            get
            {
                return delegationState;
            }
        }

        /// <summary>
        /// Gets the name of the address book entry (ABE) of the delegator (the user who delegated the task) if the task was delegated.
        /// </summary>
        public string Delegator
        {
            // Null unless a Delegator element was parsed.
            get
            {
                return delegator;
            }
        }

        /// <summary>
        /// Gets the date the task is scheduled to be completed.
        /// </summary>
        public DateTime DueDate
        {
            get
            {
                return dueDate;
            }
            set
            {
                dueDate = value;
            }
        }
        
        /// <summary>
        /// Gets a value that indicates whether this task could be delegated to another user.
        /// </summary>
        public bool IsAssignmentEditable
        {
            // Read-only; see the parsing rule on the field for how the text maps to true.
            get
            {
                return isAssignmentEditable;
            }
        }
        
        /// <summary>
        /// Gets or sets a value that indicates whether the task has been completed.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                return isComplete;
            }
            // Setting true makes ToCreateXml emit the IsComplete extended property; false emits
            // nothing.
            set
            {
                isComplete = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value that indicates whether this task is a recurring task.
        /// </summary>
        public bool IsRecurring
        {
            get
            {
                return isRecurring;
            }
            set
            {
                isRecurring = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether this task is a team task.
        /// </summary>
        public bool IsTeamTask
        {
            get
            {
                return isTeamTask;
            }
            // Like IsComplete, this is sent only as an extended property and only when true.
            set
            {
                isTeamTask = value;
            }
        }

        /// <summary>
        /// Gets or sets the mileage information for this task.
        /// </summary>
        public string Mileage
        {
            get
            {
                return mileage;
            }
            set
            {
                mileage = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the task owner. Tasks can be delegated to another user.
        /// </summary>
        public string Owner
        {
            get
            {
                return owner;
            }
            // A non-null owner is escaped and sent as the Owner extended property.
            set
            {
                owner = value;
            }
        }        

        /// <summary>
        /// Gets or sets the progress of the task expressed as a percentage.
        /// </summary>
        public double PercentComplete
        {
            get
            {
                return percentComplete;
            }
            set
            {
                // Both bounds are inclusive: 0 and 100 are accepted, while -0.5 or 100.1 throw
                // ArgumentException and leave the stored value unchanged.
                if (value < 0 || value > 100)
                {
                    throw new ArgumentException("PercentComplete must be a number between 0 and 100.");
                }

                percentComplete = value;
            }
        }

        /// <summary>
        /// Gets or sets the recurrence pattern for the task.
        /// </summary>
        public TaskRecurrence Recurrence
        {
            get
            {
                return recurrence;
            }
            set
            {
                // Assigning null removes the recurrence element from the create output.
                recurrence = value;
            }
        }

        /// <summary>
        /// Gets or sets the date the task should start.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                // MinValue, the default, means StartDate is not written.
                startDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the status of the task.
        /// </summary>
        public TaskStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                // Assigning None removes the Status element from the create output.
                status = value;
            }
        }

        /// <summary>
        /// Gets a text description of the status of this task.
        /// </summary>
        public string StatusDescription
        {
            get
            {
                // Null unless the StatusDescription element was parsed; there is no setter.
                return statusDescription;
            }
        }

        /// <summary>
        /// Gets or sets the estimated amount of effort required to complete the task.
        /// </summary>
        public int TotalWork
        {
            get
            {
                return totalWork;
            }
            set
            {
                // Zero or negative values are not written by ToCreateXml.
                totalWork = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the task is private.
        /// </summary>
        public bool IsPrivate
        {
            get
            {
                return isPrivate;
            }
            // Sent only as an extended property, and only when true.
            set
            {
                isPrivate = value;
            }
        }

        /// <summary>
        /// Gets or sets the date and time that the task is scheduled to begin.
        /// </summary>
        public DateTime CommonStartDate
        {
            get
            {
                return commonStartDate;
            }
            set
            {
                // Written as an extended property when later than DateTime.MinValue.
                commonStartDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the date and time that the task is scheduled to end.
        /// </summary>
        public DateTime CommonEndDate
        {
            get
            {
                return commonEndDate;
            }
            set
            {
                // Same output rule as CommonStartDate.
                commonEndDate = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the reminder settings for this task differ from the client’s default settings.
        /// </summary>
        public bool ReminderOverrideDefault
        {
            get
            {
                return reminderOverrideDefault;
            }
            set
            {
                // Sent only when true, as an extended property.
                reminderOverrideDefault = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a sound should be played when a reminder occurs.
        /// </summary>
        public bool ReminderPlaySound
        {
            get
            {
                return reminderPlaySound;
            }
            set
            {
                // Sent only when true, as an extended property.
                reminderPlaySound = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the file that contains the sound to be played when the reminder occurs.
        /// </summary>
        public string ReminderSoundFile
        {
            get
            {
                return reminderSoundFile;
            }
            set
            {
                // Escaped and sent as an extended property whenever it is not null.
                reminderSoundFile = value;
            }
        }

        /// <summary>
        /// Gets or sets the time a reminder will be displayed for the task.
        /// </summary>
        public DateTime ReminderTime
        {
            get
            {
                return reminderTime;
            }
            set
            {
                // Written as an extended property when later than DateTime.MinValue.
                reminderTime = value;
            }
        }


		/// <summary>
		/// Gets or sets the relative importance of this task.
		/// </summary>
		public Priority Priority
		{
			get
			{
				return priority;
			}
			// Stored here only. ToCreateXml has no Priority block; the PR_PRIORITY value goes out
			// only if it is among the kept extended properties.
			set
			{
				priority = value;
			}
		}
	}
}
