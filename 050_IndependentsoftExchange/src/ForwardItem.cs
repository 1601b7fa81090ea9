/*
 * Reads and writes the XML form of a forward response in the Exchange types namespace, filling
 * fields that the class shares with its base MessageResponse. Parse walks a streaming
 * XmlTextReader one node at a time and matches each start element by local name and namespace to a
 * field. Child objects such as ItemId, Body and Mailbox read their own element, and the loop ends
 * at the ForwardItem end tag. ToCreateXml goes the other way: it appends a smaller set of those
 * fields, in a fixed order, to a string of "t:"-prefixed elements. ToString returns the subject
 * when one is set.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a message that can be sent to a set of recipients.
    /// </summary>
    public class ForwardItem : MessageResponse
    {
        /// <summary>
		/// Initializes a new instance of the ForwardItem class.
		/// </summary>
        public ForwardItem()
        {
        }

        /// <summary>
		/// Initializes a new instance of the ForwardItem class.
		/// </summary>
		/// <param name="referenceItemId">Unique identifier of the item.</param>
        public ForwardItem(ItemId referenceItemId)
        {
            // Only the reference id is set here. ToCreateXml writes it as t:ReferenceItemId near
            // the end of the element, after the recipients and From.
            this.referenceItemId = referenceItemId;
        }

        /// <summary>
        /// The reader should be positioned on the ForwardItem start tag or before it. When Parse
        /// returns, the reader rests on the ForwardItem end tag, or on the ForwardItem element
        /// itself if that element is empty.
        /// </summary>
        internal ForwardItem(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// Each pass tests the current node against the known element names. Child constructors and
        /// ReadString consume the matched element, so the node that follows is that element's end
        /// tag. The ForwardItem end check then runs, and Read moves one node ahead. Elements with
        /// unknown names are not skipped as a block: the loop walks into them node by node.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The element name is passed so the ItemId reader knows which end tag closes
                    // it. The same pattern is used for ParentFolderId, ReferenceItemId and
                    // ConversationId.
                    this.itemId = new ItemId(reader, "ItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.parentId = new FolderId(reader, "ParentFolderId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ReadString returns the element's text content, so an empty ItemClass element
                    // stores an empty string rather than leaving the field null.
                    this.itemClass = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.subject = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The MIME text is handed to MimeContent exactly as read, with no decoding at
                    // this point.
                    this.mimeContent = new MimeContent(reader.ReadString());
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string sensitivity = reader.ReadString();

                    // A missing or empty value leaves sensitivity at its current value, which lets
                    // ToCreateXml skip it when that value is Sensitivity.None.
                    if (sensitivity != null && sensitivity.Length > 0)
                    {
                        this.sensitivity = EnumUtil.ParseSensitivity(sensitivity);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // This Body overload takes no element name, unlike NewBodyContent, UniqueBody
                    // and TextBody further down, which pass their own names.
                    this.body = new Body(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The inner loop collects each FileAttachment and ItemAttachment child into
                    // attachments in document order. Any other child is stepped over node by node.
                    // None of these entries are written back by ToCreateXml.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            FileAttachmentInfo attachment = new FileAttachmentInfo(reader);
                            attachments.Add(attachment);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ItemAttachmentInfo attachment = new ItemAttachmentInfo(reader);
                            attachments.Add(attachment);
                        }

                        // A self-closing <t:Attachments/> is caught here on its start tag through
                        // IsEmptyElement, so no Read happens past it and no attachments are added.
                        if (reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && ((reader.NodeType == System.Xml.XmlNodeType.EndElement) || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempSize = reader.ReadString();

                    if (tempSize != null && tempSize.Length > 0)
                    {
                        // Int32.Parse uses the current culture and throws on non-numeric text or
                        // values outside the int range. For example, "2048" becomes 2048, while
                        // "3000000000" throws OverflowException.
                        this.size = Int32.Parse(tempSize);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Each String child becomes one entry in categories, in order. Duplicates are
                    // kept and nothing is trimmed.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string category = reader.ReadString();
                            // The text is appended as read. An empty String element adds an empty
                            // string, which ToCreateXml later writes back as an empty t:String.
                            this.categories.Add(category);
                        }

                        if (reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && ((reader.NodeType == System.Xml.XmlNodeType.EndElement) || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempImportance = reader.ReadString();

                    if (tempImportance != null && tempImportance.Length > 0)
                    {
                        this.importance = EnumUtil.ParseImportance(tempImportance);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempCreatedTime = reader.ReadString();
                    // Unlike the numeric and Boolean fields, this text goes to Util.ParseDateTime
                    // without an empty check here. The same applies to ReminderDueBy,
                    // LastModifiedTime and RetentionDate.
                    this.createdTime = Util.ParseDateTime(tempCreatedTime);
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempHasAttachments = reader.ReadString();

                    if (tempHasAttachments != null && tempHasAttachments.Length > 0)
                    {
                        // Boolean.Parse accepts "true" or "false" in any case, ignoring
                        // surrounding whitespace. "1" or "0" throws FormatException.
                        this.hasAttachments = Boolean.Parse(tempHasAttachments);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.culture = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempReminderDueBy = reader.ReadString();
                    this.reminderDueBy = Util.ParseDateTime(tempReminderDueBy);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempReminderIsSet = reader.ReadString();

                    if (tempReminderIsSet != null && tempReminderIsSet.Length > 0)
                    {
                        this.reminderIsSet = Boolean.Parse(tempReminderIsSet);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempReminderMinutesBeforeStart = reader.ReadString();

                    if (tempReminderMinutesBeforeStart != null && tempReminderMinutesBeforeStart.Length > 0)
                    {
                        // This follows the Size rule: empty text leaves the field unchanged, and
                        // non-numeric or out-of-range text throws from Int32.Parse.
                        this.reminderMinutesBeforeStart = Int32.Parse(tempReminderMinutesBeforeStart);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The To, Cc and Bcc loops share one pattern. Each Mailbox child is read by
                    // the Mailbox constructor and appended, and the loop stops at the list's end
                    // tag or when the list element is empty.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // The Mailbox constructor consumes the whole Mailbox element, so the
                            // next check sees its end tag rather than the ToRecipients end tag.
                            Mailbox mailbox = new Mailbox(reader);
                            toRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && ((reader.NodeType == System.Xml.XmlNodeType.EndElement) || reader.IsEmptyElement))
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
                            ccRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "CcRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && ((reader.NodeType == System.Xml.XmlNodeType.EndElement) || reader.IsEmptyElement))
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
                            bccRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "BccRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && ((reader.NodeType == System.Xml.XmlNodeType.EndElement) || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsReadReceiptRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempIsReadReceiptRequested = reader.ReadString();

                    if (tempIsReadReceiptRequested != null && tempIsReadReceiptRequested.Length > 0)
                    {
                        this.isReadReceiptRequested = Boolean.Parse(tempIsReadReceiptRequested);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDeliveryReceiptRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempIsDeliveryReceiptRequested = reader.ReadString();

                    if (tempIsDeliveryReceiptRequested != null && tempIsDeliveryReceiptRequested.Length > 0)
                    {
                        this.isDeliveryReceiptRequested = Boolean.Parse(tempIsDeliveryReceiptRequested);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "NewBodyContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // NewBodyContent is stored apart from body. ToCreateXml writes it through
                    // ToNewBodyContentXml, not ToXml.
                    this.newBody = new Body(reader, "NewBodyContent");
                }
                else if (reader.IsStartElement() && reader.LocalName == "From" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // From holds a single Mailbox read in place, with no list wrapper, unlike the
                    // recipient collections.
                    this.from = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.receivedBy = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedRepresenting" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.receivedRepresenting = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReferenceItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // In this constructor the parsed reference id is the only source of
                    // referenceItemId, and a later duplicate element replaces an earlier one.
                    this.referenceItemId = new ItemId(reader, "ReferenceItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempIsAssociated = reader.ReadString();

                    if (tempIsAssociated != null && tempIsAssociated.Length > 0)
                    {
                        this.isAssociated = Boolean.Parse(tempIsAssociated);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "WebClientEditFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.webClientEditFormQueryString = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "WebClientReadFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.webClientReadFormQueryString = reader.ReadString();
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
                    // The element is named LastModifiedName, while the value lands in
                    // lastModifierName.
                    this.lastModifierName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempLastModifiedTime = reader.ReadString();
                    this.lastModifiedTime = Util.ParseDateTime(tempLastModifiedTime);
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
                    // PolicyTag is stored in retentionTag, and ToCreateXml writes it back under
                    // the PolicyTag name. ArchiveTag uses the same RetentionTag type but a
                    // separate field.
                    this.retentionTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.archiveTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempRetentionDate = reader.ReadString();
                    this.retentionDate = Util.ParseDateTime(tempRetentionDate);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.preview = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string temNextPredictedAction = reader.ReadString();

                    if (temNextPredictedAction != null && temNextPredictedAction.Length > 0)
                    {
                        // NextPredictedAction and GroupingAction both go through
                        // ParsePredictedMessageAction, so they share one enum.
                        this.nextPredictedAction = EnumUtil.ParsePredictedMessageAction(temNextPredictedAction);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempGroupingAction = reader.ReadString();

                    if (tempGroupingAction != null && tempGroupingAction.Length > 0)
                    {
                        this.groupingAction = EnumUtil.ParsePredictedMessageAction(tempGroupingAction);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempBlockStatus = reader.ReadString();

                    if (tempBlockStatus != null && tempBlockStatus.Length > 0)
                    {
                        this.blockStatus = Boolean.Parse(tempBlockStatus);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempHasBlockedImages = reader.ReadString();

                    if (tempHasBlockedImages != null && tempHasBlockedImages.Length > 0)
                    {
                        this.hasBlockedImages = Boolean.Parse(tempHasBlockedImages);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.textBody = new Body(reader, "TextBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string tempIconIndex = reader.ReadString();

                    if (tempIconIndex != null && tempIconIndex.Length > 0)
                    {
                        this.iconIndex = EnumUtil.ParseIconIndex(tempIconIndex);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Every extended property is kept in extendedProperties. Only when its path is
                    // a PropertyTag does the tag and type comparison below also copy the value
                    // into a dedicated field.
                    ExtendedProperty property = new ExtendedProperty(reader);

                    if (property.PropertyPath is PropertyTag)
                    {
                        PropertyTag tag = (PropertyTag)property.PropertyPath;

                        // A match needs both the tag number and the type to agree with the MAPI
                        // constant. A property with the right tag but a different type is kept
                        // only in the list.
                        if ((tag.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag) && (tag.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type))
                        {
                            this.displayName = property.Value;
                        }
                        else if ((tag.Tag == MapiPropertyTag.PR_ENTRYID.Tag) && (tag.Type == MapiPropertyTag.PR_ENTRYID.Type))
                        {
                            this.entryId = property.Value;
                        }
                        else if ((tag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag) && (tag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type))
                        {
                            this.searchKey = property.Value;
                        }
                        else if ((tag.Tag == MapiPropertyTag.PR_HTML.Tag) && (tag.Type == MapiPropertyTag.PR_HTML.Type))
                        {
                            // This branch depends on element order. It uses the HTML Body text
                            // only if the Body element has already been parsed before this
                            // property. Otherwise the property value is decoded.
                            if (body != null && body.Type == BodyType.HTML)
                            {
                                this.bodyHtmlText = body.Text;
                            }
                            else
                            {
                                string temp = property.Value;

                                if (temp != null && temp.Length > 0)
                                {
                                    // The value is base64, decoded to bytes and then read as
                                    // UTF-8. For example, "PGI+" decodes to the three bytes of
                                    // "<b>". Invalid base64 makes Convert.FromBase64String throw
                                    // FormatException.
                                    byte[] buffer = Convert.FromBase64String(temp);
                                    this.bodyHtmlText = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
                                }
                            }
                        }
                        else if ((tag.Tag == MapiPropertyTag.PR_BODY.Tag) && (tag.Type == MapiPropertyTag.PR_BODY.Type))
                        {
                            this.bodyPlainText = property.Value;
                        }
                        else if ((tag.Tag == MapiPropertyTag.PR_COMMENT.Tag) && (tag.Type == MapiPropertyTag.PR_COMMENT.Type))
                        {
                            this.comment = property.Value;
                        }
                    }

                    // The property is added even when it was also copied into a dedicated field
                    // above, so the list reflects every ExtendedProperty element read.
                    this.extendedProperties.Add(property);
                }

                // The loop stops on the ForwardItem end tag, or on an empty ForwardItem element,
                // which has no end tag to wait for. Checking the namespace keeps a same-named
                // element from another namespace from ending the parse early.
                if (reader.LocalName == "ForwardItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && ((reader.NodeType == System.Xml.XmlNodeType.EndElement) || reader.IsEmptyElement))
                {
                    break;
                }

                // Read advances a single node. This is how text, whitespace and unknown elements
                // are walked past between the handled elements.
                reader.Read();
            }
        }

        /// <summary>
        /// The output order is fixed by the sequence of appends below. Moving a block changes the
        /// element order in the produced XML. Only some parsed fields are written: for example,
        /// itemId, attachments, size and the reminder fields are not emitted. The "t:" prefix is
        /// not declared here, so the enclosing document must bind it.
        /// </summary>
        internal override string ToCreateXml()
        {
            string soapMessage = "<t:ForwardItem>";

            if (itemClass != null)
            {
                // Text fields go through Util.EncodeEscapeCharacters before being placed between
                // tags. Enum and Boolean values are written without it.
                soapMessage += "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
            }

            if (subject != null)
            {
                soapMessage += "<t:Subject>" + Util.EncodeEscapeCharacters(subject) + "</t:Subject>";
            }

            // Sensitivity.None acts as "not set", so that value is never written. The
            // ParseSensitivity overload used here turns the enum back into its text form.
            if (sensitivity != Sensitivity.None)
            {
                soapMessage += "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
            }

            // The body writes its own element through Body.ToXml, placed after Sensitivity and
            // before Categories.
            if (body != null)
            {
                soapMessage += body.ToXml();
            }

            // The wrapper is written only for a non-empty list, and null entries inside it are
            // skipped. A list holding only nulls still produces an empty t:Categories pair.
            if (categories.Count > 0)
            {
                soapMessage = soapMessage + "<t:Categories>";

                for (int i = 0; i < categories.Count; i++)
                {
                    if (categories[i] != null)
                    {
                        soapMessage += "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";
                    }
                }

                soapMessage = soapMessage + "</t:Categories>";
            }

            // As with sensitivity, Importance.None means "leave out", so that value cannot be sent
            // explicitly.
            if (importance != Importance.None)
            {
                soapMessage += "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
            }


            // displayName and comment are sent as MAPI extended properties with the
            // PR_DISPLAY_NAME and PR_COMMENT tags, before the stored extendedProperties list.
            if (displayName != null)
            {
                ExtendedProperty displayNameProperty = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
                soapMessage += displayNameProperty.ToString();
            }

            if (comment != null)
            {
                ExtendedProperty commentProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
                soapMessage += commentProperty.ToString();
            }

            // Each stored property is written through its ToString, in list order, directly after
            // the two tag-based properties above.
            for (int i = 0; i < extendedProperties.Count; i++)
            {
                soapMessage += extendedProperties[i].ToString();
            }

            if (flag != null)
            {
                soapMessage += flag.ToXml();
            }

            if (retentionTag != null)
            {
                soapMessage += retentionTag.ToXml("PolicyTag");
            }

            if (archiveTag != null)
            {
                soapMessage += archiveTag.ToXml("ArchiveTag");
            }

            // The date is written only when it is later than DateTime.MinValue, which serves as
            // the unset value. It is converted to UTC with ToUniversalTime, which treats a value
            // of Unspecified kind as local time. It is then formatted with invariant culture as a
            // four-digit year through seconds, three fractional digits and a literal Z.
            if (retentionDate.CompareTo(DateTime.MinValue) > 0)
            {
                soapMessage = soapMessage + "<t:RetentionDate>" + retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</t:RetentionDate>";
            }

            // Each recipient collection is written only when it has at least one entry. Each
            // Mailbox is rendered as a t:Mailbox child, in list order.
            if (toRecipients.Count > 0)
            {
                soapMessage += "<t:ToRecipients>";

                for (int i = 0; i < toRecipients.Count; i++)
                {
                    soapMessage += toRecipients[i].ToXml("t:Mailbox");
                }

                soapMessage += "</t:ToRecipients>";
            }

            if (ccRecipients.Count > 0)
            {
                soapMessage += "<t:CcRecipients>";

                for (int i = 0; i < ccRecipients.Count; i++)
                {
                    soapMessage += ccRecipients[i].ToXml("t:Mailbox");
                }

                soapMessage += "</t:CcRecipients>";
            }

            if (bccRecipients.Count > 0)
            {
                soapMessage += "<t:BccRecipients>";

                for (int i = 0; i < bccRecipients.Count; i++)
                {
                    soapMessage += bccRecipients[i].ToXml("t:Mailbox");
                }

                soapMessage += "</t:BccRecipients>";
            }

            // Receipt flags are written only when true. A false flag produces no element, so false
            // is never sent explicitly.
            if (isReadReceiptRequested)
            {
                soapMessage += "<t:IsReadReceiptRequested>true</t:IsReadReceiptRequested>";
            }

            if (isDeliveryReceiptRequested)
            {
                soapMessage += "<t:IsDeliveryReceiptRequested>true</t:IsDeliveryReceiptRequested>";
            }

            if (from != null)
            {
                // From wraps a single t:Mailbox inside a t:From element, unlike the lists, which
                // wrap a whole collection.
                soapMessage = soapMessage + "<t:From>" +from.ToXml("t:Mailbox") + "</t:From>";
            }

            if (referenceItemId != null)
            {
                soapMessage += referenceItemId.ToXml("t:ReferenceItemId");
            }

            if (newBody != null)
            {
                // The new body content uses its own serializer and comes last, just before the
                // closing tag.
                soapMessage += newBody.ToNewBodyContentXml();
            }

            soapMessage += "</t:ForwardItem>";
            // The result is the complete ForwardItem element as one string, ready to be embedded
            // by the caller.
            return soapMessage;
        }

        /// <summary>
        /// Gets the subject of the forward item.
        /// </summary>
        public override string ToString()
        {
            // When there is no subject, the result falls back to the base ToString.
            if (this.subject != null)
            {
                return this.subject;
            }
            else
            {
                return base.ToString();
            }
        }
    }
}
