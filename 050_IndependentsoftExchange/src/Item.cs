/*
 * Models a mailbox item, both as a parsed server response and as the source of a create request.
 * The internal reader constructor hands an XmlTextReader to Parse. Parse walks forward node by
 * node and copies each recognized element of the types namespace into the internal fields. It also
 * routes ExtendedProperty elements to typed fields by tag or id, keeps every one of them in
 * extendedProperties, and stops at the closing Item element. Public properties expose the fields,
 * and the read-only ones come only from a parsed response. ToCreateXml goes the other way,
 * concatenating the writable subset into a t:Item fragment. The BodyRtf setter wraps raw RTF bytes
 * into the rtfCompressed buffer that its getter passes to Util.DecompressRtfBody.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Fields are internal, so code in the same assembly can fill or read them directly. Parse
	/// overwrites a field only when its element appears and has usable text, so any element missing
	/// from the response leaves the initializer value below in place.
	/// </summary>
	public class Item
	{	 
		internal ItemId							itemId;
        internal FolderId                       parentId;
		internal string							itemClass;
		internal string							subject;
		internal MimeContent					mimeContent;
		/// <summary>
		/// None works as the unset marker: Parse keeps it when Sensitivity is absent or empty, and
		/// ToCreateXml omits the element while it is None.
		/// </summary>
		internal Sensitivity					sensitivity						= Sensitivity.None;
        internal Body							body;
		/// <summary>
		/// Parse fills this in document order with FileAttachmentInfo and ItemAttachmentInfo
		/// entries; ToCreateXml does not write it back.
		/// </summary>
		internal IList<AttachmentInfo>			attachments						= new List<AttachmentInfo>();
		internal int							size;
		/// <summary>
		/// Parse appends the text of each String child of Categories; ToCreateXml writes the
		/// non-null entries back in list order.
		/// </summary>
		internal IList<string>					categories						= new List<string>();
		/// <summary>
		/// Same unset convention as sensitivity: None is kept on empty input and is never emitted.
		/// </summary>
		internal Importance						importance						= Importance.None;
		internal DateTime						createdTime;
		internal bool							hasAttachments;
		internal string							culture;
		internal EffectiveRights                effectiveRights;
        /// <summary>
        /// Filled from the PR_DISPLAY_NAME extended property rather than a dedicated element; when
        /// set, ToCreateXml sends it again as that extended property.
        /// </summary>
        internal string							displayName;
        internal string							entryId;
        internal string							lastModifierName;
        internal DateTime						lastModifiedTime;
        internal string							searchKey;
        /// <summary>
        /// Set from PR_HTML: it takes body.Text when an HTML Body was parsed earlier, otherwise it
        /// Base64-decodes the property value as UTF-8.
        /// </summary>
        internal string							bodyHtmlText;
        internal string							bodyPlainText;
		internal bool							isHidden;
		internal bool							isAssociated;
        internal string							webClientReadFormQueryString;
        internal string							webClientEditFormQueryString;
        internal ItemId							conversationId;
        internal string							storeEntryId;
        internal Body							uniqueBody;
		/// <summary>
		/// Filled from the PR_COMMENT extended property and written back the same way by
		/// ToCreateXml.
		/// </summary>
		internal string							comment;
        /// <summary>
        /// Buffer behind RtfCompressed and BodyRtf; Parse never fills it, so it is null until a
        /// caller assigns one of those properties.
        /// </summary>
        internal byte[]							rtfCompressed;
        internal DateTime						reminderDueBy;
		internal bool							reminderIsSet;
		/// <summary>
		/// -1 is the default so that a missing or empty ReminderMinutesBeforeStart reads as -1
		/// rather than 0.
		/// </summary>
		internal int							reminderMinutesBeforeStart		= -1;
        internal Flag							flag;
        internal string							instanceKey;
        /// <summary>
        /// Parsed from the PolicyTag element, and written back under that same element name by
        /// ToCreateXml.
        /// </summary>
        internal RetentionTag					retentionTag;
        internal RetentionTag					archiveTag;
        internal DateTime						retentionDate;
        internal string							preview;
        internal PredictedMessageAction			nextPredictedAction;
        internal PredictedMessageAction			groupingAction;
        internal bool							blockStatus;
        internal bool							hasBlockedImages;
        internal Body							textBody;
        /// <summary>
        /// Stays None when IconIndex is absent or empty; ToCreateXml does not emit it.
        /// </summary>
        internal IconIndex						iconIndex						= IconIndex.None;
        internal EntityExtractionResult			entityExtractionResult;
        internal DateTime						journalStartTime;
        internal DateTime						journalEndTime;
        internal string							journalType;
        internal string							journalTypeDescription;
        internal int							journalDuration;
        internal bool							journalIsPrivate;
        /// <summary>
        /// Appended to from the Common-set string-array extended property with id 34105, so
        /// repeated occurrences accumulate instead of replacing each other; journalContacts works
        /// the same with id 34106.
        /// </summary>
        internal IList<string>					journalCompanies				= new List<string>();
        internal IList<string>					journalContacts					= new List<string>();
        internal DateTime						journalCommonStartTime;
        internal DateTime						journalCommonEndTime;
        /// <summary>
        /// Parsed from the custom-set integer property with id 35584, passed unchanged to
        /// EnumUtil.ParseNoteColor.
        /// </summary>
        internal NoteColor						noteColor						= NoteColor.None;
        internal IList<string>					noteContacts					= new List<string>();
        /// <summary>
        /// Width, height, left and top come from consecutive ids 35586 to 35589 in the same custom
        /// set as noteColor; each stays 0 when its property is absent or empty.
        /// </summary>
        internal int							noteWidth;
        internal int							noteHeight;
        internal int							noteLeft;
        internal int							noteTop;
        /// <summary>
        /// Derived from PR_ACTION after subtracting 768 from its integer value; see the worked case
        /// in Parse.
        /// </summary>
        internal NoteColor						noteIconColor					= NoteColor.None;
        /// <summary>
        /// Holds every ExtendedProperty that Parse meets, including ones it also copied into a
        /// typed field; ToCreateXml writes each entry back.
        /// </summary>
        internal ExtendedPropertyList			extendedProperties				= new ExtendedPropertyList();

		public Item()
		{
		}

		public Item(string subject)
		{
			this.subject = subject;
		}

		/// <summary>
		/// Sets only subject and itemClass; ToCreateXml escapes both before writing them.
		/// </summary>
		public Item(string subject, string itemClass)
		{
			this.subject   = subject;
			this.itemClass = itemClass;
		}

		/// <summary>
		/// Only mimeContent is set; ToCreateXml writes it first inside t:Item, ahead of every other
		/// element.
		/// </summary>
		public Item(MimeContent mimeContent)
		{
			this.mimeContent = mimeContent;
		}

        /// <summary>
        /// Used for server responses. The reader must be positioned so that this item's closing
        /// Item element lies ahead, because Parse reads forward until it reaches it.
        /// </summary>
        internal Item(XmlTextReader reader)
		{
			Parse(reader);
		}

        /// <summary>
        /// A single forward pass. Each iteration tests the current node against the known element
        /// names in the types namespace, lets the matching branch consume it, then checks for the
        /// end of Item before advancing one node. ReadString leaves the reader on the element's end
        /// tag, so the trailing Read moves past it. Nodes with no branch are passed one at a time,
        /// so their children are visited too and are tested against the same names.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    itemId = new ItemId(reader, "ItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    parentId = new FolderId(reader, "ParentFolderId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    itemClass = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    subject = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The element text is passed whole to MimeContent; nothing is decoded here.
                    mimeContent = new MimeContent(reader.ReadString());
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ReadString returns an empty string for an element such as <t:Sensitivity/>.
                    // The length check keeps the None default instead of handing empty text to the
                    // enum parser.
                    string sensitivityText = reader.ReadString();

                    if ((sensitivityText != null) && (sensitivityText.Length > 0))
                    {
                        sensitivity = EnumUtil.ParseSensitivity(sensitivityText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The Body must be parsed before a PR_HTML extended property for that property
                    // to reuse body.Text.
                    body = new Body(reader);
                }
				else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") //File attachment or item attachment
				{
					// The inner loop walks the children of Attachments, adding one entry for each
					// FileAttachment or ItemAttachment in order and ignoring any other child,
					// until it reaches the closing Attachments tag.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							FileAttachmentInfo fileAttachment = new FileAttachmentInfo(reader);
							attachments.Add(fileAttachment);
						}
						else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							ItemAttachmentInfo itemAttachment = new ItemAttachmentInfo(reader);
							attachments.Add(itemAttachment);
						}

						// This check runs on every pass, including the first, which is what
						// catches a self-closing <t:Attachments/>: that breaks at once with
						// nothing added. After the break, the outer loop's Read moves past the
						// tag.
						if (reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
                else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Only empty text is skipped, leaving size at 0; Int32.Parse throws
                    // FormatException on non-numeric text and OverflowException on values outside
                    // the Int32 range.
                    string sizeText = reader.ReadString();

                    if ((sizeText != null) && (sizeText.Length > 0))
                    {
                        size = Int32.Parse(sizeText);
                    }
                }
				else if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // Categories element
				{
					// Uses the same pattern as Attachments. Each String child's text is appended,
					// so duplicates are kept and an empty String element adds an empty string.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // String element
						{
							string text = reader.ReadString();

                            categories.Add(text);
						}

						// A self-closing <t:Categories/> ends the loop on the first pass, leaving
						// the list empty.
						if (reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
                else if (reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string importanceText = reader.ReadString();

                    if ((importanceText != null) && (importanceText.Length > 0))
                    {
                        importance = EnumUtil.ParseImportance(importanceText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Unlike the numeric and boolean fields, there is no empty check here:
                    // whatever ReadString returns goes straight to Util.ParseDateTime.
                    string dateText = reader.ReadString();
                    createdTime = Util.ParseDateTime(dateText);
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string attachmentsText = reader.ReadString();

                    if ((attachmentsText != null) && (attachmentsText.Length > 0))
                    {
                        // Boolean.Parse accepts true or false in any letter case and throws
                        // FormatException on anything else, such as 1.
                        hasAttachments = Boolean.Parse(attachmentsText);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    culture = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // ReminderDueBy element
                {
                    string text = reader.ReadString();
                    reminderDueBy = Util.ParseDateTime(text);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // ReminderIsSet element
                {
                    string text = reader.ReadString();

                    if ((text != null) && (text.Length > 0))
                    {
                        reminderIsSet = Boolean.Parse(text);
                    }
                }
				else if (reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // ReminderMinutesBeforeStart  element
				{
					string text = reader.ReadString();

					if ((text != null) && (text.Length > 0))
					{
						// Overwrites the -1 default only when text is present, so an empty element
						// still leaves -1.
						reminderMinutesBeforeStart = Int32.Parse(text);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // IsAssociated element
				{
					string text = reader.ReadString();

					if ((text != null) && (text.Length > 0))
					{
						isAssociated = Boolean.Parse(text);
					}
				}
                else if (reader.IsStartElement() && reader.LocalName == "WebClientEditFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // WebClientEditFormQueryString element
                {
                    webClientEditFormQueryString = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "WebClientReadFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // WebClientReadFormQueryString element
                {
                    webClientReadFormQueryString = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // ConversationId element
                {
                    // Builds the same ItemId type as the ItemId element, differing only in the
                    // element name passed in.
                    conversationId = new ItemId(reader, "ConversationId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // StoreEntryId element
                {
                    storeEntryId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // UniqueBody element
                {
                    // Uses the same Body type as the main body but is built with its element name,
                    // as TextBody is further down.
                    uniqueBody = new Body(reader, "UniqueBody");
                }
				else if (reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // EffectiveRights element
				{
                    effectiveRights = new EffectiveRights(reader);
				}
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // LastModifiedName element
                {
                    lastModifierName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // LastModifiedTime element
                {
                    string text = reader.ReadString();
                    lastModifiedTime = Util.ParseDateTime(text);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Flag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // Flag element
                {
                    flag = new Flag(reader);
                }
				else if (reader.IsStartElement() && reader.LocalName == "InstanceKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // InstanceKey element
				{
					instanceKey = reader.ReadString();
				}
                else if (reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // PolicyTag element
                {
                    // The PolicyTag element feeds retentionTag, and ArchiveTag below fills
                    // archiveTag with the same RetentionTag type.
                    retentionTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    archiveTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // RetentionDate element
                {
                    string text = reader.ReadString();
                    retentionDate = Util.ParseDateTime(text);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // Preview element
                {
                    preview = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // NextPredictedAction element
                {
                    string text = reader.ReadString();

                    if ((text != null) && (text.Length > 0))
                    {
                        // This field has no initializer, so it keeps the enum's default value when
                        // the element is absent or empty; groupingAction behaves the same.
                        nextPredictedAction = EnumUtil.ParsePredictedMessageAction(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // GroupingAction element
                {
                    string text = reader.ReadString();

                    if ((text != null) && (text.Length > 0))
                    {
                        groupingAction = EnumUtil.ParsePredictedMessageAction(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // BlockStatus element
                {
                    string text = reader.ReadString();

                    if ((text != null) && (text.Length > 0))
                    {
                        blockStatus = Boolean.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // HasBlockedImages element
                {
                    string text = reader.ReadString();

                    if ((text != null) && (text.Length > 0))
                    {
                        hasBlockedImages = Boolean.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // TextBody element
                {
                    textBody = new Body(reader, "TextBody");
                }
				 else if (reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // IconIndex element
				{
					string text = reader.ReadString();

					if ((text != null) && (text.Length > 0))
					{
						iconIndex = EnumUtil.ParseIconIndex(text);
					}
				}
                else if (reader.IsStartElement() && reader.LocalName == "EntityExtractionResult" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // EntityExtractionResult element
                {
                    entityExtractionResult = new EntityExtractionResult(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") // ExtendedProperty element
                {
                    // Each ExtendedProperty is parsed once, then the type of its PropertyPath
                    // picks the lookup. A PropertyTag matches by tag and type, a PropertyId by
                    // numeric id, StandardPropertySet and type, and a CustomPropertyId by id, set
                    // string and type. A match copies the value into a typed field. Matched or
                    // not, the property is still added to extendedProperties at the end of the
                    // branch.
                    ExtendedProperty extendedProperty = new ExtendedProperty(reader);

                    if (extendedProperty.PropertyPath is PropertyTag) //PropertyTag
                    {
                        PropertyTag propertyTag = (PropertyTag)extendedProperty.PropertyPath;

                        // Tag and type must both match, so a property with the same tag but
                        // another type fills no field and is only kept in the list.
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
                            // This depends on element order. body.Text is used only when an HTML
                            // Body element came earlier in the same response; if Body comes later
                            // or is not HTML, the Base64 branch runs instead.
                            if (body != null && body.Type == BodyType.HTML)
                            {
                                bodyHtmlText = body.Text;
                            }
                            else
                            {
                                string text = extendedProperty.Value;

                                if ((text != null) && (text.Length > 0))
                                {
                                    // Convert.FromBase64String throws FormatException on text that
                                    // is not valid Base64. An empty value skips decoding and
                                    // leaves bodyHtmlText null.
                                    byte[] bytes = Convert.FromBase64String(text);
                                    bodyHtmlText = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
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
                        else if (propertyTag.Tag == MapiPropertyTag.PR_ACTION.Tag && propertyTag.Type == MapiPropertyTag.PR_ACTION.Type)
                        {
                            if ((extendedProperty.Value != null)&& (extendedProperty.Value.Length > 0))
                            {
                                // Worked case: a value of 770 becomes 2, and ParseNoteColor
                                // receives "2". A value below 768 goes on as a negative number in
                                // the same way.
                                int colorValue = Int32.Parse(extendedProperty.Value);
                                colorValue = colorValue - 768;
                                noteIconColor =EnumUtil.ParseNoteColor(colorValue.ToString());
                            }							
                        }
                    }
                    else if (extendedProperty.PropertyPath is PropertyId)
                    {
                        PropertyId propertyId = (PropertyId)extendedProperty.PropertyPath;

                        // The loop copies entries one by one onto the existing list, so two
                        // occurrences of this property in one response append both sets of values.
                        if (propertyId.Id == 34105 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.StringArray)
                        {
                            if (extendedProperty.Values != null)
                            {
                                for (int i = 0; i < extendedProperty.Values.Count; i++)
                                {
                                    journalCompanies.Add(extendedProperty.Values[i]);
                                }
                            }
                        }
                        else if (propertyId.Id == 34106 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.StringArray)
                        {
                            if (extendedProperty.Values != null)
                            {
                                for (int i = 0; i < extendedProperty.Values.Count; i++)
                                {
                                    journalContacts.Add(extendedProperty.Values[i]);
                                }
                            }
                        }
                        else if (propertyId.Id == 34054 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.Boolean)
                        {
                            // Same guard as the element fields: an empty value keeps
                            // journalIsPrivate false, and other text goes through Boolean.Parse.
                            if ((extendedProperty.Value != null) && (extendedProperty.Value.Length > 0))
                            {
                                journalIsPrivate = Boolean.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyId.Id == 34070 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.SystemTime)
                        {
                            // As with the element dates, there is no empty check; the raw value
                            // goes to Util.ParseDateTime.
                            journalCommonStartTime = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (propertyId.Id == 34071 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.SystemTime)
                        {
                            journalCommonEndTime = Util.ParseDateTime(extendedProperty.Value);
                        }
                    }
                    else if (extendedProperty.PropertyPath is CustomPropertyId)
                    {
                        CustomPropertyId propertyId = (CustomPropertyId)extendedProperty.PropertyPath;

                        // The set strings are compared with ==, which is ordinal and
                        // case-sensitive, so a set written in other letter case in the response
                        // does not match and fills no field.
                        if (propertyId.Id == 34566 && propertyId.Set == "0006200a-0000-0000-c000-000000000046" && propertyId.Type == MapiPropertyType.SystemTime)
                        {
                            journalStartTime = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (propertyId.Id == 34568 && propertyId.Set == "0006200a-0000-0000-c000-000000000046" && propertyId.Type == MapiPropertyType.SystemTime)
                        {
                            journalEndTime = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (propertyId.Id == 34560 && propertyId.Set == "0006200a-0000-0000-c000-000000000046" && propertyId.Type == MapiPropertyType.String)
                        {
                            journalType = extendedProperty.Value;
                        }
                        else if (propertyId.Id == 34578 && propertyId.Set == "0006200a-0000-0000-c000-000000000046" && propertyId.Type == MapiPropertyType.String)
                        {
                            journalTypeDescription = extendedProperty.Value;
                        }
                        else if (propertyId.Id == 34567 && propertyId.Set == "0006200a-0000-0000-c000-000000000046" && propertyId.Type == MapiPropertyType.Integer)
                        {
                            if ((extendedProperty.Value != null) && (extendedProperty.Value.Length > 0))
                            {
                                // Int32.Parse throws on non-numeric text, so one malformed value
                                // stops the whole parse of the item.
                                journalDuration = Int32.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyId.Id == 35586 && propertyId.Set == "0006200e-0000-0000-c000-000000000046" && propertyId.Type == MapiPropertyType.Integer)
                        {
                            if ((extendedProperty.Value != null) && (extendedProperty.Value.Length > 0))
                            {
                                noteWidth = Int32.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyId.Id == 35587 && propertyId.Set == "0006200e-0000-0000-c000-000000000046" && propertyId.Type == MapiPropertyType.Integer)
                        {
                            if ((extendedProperty.Value != null) && (extendedProperty.Value.Length > 0))
                            {
                                noteHeight = Int32.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyId.Id == 35588 && propertyId.Set == "0006200e-0000-0000-c000-000000000046" && propertyId.Type == MapiPropertyType.Integer)
                        {
                            if ((extendedProperty.Value != null) && (extendedProperty.Value.Length > 0))
                            {
                                noteLeft = Int32.Parse(extendedProperty.Value);
                            }
                        }
                        else if (propertyId.Id == 35589 && propertyId.Set == "0006200e-0000-0000-c000-000000000046" && propertyId.Type == MapiPropertyType.Integer)
                        {
                            if ((extendedProperty.Value != null) && (extendedProperty.Value.Length > 0))
                            {
                                noteTop = Int32.Parse(extendedProperty.Value);
                            }
                        }                        
                        else if (propertyId.Id == 35584 && propertyId.Set == "0006200e-0000-0000-c000-000000000046" && propertyId.Type == MapiPropertyType.Integer)
                        {
                            if ((extendedProperty.Value != null) && (extendedProperty.Value.Length > 0))
                            {
                                // Unlike noteIconColor, the raw value goes to ParseNoteColor with
                                // no 768 offset.
                                noteColor = EnumUtil.ParseNoteColor(extendedProperty.Value);
                            }
                        }
                    }

                    // Runs for every ExtendedProperty, recognized or not, so the list holds each
                    // one the response carried, in order.
                    extendedProperties.Add(extendedProperty);
                }

                // The exit test runs after every branch and on every node. The closing Item tag
                // ends the loop with break, and a self-closing <t:Item/> returns at once because
                // it has no end tag to wait for.
                if (reader.LocalName == "Item" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

                // Without this step, the loop would examine the same node again indefinitely
                // whenever no branch moved the reader.
                reader.Read();
            }
        }

		/// <summary>
		/// Builds the create-request fragment by string concatenation in a fixed element order,
		/// writing only fields that are set. Null references, None enum values, an empty category
		/// list and an unset RetentionDate are all omitted. Text values go through
		/// Util.EncodeEscapeCharacters, and nested objects supply their own XML. Read-only fields
		/// such as ItemId or Size are never written. It is virtual, so a derived type can return
		/// its own fragment.
		/// </summary>
		internal virtual string ToCreateXml()
		{
			// The t: prefix is not declared in this string, so the fragment only makes sense
			// inside a document where t is already bound.
			string xml = "<t:Item>";

            if (mimeContent != null)
            {
                xml += mimeContent.ToXml();
            }

			if (itemClass != null)
			{
				xml += "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
			}

			if (subject != null)
			{
				xml += "<t:Subject>" + Util.EncodeEscapeCharacters(subject) + "</t:Subject>";
			}

			if (sensitivity != Sensitivity.None)
			{
				xml += "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
			}

            if (body != null)
            {
                xml += body.ToXml();
            }

			// The count check runs before nulls are skipped, so a list holding only null gives an
			// empty <t:Categories></t:Categories> pair.
			if (categories.Count > 0)
			{
				xml += "<t:Categories>";

				for (int i = 0; i < categories.Count; i++)
				{
					if (categories[i] != null)
					{
						xml += "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";
					}
				}

				xml += "</t:Categories>";
			}

			if (importance != Importance.None)
			{
				xml += "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
			}

			// displayName and comment are sent as PR_DISPLAY_NAME and PR_COMMENT extended
			// properties, ahead of the entries in extendedProperties.
			if (displayName != null)
            {
                ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
                xml += extendedProperty.ToString();
            }

            if (comment != null)
            {
                ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
                xml += extendedProperty.ToString();
            }

            // Every stored entry is written, including entries that Parse collected from an
            // earlier response.
            for (int i = 0; i < extendedProperties.Count; i++)
            {
                xml += extendedProperties[i].ToString();
            }

			if (flag != null)
			{
                xml += flag.ToXml();
			}

		    if (retentionTag != null)
		    {
                xml += retentionTag.ToXml("PolicyTag");
		    }

            if (archiveTag != null)
            {
                xml += archiveTag.ToXml("ArchiveTag");
            }

		    // DateTime.MinValue is the field's default, so an unassigned RetentionDate is skipped.
		    // The value is converted to UTC and formatted with the invariant culture, three
		    // fractional digits and a trailing Z. ToUniversalTime treats a value of kind
		    // Unspecified as local time.
		    if (retentionDate.CompareTo(DateTime.MinValue) > 0)
		    {
                xml += "<t:RetentionDate>" + retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture) + "</t:RetentionDate>";
            }

			xml += "</t:Item>";

			return xml;
        }
        
        /// <summary>
        /// Falls back to object's ToString, the type name, only when subject is null; an empty
        /// subject returns an empty string.
        /// </summary>
        public override string ToString()
        {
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
        /// Read-only and set only by Parse, so an item built with a public constructor keeps null
        /// here; ParentId is the same.
        /// </summary>
        public ItemId ItemId
        {
            get{return itemId;}
        }

        public FolderId ParentId
        {
            get{return parentId;}
        }

        public string ItemClass
        {
            get{return itemClass;} 
            set{itemClass = value;}
        }

        public string Subject
        {
            get{return subject;}
            set {subject = value;}
        }

        public MimeContent MimeContent
        {
            get{return mimeContent;}
            set {mimeContent = value;}
        }

		public Sensitivity Sensitivity
		{
			get{return sensitivity;}
			set {sensitivity = value;}
		}


        public Body Body
        {
            get { return body; }
            set{body = value;}
        }

        public byte[] RtfCompressed
        {
            get { return rtfCompressed; }
            set { rtfCompressed = value; }
        }

        /// <summary>
        /// Returns null when rtfCompressed is null or 16 bytes or shorter. Otherwise the whole
        /// buffer, header included, goes to Util.DecompressRtfBody.
        /// </summary>
        public byte[] BodyRtf
        {
            get { 

                if(rtfCompressed != null && rtfCompressed.Length > 16)
                { 
                    return Util.DecompressRtfBody(rtfCompressed); 
                }                             
                
                return null;
            }

            // Prefixes the given bytes with four header fields: the payload length plus 12, the
            // payload length, a fixed Int32 constant and crc.Value computed over the payload. The
            // payload is copied as is and not compressed here. For 100 bytes of RTF, the first two
            // fields are 112 and 100. Null clears rtfCompressed.
            set 
            {                 
                if (value != null)
	            {
                    using (MemoryStream stream = new MemoryStream(value.Length))
                    {
                        BinaryWriter writer = new BinaryWriter(stream);
                        // BinaryWriter writes these numbers little-endian, four bytes each for the
                        // two UInt32 casts and the int literal.
                        writer.Write((UInt32)(value.Length + 12));
                        writer.Write((UInt32)value.Length);
                        writer.Write(1095517517);

                        Crc crc = new Crc();
                        crc.Update(value, 0, value.Length);
                        writer.Write(crc.Value);
                        writer.Write(value);

                        rtfCompressed = new byte[stream.Length];
                        // GetBuffer returns the stream's internal array, which can be longer than
                        // the data written, so only stream.Length bytes are copied.
                        Array.Copy(stream.GetBuffer(), 0, rtfCompressed, 0, rtfCompressed.Length);
                    }                  
	            }
                else
                {
                    rtfCompressed = null;
                }
            }
        }

        public DateTime ReminderDueBy
        {
            get { return reminderDueBy; }
            set { reminderDueBy = value; }
        }

        public bool ReminderIsSet
        {
            get { return reminderIsSet; }
            set { reminderIsSet = value; }
        }

		/// <summary>
		/// Reads -1 until a value is parsed or assigned.
		/// </summary>
		public int ReminderMinutesBeforeStart
		{
			get { return reminderMinutesBeforeStart; }
			set { reminderMinutesBeforeStart = value; }
		}

        /// <summary>
        /// Returns the live list. Entries that callers add stay on the item, but ToCreateXml does
        /// not send them.
        /// </summary>
        public IList<AttachmentInfo> Attachments
		{
			get{return attachments;}
		}

        public int Size
        {
            get{return size;}
        }

        /// <summary>
        /// Returns the live list, so strings a caller adds here are what ToCreateXml later writes.
        /// </summary>
        public IList<string> Categories
        {
            get { return categories; }
        }

        public Importance Importance
        {
            get{return importance;}
            set{importance = value;}
        }

        public DateTime CreatedTime
        {
            get{return createdTime;}
        }

        public bool HasAttachments
        {
            get{return hasAttachments;}
        }

        public string Culture
        {
            get{return culture;}
        }

        public EffectiveRights EffectiveRights
        {
            get { return effectiveRights; }
            set { effectiveRights = value; }
        }

		public string DisplayName
		{
            get { return displayName; }
            set { displayName = value; }
		}

        public string EntryId
        {
            get{return entryId;}
        }

        public string LastModifierName
        {
            get{return lastModifierName;}
        }

        public DateTime LastModifiedTime
        {
            get{return lastModifiedTime;}
        }

        public string SearchKey
        {
            get{return searchKey;}
        }

        /// <summary>
        /// Read-only, and null unless a PR_HTML extended property with non-empty data, or an
        /// earlier HTML Body, was parsed.
        /// </summary>
        public string BodyHtmlText
        {
            get{return bodyHtmlText;}
        }

        /// <summary>
        /// Comes only from the PR_BODY extended property, not from the Body element.
        /// </summary>
        public string BodyPlainText
        {
            get{return bodyPlainText;}
        }

		public bool IsHidden
		{
			get { return isHidden; }
			set { isHidden = value; }
		}

        public bool IsAssociated
        {
            get{return isAssociated;}
        }

        public string WebClientReadFormQueryString
        {
            get{return webClientReadFormQueryString;}
        }

        public string WebClientEditFormQueryString
        {
            get{return webClientEditFormQueryString;}
        }

        public ItemId ConversationId
        {
            get { return conversationId; }
        }

        public string StoreEntryId
        {
            get{return storeEntryId;}
        }

        public Body UniqueBody
        {
            get{return uniqueBody;}
        }
         
		public string Comment
		{
			get{return comment;}
			set{comment = value;}
		}

        public Flag Flag
        {
            get{return flag;}
            set{flag = value; }
        }

		public string InstanceKey
		{
			get { return instanceKey; }
		}

        public RetentionTag RetentionTag
		{
			get { return retentionTag; }
			set { retentionTag = value; }
		}

        public RetentionTag ArchiveTag
        {
            get { return archiveTag; }
            set { archiveTag = value; }
        }

        /// <summary>
        /// Leaving it at DateTime.MinValue keeps RetentionDate out of ToCreateXml.
        /// </summary>
        public DateTime RetentionDate
        {
            get { return retentionDate; }
            set { retentionDate = value; }
        }

        public string Preview
        {
            get { return preview; }
        }

        public PredictedMessageAction NextPredictedAction
        {
            get { return nextPredictedAction; }
        }

        public PredictedMessageAction GroupingAction
        {
            get { return groupingAction; }
        }

        public bool BlockStatus
        {
            get { return blockStatus; }
        }

        public bool HasBlockedImages
        {
            get { return hasBlockedImages; }
        }

        public Body TextBody
        {
            get { return textBody; }
        }

        public IconIndex IconIndex
        {
            get { return iconIndex; }
        }

        public EntityExtractionResult EntityExtractionResult
        {
            get { return entityExtractionResult; }
        }

        /// <summary>
        /// Live list. Entries added here are written by ToCreateXml after the display name and
        /// comment properties.
        /// </summary>
        public ExtendedPropertyList ExtendedProperties
        {
            get { return extendedProperties; }
        }
    }
}
