/*
 * Models a cancellation of a calendar item and moves it between objects and XML in the Exchange
 * Web Services types namespace. The public constructors create an empty instance or one that only
 * carries a reference item id. The internal constructor fills the object from server XML through
 * Parse, which walks one CancelCalendarItem element and stores each recognised child in fields
 * inherited from MessageResponse. ToCreateXml works in the other direction, writing a fixed subset
 * of those fields, in a fixed order, as a t:CancelCalendarItem string. ToString shows the subject
 * when one is set.
 */
using System;
using System.Xml;
using System.Text;
using System.Globalization;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents calendar item cancellation action.
    /// </summary>
    public class CancelItem : MessageResponse
    {
        /// <summary>
        /// Initializes a new instance of the CancelItem class.
        /// </summary>
        public CancelItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CancelItem class using specified reference item identifier.
        /// </summary>
        /// <param name="referenceItemId">Reference item identifier.</param>
        public CancelItem(ItemId referenceItemId)
        {
            // Only the reference id is set here; every other field keeps its inherited default.
            // ToCreateXml later writes this id as t:ReferenceItemId.
            this.referenceItemId = referenceItemId;
        }

        /// <summary>
        /// Builds an instance from server XML. The reader should be on or before a
        /// CancelCalendarItem element. When the constructor returns, the reader is left on that
        /// element's end tag, or on the start tag itself when the element is self-closing.
        /// </summary>
        internal CancelItem(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// Walks the reader one node at a time. Each known child in the types namespace fills one
        /// field, and unknown elements are simply stepped over by the trailing Read. A repeated
        /// scalar child overwrites the earlier value, while repeated collection children append to
        /// the existing lists.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            // Each pass first tests the current node against the known children, then checks for
            // the end of CancelCalendarItem, and then advances one node. Running the exit test
            // after the branches lets an empty <CancelCalendarItem/> start tag end the loop on the
            // first pass.
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The element name is passed to ItemId because the same type also parses
                    // ReferenceItemId and ConversationId further down.
                    itemId = new ItemId(reader, "ItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    parentId = new FolderId(reader, "ParentFolderId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ReadString returns the element's text content and leaves the reader on the
                    // element's end tag. The outer Read then steps past that tag.
                    this.itemClass = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    subject = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The raw text of MimeContent is wrapped as is; it is not decoded here.
                    this.mimeContent = new MimeContent(reader.ReadString());
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string sensitivityString = reader.ReadString();

                    // Empty text skips the assignment, so sensitivity keeps its prior value
                    // instead of being parsed from an empty string. The same guard is used for the
                    // other enum, number and flag fields below.
                    if (sensitivityString != null && sensitivityString.Length > 0)
                    {
                        this.sensitivity = EnumUtil.ParseSensitivity(sensitivityString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The body is stored before any later ExtendedProperty is read. This order
                    // matters for the PR_HTML handling further down.
                    body = new Body(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Collects FileAttachment and ItemAttachment children into a single list in
                    // document order. The loop runs until the Attachments end tag, or stops at
                    // once on a self-closing <Attachments/>.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            FileAttachmentInfo attachment = new FileAttachmentInfo(reader);
                            this.attachments.Add(attachment);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ItemAttachmentInfo attachment = new ItemAttachmentInfo(reader);
                            this.attachments.Add(attachment);
                        }

                        // Without the empty-element test, a self-closing <Attachments/> would
                        // never match an end tag. The loop would then read on into the following
                        // siblings.
                        if (reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string sizeString = reader.ReadString();

                    if (sizeString != null && sizeString.Length > 0)
                    {
                        // int.Parse throws FormatException for non-numeric text and
                        // OverflowException for values outside the Int32 range; for example,
                        // "2048" gives 2048.
                        this.size = int.Parse(sizeString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        // Each String child becomes one category, and duplicates are kept. The
                        // Categories start node itself is not named String, so it adds nothing.
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string category = reader.ReadString();
                            this.categories.Add(category);
                        }

                        if (reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string importanceString = reader.ReadString();

                    if (importanceString != null && importanceString.Length > 0)
                    {
                        this.importance = EnumUtil.ParseImportance(importanceString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();
                    // Unlike the enum, number and flag fields, date text is passed to
                    // Util.ParseDateTime without an empty check.
                    createdTime = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string hasAttachmentsString = reader.ReadString();

                    if (hasAttachmentsString != null && hasAttachmentsString.Length > 0)
                    {
                        // Boolean.Parse accepts "true" or "false" in any letter case, with
                        // surrounding whitespace allowed. Any other text, such as "1" or "0",
                        // throws FormatException.
                        hasAttachments = Boolean.Parse(hasAttachmentsString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.culture = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();
                    reminderDueBy = Util.ParseDateTime(value);

                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string reminderIsSetString = reader.ReadString();

                    if (reminderIsSetString != null && reminderIsSetString.Length > 0)
                    {
                        reminderIsSet = Boolean.Parse(reminderIsSetString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string reminderMinutesBeforeStartString = reader.ReadString();

                    if (reminderMinutesBeforeStartString != null && reminderMinutesBeforeStartString.Length > 0)
                    {
                        // The minutes value is parsed with int.Parse, so the same rules apply:
                        // non-numeric text throws FormatException and out-of-range values throw
                        // OverflowException.
                        reminderMinutesBeforeStart = int.Parse(reminderMinutesBeforeStartString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        // Every Mailbox child is appended to the recipient list in document order.
                        // The Cc and Bcc blocks below follow the same pattern, differing only in
                        // the target list and the closing element name.
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            this.toRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "CcRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            this.ccRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "CcRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BccRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            this.bccRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "BccRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsReadReceiptRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string isReadReceiptRequestedString = reader.ReadString();

                    if (isReadReceiptRequestedString != null && isReadReceiptRequestedString.Length > 0)
                    {
                        this.isReadReceiptRequested = Boolean.Parse(isReadReceiptRequestedString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDeliveryReceiptRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string isDeliveryReceiptRequestedString = reader.ReadString();

                    if (isDeliveryReceiptRequestedString != null && isDeliveryReceiptRequestedString.Length > 0)
                    {
                        this.isDeliveryReceiptRequested = Boolean.Parse(isDeliveryReceiptRequestedString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "NewBodyContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // NewBodyContent is parsed into a separate field from Body. ToCreateXml writes
                    // it back with its own serializer.
                    newBody = new Body(reader, "NewBodyContent");
                }
                else if (reader.IsStartElement() && reader.LocalName == "From" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    from = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    receivedBy = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedRepresenting" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    receivedRepresenting = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReferenceItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The id read here lands in the same field that the public constructor sets
                    // and that ToCreateXml writes.
                    referenceItemId = new ItemId(reader, "ReferenceItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string isAssociatedString = reader.ReadString();

                    if (isAssociatedString != null && isAssociatedString.Length > 0)
                    {
                        this.isAssociated = Boolean.Parse(isAssociatedString);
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
                    this.conversationId = new ItemId(reader, "ConversationId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.storeEntryId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.uniqueBody = new Body(reader, "UniqueBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.effectiveRights = new EffectiveRights(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The LastModifiedName element is stored in lastModifierName.
                    this.lastModifierName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();
                    lastModifiedTime = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Flag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.flag = new Flag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InstanceKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.instanceKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // PolicyTag is stored as retentionTag, and ToCreateXml writes it back under
                    // the PolicyTag name.
                    this.retentionTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.archiveTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();
                    retentionDate = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    preview = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string nextPredictedActionString = reader.ReadString();

                    if (nextPredictedActionString != null && nextPredictedActionString.Length > 0)
                    {
                        // NextPredictedAction and GroupingAction go through the same parser and
                        // yield the same enum type.
                        this.nextPredictedAction = EnumUtil.ParsePredictedMessageAction(nextPredictedActionString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string groupingActionString = reader.ReadString();

                    if (groupingActionString != null && groupingActionString.Length > 0)
                    {
                        this.groupingAction = EnumUtil.ParsePredictedMessageAction(groupingActionString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string blockStatusString = reader.ReadString();

                    if (blockStatusString != null && blockStatusString.Length > 0)
                    {
                        this.blockStatus = Boolean.Parse(blockStatusString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string hasBlockedImagesString = reader.ReadString();

                    if (hasBlockedImagesString != null && hasBlockedImagesString.Length > 0)
                    {
                        this.hasBlockedImages = Boolean.Parse(hasBlockedImagesString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.textBody = new Body(reader, "TextBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string iconIndexString = reader.ReadString();

                    if (iconIndexString != null && iconIndexString.Length > 0)
                    {
                        this.iconIndex = EnumUtil.ParseIconIndex(iconIndexString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Every ExtendedProperty is kept in extendedProperties. When its path is a
                    // MAPI property tag matching one of the known tags, its value is also copied
                    // into a dedicated field.
                    ExtendedProperty property = new ExtendedProperty(reader);

                    if (property.PropertyPath is PropertyTag)
                    {
                        PropertyTag tag = (PropertyTag)property.PropertyPath;

                        // A known tag matches only when both the tag id and the property type
                        // agree. A property with the same id but a different type falls through to
                        // the list alone.
                        if (tag.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag && tag.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type)
                        {
                            this.displayName = property.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_ENTRYID.Tag && tag.Type == MapiPropertyTag.PR_ENTRYID.Type)
                        {
                            this.entryId = property.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && tag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
                        {
                            this.searchKey = property.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_HTML.Tag && tag.Type == MapiPropertyTag.PR_HTML.Type)
                        {
                            // If the Body element already read was HTML, its text is used and the
                            // property value is ignored. This only happens when Body appears
                            // before the extended property in the stream.
                            if (body != null && body.Type == BodyType.HTML)
                            {
                                bodyHtmlText = body.Text;
                            }
                            else
                            {
                                string value = property.Value;

                                if (value != null && value.Length > 0)
                                {
                                    // Otherwise the value is treated as base64 of UTF-8 bytes; for
                                    // example, "SGk=" decodes to 0x48 0x69 and becomes "Hi".
                                    // Invalid base64 makes FromBase64String throw FormatException.
                                    byte[] bits = Convert.FromBase64String(value);
                                    bodyHtmlText = Encoding.UTF8.GetString(bits, 0, bits.Length);
                                }
                            }
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_BODY.Tag && tag.Type == MapiPropertyTag.PR_BODY.Type)
                        {
                            this.bodyPlainText = property.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_COMMENT.Tag && tag.Type == MapiPropertyTag.PR_COMMENT.Type)
                        {
                            this.comment = property.Value;
                        }

                    }

                    // Properties are added to the list even when their value was also copied into
                    // a dedicated field above.
                    this.extendedProperties.Add(property);
                }

                // Ends on the CancelCalendarItem end tag, or on its start tag when it is
                // self-closing.
                if (reader.LocalName == "CancelCalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                // Advancing a single node also descends into unrecognised elements. As a result, a
                // known child name nested inside an unknown element is still matched by the
                // branches above.
                reader.Read();
            }
        }

        /// <summary>
        /// Builds the t:CancelCalendarItem element for create requests by string concatenation.
        /// Fields read only from responses, such as ItemId, Size, DateTimeCreated and attachments,
        /// are not written here.
        /// </summary>
        internal override string ToCreateXml()
        {
            // The blocks below are appended in a fixed sequence. Reordering them changes the child
            // order in the output.
            string xml = "<t:CancelCalendarItem>";

            if (itemClass != null)
            {
                // Free text is escaped through Util.EncodeEscapeCharacters, while enum strings
                // such as sensitivity and importance are inserted without escaping.
                xml += "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
            }

            if (subject != null)
            {
                xml += "<t:Subject>" + Util.EncodeEscapeCharacters(subject) + "</t:Subject>";
            }

            // Sensitivity.None means the value is unset, so the element is omitted.
            if (sensitivity != Sensitivity.None)
            {
                xml += "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
            }

            if (body != null)
            {
                // Body serializes its own complete element.
                xml += body.ToXml();
            }

            if (categories.Count > 0)
            {
                xml += "<t:Categories>";
                for (int i = 0; i < categories.Count; i++)
                {
                    // Null entries are skipped, but the wrapper is still written. A list holding
                    // only nulls therefore yields an empty <t:Categories></t:Categories>.
                    if (categories[i] != null)
                    {
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";
                    }
                }
                xml += "</t:Categories>";
            }


            // Importance.None is treated as unset and omitted, like Sensitivity.
            if (importance != Importance.None)
            {
                xml += "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
            }

            if (displayName != null)
            {
                // Display name and comment have no element of their own here. They are written as
                // MAPI extended properties built from the known tags.
                ExtendedProperty property = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
                xml += property.ToString();
            }

            if (comment != null)
            {
                ExtendedProperty property = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
                xml += property.ToString();
            }

            // After those, every stored extended property is written in list order.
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

            // DateTime.MinValue, the default, means no retention date, so the element is only
            // written for a later value. ToUniversalTime treats Unspecified kinds as local. For
            // example, a local 14:30:05.250 in a UTC+02:00 zone is written as ...T12:30:05.250Z.
            if (retentionDate.CompareTo(DateTime.MinValue) > 0)
            {
                xml += "<t:RetentionDate>" + retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</t:RetentionDate>";
            }

            // Each recipient list is written only when it is non-empty, with every entry
            // serialized as t:Mailbox.
            if (toRecipients.Count > 0)
            {
                xml += "<t:ToRecipients>";
                for (int i = 0; i < toRecipients.Count; i++)
                {
                    xml += toRecipients[i].ToXml("t:Mailbox");
                }
                xml += "</t:ToRecipients>";
            }

            if (ccRecipients.Count > 0)
            {
                xml += "<t:CcRecipients>";
                for (int i = 0; i < ccRecipients.Count; i++)
                {
                    xml += ccRecipients[i].ToXml("t:Mailbox");
                }
                xml += "</t:CcRecipients>";
            }

            if (bccRecipients.Count > 0)
            {
                xml += "<t:BccRecipients>";
                for (int i = 0; i < bccRecipients.Count; i++)
                {
                    xml += bccRecipients[i].ToXml("t:Mailbox");
                }
                xml += "</t:BccRecipients>";
            }

            // Receipt flags are written only when true. False and never-set values both produce no
            // element.
            if (isReadReceiptRequested == true)
            {
                xml += "<t:IsReadReceiptRequested>true</t:IsReadReceiptRequested>";
            }

            if (isDeliveryReceiptRequested == true)
            {
                xml += "<t:IsDeliveryReceiptRequested>true</t:IsDeliveryReceiptRequested>";
            }

            if (from != null)
            {
                // From wraps a nested t:Mailbox element instead of being written as a mailbox
                // directly.
                xml += "<t:From>" + from.ToXml("t:Mailbox") + "</t:From>";
            }

            if (referenceItemId != null)
            {
                // The reference id is written under the t:ReferenceItemId name, whether it came
                // from the constructor or from Parse.
                xml += referenceItemId.ToXml("t:ReferenceItemId");
            }

            if (newBody != null)
            {
                // newBody uses ToNewBodyContentXml rather than ToXml, so it is written differently
                // from body.
                xml += newBody.ToNewBodyContentXml();
            }

            xml += "</t:CancelCalendarItem>";

            // The result is a fragment without a namespace declaration.
            return xml;
        }

        /// <summary>
        /// Returns string that represents current object.
        /// </summary>
        public override string ToString()
        {
            // A non-null subject is returned even when it is an empty string. Only a null subject
            // falls back to the base representation.
            if (this.subject != null)
            {
                return subject;
            }

            return base.ToString();

        }
    }
}
