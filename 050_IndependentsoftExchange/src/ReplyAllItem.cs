/*
 * Reads and writes the reply-to-all element, ReplyAllToItem, in the Exchange Web Services types
 * namespace. The internal reader constructor passes an XmlTextReader to Parse. Parse walks forward
 * node by node, sends each recognised child element to a field or collection by local name and
 * namespace, and stops on the closing or empty ReplyAllToItem element. ToCreateXml goes the other
 * way: it builds a t:ReplyAllToItem fragment from a subset of those same fields, in a fixed order.
 * Parsing and serialisation share all state through these fields, and ToString shows the subject
 * when one is set.
 */
using System;
using System.Text;
using System.Xml;

namespace Independentsoft.Exchange
{
    public class ReplyAllItem : MessageResponse
    {
        public ReplyAllItem()
            : base()
        {
        }

        /// <summary>
        /// Stores the identifier of the message being answered. ToCreateXml writes it as
        /// t:ReferenceItemId, and a null value just leaves that element out.
        /// </summary>
        public ReplyAllItem(ItemId referenceItemId)
            : base()
        {
            this.referenceItemId = referenceItemId;
        }

        /// <summary>
        /// Used when reading XML: the reader must be positioned at or inside a ReplyAllToItem
        /// element. On return it rests on that element's end tag, or on the element itself if it
        /// was written as empty.
        /// </summary>
        internal ReplyAllItem(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// Runs one flat loop. On each pass at most one branch matches the current start element
        /// and consumes its content. Then the end-of-item check runs and the reader advances one
        /// node. Scalar elements are read with ReadString, which returns an empty string for an
        /// element with no text. That is why most number, boolean and enum values are parsed only
        /// when the text is non-empty, leaving the field unchanged otherwise. Elements without a
        /// branch are not skipped as a whole; the loop steps through them node by node.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                // Every comparison requires both the local name and the EWS types namespace, so an
                // element with the same name in another namespace matches no branch.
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
                    // Plain string fields take ReadString's result as is, so an empty element
                    // stores an empty string rather than null, and ToCreateXml will then write
                    // that element back empty.
                    itemClass = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    subject = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // MimeContent is built from the element's text alone through ReadString, so
                    // attributes on that element are not read here.
                    mimeContent = new MimeContent(reader.ReadString());
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Empty text leaves sensitivity at its previous value instead of passing an
                    // empty string to EnumUtil.ParseSensitivity.
                    String sensitivityValue = reader.ReadString();

                    if (sensitivityValue != null && sensitivityValue.Length > 0)
                    {
                        sensitivity = EnumUtil.ParseSensitivity(sensitivityValue);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    body = new Body(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Collects FileAttachment and ItemAttachment children into attachments in
                    // document order. The loop ends on the closing Attachments tag, or at once
                    // when the element is empty; for example, <t:Attachments/> adds nothing. Any
                    // other node inside is stepped over one Read at a time.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            FileAttachmentInfo file = new FileAttachmentInfo(reader);
                            this.attachments.Add(file);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ItemAttachmentInfo item = new ItemAttachmentInfo(reader);
                            this.attachments.Add(item);
                        }

                        if (reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Int32.Parse throws FormatException on non-numeric text and OverflowException
                    // above 2147483647, so a size of 3000000000 aborts the whole parse. Empty text
                    // is skipped.
                    String sizeValue = reader.ReadString();

                    if (sizeValue != null && sizeValue.Length > 0)
                    {
                        size = Int32.Parse(sizeValue);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        // Each t:String child appends one entry in document order. Repeated
                        // category names are kept as separate entries.
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            String category = reader.ReadString();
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
                    String importanceValue = reader.ReadString();

                    if (importanceValue != null && importanceValue.Length > 0)
                    {
                        importance = EnumUtil.ParseImportance(importanceValue);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Unlike the number, boolean and enum elements, date text is passed to
                    // Util.ParseDateTime even when it is empty.
                    String createdTimeValue = reader.ReadString();
                    createdTime = Util.ParseDateTime(createdTimeValue);
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    String val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        // Boolean.Parse accepts only true or false, ignoring case and surrounding
                        // white space. A value such as 1 throws FormatException and ends the
                        // parse.
                        hasAttachments = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    String reminderDueByValue = reader.ReadString();
                    reminderDueBy = Util.ParseDateTime(reminderDueByValue);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    String val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        reminderIsSet = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    String val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        // Same rules as Size: empty text is skipped, and non-numeric or
                        // out-of-range text throws.
                        reminderMinutesBeforeStart = int.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    culture = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        // Each Mailbox child becomes one entry. The Cc and Bcc branches below
                        // repeat this pattern, and each ends on its own wrapper's closing or empty
                        // tag.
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
                    String val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isReadReceiptRequested = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDeliveryReceiptRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    String val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isDeliveryReceiptRequested = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "NewBodyContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Body is given the element name it is reading, as for UniqueBody and TextBody
                    // below. The plain Body element uses the constructor without a name.
                    newBody = new Body(reader, "NewBodyContent");
                }
                else if (reader.IsStartElement() && reader.LocalName == "From" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Single mailbox fields are overwritten, so if From appears twice the last one
                    // read is kept.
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
                    // This fills the same field the public constructor sets, so a parsed item
                    // keeps its reference when ToCreateXml writes it back.
                    referenceItemId = new ItemId(reader, "ReferenceItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    String val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isAssociated = Boolean.Parse(val);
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
                    conversationId = new ItemId(reader, "ConversationId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    storeEntryId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    uniqueBody = new Body(reader, "UniqueBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    effectiveRights = new EffectiveRights(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    lastModifierName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    String lastModifiedTimeValue = reader.ReadString();
                    lastModifiedTime = Util.ParseDateTime(lastModifiedTimeValue);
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
                    // PolicyTag goes into retentionTag and ArchiveTag into archiveTag, both as
                    // RetentionTag. ToCreateXml writes them back under those same element names.
                    retentionTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    archiveTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    String value = reader.ReadString();
                    retentionDate = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    preview = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    String val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        nextPredictedAction = EnumUtil.ParsePredictedMessageAction(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    String val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        groupingAction = EnumUtil.ParsePredictedMessageAction(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    String val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        blockStatus = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    String val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        hasBlockedImages = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    textBody = new Body(reader, "TextBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    String val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        iconIndex = EnumUtil.ParseIconIndex(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // A property whose path is a PropertyTag matching one of the listed MAPI tags
                    // on both tag number and type is also copied into a dedicated field. A tag
                    // with the right number but a different type matches none of them.
                    ExtendedProperty extendedProperty = new ExtendedProperty(reader);

                    if (extendedProperty.PropertyPath is PropertyTag)
                    {
                        PropertyTag propertyTag = (PropertyTag)extendedProperty.PropertyPath;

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
                            // The HTML text comes from the already parsed Body when that body is
                            // HTML, so the result depends on whether Body appeared earlier in the
                            // document. Otherwise the property value is Base64-decoded and read as
                            // UTF-8; for example, aGk= gives bytes 104 and 105, the text hi. Text
                            // that is not valid Base64 makes Convert.FromBase64String throw
                            // FormatException.
                            if (body != null && body.Type == BodyType.Html)
                            {
                                bodyHtmlText = body.Text;
                            }
                            else
                            {
                                String value = extendedProperty.Value;

                                if (value != null && value.Length > 0)
                                {
                                    byte[] htmlBytes = Convert.FromBase64String(value);
                                    bodyHtmlText = Encoding.UTF8.GetString(htmlBytes, 0, htmlBytes.Length);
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
                    }

                    // Added after the tag checks, so every extended property lands in this list
                    // whatever its tag, and recognised ones appear both here and in their own
                    // field.
                    extendedProperties.Add(extendedProperty);
                }

                // Checked after every branch, including right after a child was consumed. The loop
                // therefore ends on the closing ReplyAllToItem tag, or at once on an empty one,
                // and the Read below runs only while the item is unfinished.
                if (reader.LocalName == "ReplyAllToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                reader.Read();
            }
        }

        /// <summary>
        /// Builds the request fragment by string concatenation. Each optional element is appended
        /// only when its field holds a value, in the order below, and that order sets the element
        /// order in the output. Values that Parse fills but that have no branch here are not
        /// written back. These include itemId, size, attachments, the creation and modification
        /// times, and the mailboxes other than from.
        /// </summary>
        internal override string ToCreateXml()
        {
            String createXml = "<t:ReplyAllToItem>";

            if (itemClass != null)
            {
                // Free text goes through Util.EncodeEscapeCharacters before it is placed between
                // tags. Enum values are turned into text by EnumUtil instead.
                createXml = createXml + "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
            }

            if (subject != null)
            {
                createXml = createXml + "<t:Subject>" + Util.EncodeEscapeCharacters(subject) + "</t:Subject>";
            }

            // None marks an unset value, so Sensitivity.None, like Importance.None below, is never
            // written.
            if (sensitivity != Sensitivity.None)
            {
                createXml = createXml + "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
            }

            if (body != null)
            {
                createXml += body.ToXml();
            }

            // The wrapper is written whenever the list is non-empty, even if no t:String comes
            // out. For example, a list holding only null yields <t:Categories></t:Categories>.
            if (categories.Count > 0)
            {
                createXml += "<t:Categories>";

                for (int i = 0; i < categories.Count; i++)
                {
                    if (categories[i] != null)
                    {
                        createXml = createXml + "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";
                    }
                }

                createXml += "</t:Categories>";
            }

            if (importance != Importance.None)
            {
                createXml = createXml + "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
            }

            // displayName and comment are written as MAPI extended properties through
            // ExtendedProperty.ToString. After them comes every entry of extendedProperties, in
            // list order.
            if (displayName != null)
            {
                ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
                createXml += extendedProperty.ToString();
            }

            if (comment != null)
            {
                ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
                createXml += extendedProperty.ToString();
            }

            for (int i = 0; i < extendedProperties.Count; i++)
            {
                createXml += extendedProperties[i].ToString();
            }

            if (flag != null)
            {
                createXml += flag.ToXml();
            }

            if (retentionTag != null)
            {
                createXml += retentionTag.ToXml("PolicyTag");
            }

            if (archiveTag != null)
            {
                createXml += archiveTag.ToXml("ArchiveTag");
            }

            // DateTime.MinValue means unset. Any later value goes through ToUniversalTime, which
            // treats an Unspecified kind as local time. It is then formatted with the invariant
            // culture to millisecond precision with a literal Z suffix.
            if (retentionDate.CompareTo(DateTime.MinValue) > 0)
            {
                createXml = createXml + "<t:RetentionDate>" + retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture) + "</t:RetentionDate>";
            }

            // Each recipient list is written only when non-empty, with every entry serialised as
            // t:Mailbox directly inside its wrapper. Cc and Bcc below follow the same form.
            if (toRecipients.Count > 0)
            {
                createXml += "<t:ToRecipients>";

                for (int i = 0; i < toRecipients.Count; i++)
                {
                    createXml += toRecipients[i].ToXml("t:Mailbox");
                }

                createXml += "</t:ToRecipients>";
            }

            if (ccRecipients.Count > 0)
            {
                createXml += "<t:CcRecipients>";

                for (int i = 0; i < ccRecipients.Count; i++)
                {
                    createXml += ccRecipients[i].ToXml("t:Mailbox");
                }

                createXml += "</t:CcRecipients>";
            }

            if (bccRecipients.Count > 0)
            {
                createXml += "<t:BccRecipients>";

                for (int i = 0; i < bccRecipients.Count; i++)
                {
                    createXml += bccRecipients[i].ToXml("t:Mailbox");
                }

                createXml += "</t:BccRecipients>";
            }

            // Receipt requests are written only when true; false is expressed by leaving the
            // element out.
            if (isReadReceiptRequested)
            {
                createXml += "<t:IsReadReceiptRequested>true</t:IsReadReceiptRequested>";
            }

            if (isDeliveryReceiptRequested)
            {
                createXml += "<t:IsDeliveryReceiptRequested>true</t:IsDeliveryReceiptRequested>";
            }

            // from is wrapped in t:From around a single t:Mailbox element.
            if (from != null)
            {
                createXml = createXml + "<t:From>" + from.ToXml("t:Mailbox") + "</t:From>";
            }

            if (referenceItemId != null)
            {
                createXml += referenceItemId.ToXml("t:ReferenceItemId");
            }

            // New body content goes last, just before the closing tag, through Body's own
            // NewBodyContent serialiser.
            if (newBody != null)
            {
                createXml += newBody.ToNewBodyContentXml();
            }

            createXml += "</t:ReplyAllToItem>";
            return createXml;
        }

        /// <summary>
        /// Returns the subject, even an empty one, and defers to the base implementation only when
        /// subject is null.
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
    }
}
