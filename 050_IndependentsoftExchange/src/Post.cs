/*
 * Reads and writes an Exchange post item. The internal constructor hands an XmlTextReader to
 * Parse, which walks the PostItem element and fills both the inherited item fields and the post
 * fields declared here. ToCreateXml turns the settable state back into a t:PostItem fragment for a
 * create request. The two share only the fields, so a Post built with a public constructor is
 * written from whatever the caller set. The read-only post properties get values only from Parse.
 * ExtendedProperty elements are kept in the inherited list, and six known MAPI tags are also
 * copied into named fields.
 */
using System;
using System.Xml;
using System.Text;
using System.Globalization;

namespace Independentsoft.Exchange
{
    public class Post : Item
    {
        /// <summary>
        /// Post-specific state. Subject, body, attachments, categories and the other item fields
        /// live in the Item base class and are used here directly.
        /// </summary>
        private string conversationIndex;
        private string conversationTopic;
        private Mailbox from;
        private string internetMessageId;
        /// <summary>
        /// Defaults to false. ToCreateXml writes IsRead only when this is true.
        /// </summary>
        private bool isRead;
        /// <summary>
        /// Stays DateTime.MinValue, the default, when the parsed response had no PostedTime
        /// element.
        /// </summary>
        private DateTime postedTime;
        private string references;
        private Mailbox sender;

        public Post()
        {

        }

        /// <summary>
        /// Sets only the inherited subject. ToCreateXml later writes it escaped, for example "Hi"
        /// becomes &lt;t:Subject&gt;Hi&lt;/t:Subject&gt;.
        /// </summary>
        public Post(string subject)
        {
            this.subject = subject;
        }

        /// <summary>
        /// Used when reading a response, with the reader at the PostItem element. On return the
        /// reader sits on PostItem's end tag, or on the self-closing PostItem element itself.
        /// </summary>
        internal Post(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// Makes one forward pass. Each iteration tests the current node against the known child
        /// names in the types namespace and lets the matching branch consume that child. It then
        /// checks whether PostItem has ended before advancing with Read. Matching needs both the
        /// local name and the namespace. A repeated child overwrites the earlier value, except
        /// attachments, categories and extended properties, which accumulate.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                // The element name is passed because the same ItemId type is also built from the
                // ConversationId element further down.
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
                    mimeContent = new MimeContent(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Empty text leaves the field at its current value instead of passing an empty
                    // string to the parser. The same guard protects the other enum, int and bool
                    // fields below.
                    string data = reader.ReadString();

                    if (data != null && data.Length > 0)
                    {
                        sensitivity = EnumUtil.ParseSensitivity(data);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    body = new Body(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Walks the Attachments children until that element's end tag. An empty
                    // <Attachments/> stops on the first pass because IsEmptyElement is still true
                    // while the reader sits on it. Only FileAttachment and ItemAttachment children
                    // are kept, in document order.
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

                        // The end test runs after a child is parsed, so it sees where the
                        // attachment constructor left the reader.
                        if (reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();

                    if (data != null && data.Length > 0)
                    {
                        // Non-numeric text throws FormatException, and a value beyond the Int32
                        // range throws OverflowException. Either one aborts the whole parse.
                        size = int.Parse(data);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Each String child is appended in order, so duplicate categories are kept. An
                    // empty <Categories/> ends the loop at once.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string category = reader.ReadString();
                            categories.Add(category);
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
                    string data = reader.ReadString();

                    if (data != null && data.Length > 0)
                    {
                        importance = EnumUtil.ParseImportance(data);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();
                    // Unlike the enum and number fields, there is no emptiness guard here. The raw
                    // text goes straight to Util.ParseDateTime, and the same holds for the other
                    // date fields.
                    createdTime = Util.ParseDateTime(data);
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();

                    if (data != null && data.Length > 0)
                    {
                        // bool.Parse accepts "true" or "false" in any letter case with surrounding
                        // whitespace. Text such as "1" or "0" throws FormatException.
                        hasAttachments = bool.Parse(data);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    culture = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();
                    reminderDueBy = Util.ParseDateTime(data);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();

                    if (data != null && data.Length > 0)
                    {
                        reminderIsSet = bool.Parse(data);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();

                    if (data != null && data.Length > 0)
                    {
                        // Uses the same int.Parse rules as Size, so text out of the Int32 range
                        // throws.
                        reminderMinutesBeforeStart = int.Parse(data);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // This field and the others without setters are assigned only here.
                    conversationIndex = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationTopic" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    conversationTopic = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "From" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    from = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InternetMessageId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    internetMessageId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsRead" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();

                    if (data != null && data.Length > 0)
                    {
                        isRead = bool.Parse(data);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "PostedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();
                    postedTime = Util.ParseDateTime(data);
                }
                else if (reader.IsStartElement() && reader.LocalName == "References" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    references = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sender" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    sender = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();

                    if (data != null && data.Length > 0)
                    {
                        isAssociated = bool.Parse(data);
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
                    string data = reader.ReadString();
                    lastModifiedTime = Util.ParseDateTime(data);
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
                    // The PolicyTag element is stored as retentionTag. ToCreateXml writes it back
                    // under the same PolicyTag name.
                    retentionTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    archiveTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();
                    retentionDate = Util.ParseDateTime(data);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    preview = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();

                    if (data != null && data.Length > 0)
                    {
                        // NextPredictedAction and GroupingAction both go through the same enum
                        // parser.
                        nextPredictedAction = EnumUtil.ParsePredictedMessageAction(data);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();

                    if (data != null && data.Length > 0)
                    {
                        groupingAction = EnumUtil.ParsePredictedMessageAction(data);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();

                    if (data != null && data.Length > 0)
                    {
                        blockStatus = bool.Parse(data);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();

                    if (data != null && data.Length > 0)
                    {
                        hasBlockedImages = bool.Parse(data);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    textBody = new Body(reader, "TextBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string data = reader.ReadString();

                    if (data != null && data.Length > 0)
                    {
                        iconIndex = EnumUtil.ParseIconIndex(data);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Every extended property goes into extendedProperties, whatever its path. A
                    // property whose path is a PropertyTag matching one of the six tags below is
                    // also copied into a named field. Other path kinds only reach the list.
                    ExtendedProperty property = new ExtendedProperty(reader);

                    if (property.PropertyPath is PropertyTag)
                    {
                        PropertyTag tag = (PropertyTag)property.PropertyPath;

                        // Both the tag number and the value type must match. A matching tag with a
                        // different type stays only in the list.
                        if (tag.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag && tag.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type)
                        {
                            displayName = property.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_ENTRYID.Tag && tag.Type == MapiPropertyTag.PR_ENTRYID.Type)
                        {
                            entryId = property.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && tag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
                        {
                            searchKey = property.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_HTML.Tag && tag.Type == MapiPropertyTag.PR_HTML.Type)
                        {
                            // An HTML Body parsed earlier takes precedence, and the property value
                            // is then ignored. This depends on Body coming before the extended
                            // property in the stream. Otherwise the value is decoded from Base64
                            // as UTF-8, so "PGI+" yields "<b>".
                            if (body != null && body.Type == BodyType.HTML)
                            {
                                bodyHtmlText = body.Text;
                            }
                            else
                            {
                                string data = property.Value;

                                if (data != null && data.Length > 0)
                                {
                                    // Text that is not valid Base64 throws FormatException here
                                    // and ends the parse.
                                    byte[] temp = Convert.FromBase64String(data);
                                    bodyHtmlText = Encoding.UTF8.GetString(temp, 0, temp.Length);
                                }
                            }
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_BODY.Tag && tag.Type == MapiPropertyTag.PR_BODY.Type)
                        {
                            bodyPlainText = property.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_COMMENT.Tag && tag.Type == MapiPropertyTag.PR_COMMENT.Type)
                        {
                            comment = property.Value;
                        }
                    }

                    // Added after the tag checks, so a property copied into a named field is also
                    // in the list.
                    extendedProperties.Add(property);
                }

                // Checked after every branch, including when none matched. PostItem's end tag
                // breaks the loop and leaves the reader on it. A self-closing <PostItem/> returns
                // at once, leaving the fields at their defaults.
                if (reader.LocalName == "PostItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

                // Branches that used ReadString or a child constructor have already moved the
                // reader. This step advances one node from where they stopped, so unknown elements
                // are walked node by node.
                reader.Read();
            }
        }

        /// <summary>
        /// Builds the create fragment by string concatenation in a fixed order. The t: prefix is
        /// not declared here, so the result is well-formed only inside a document that binds t.
        /// Only fields that differ from null, None, false, an empty list or DateTime.MinValue are
        /// written. Read-only post fields and values such as itemId, size and createdTime are never
        /// written.
        /// </summary>
        internal override string ToCreateXml()
        {
            string xml = "<t:PostItem>";

            if (mimeContent != null)
            {
                xml = xml + mimeContent.ToXml();
            }

            if (itemClass != null)
            {
                // Text values pass through Util.EncodeEscapeCharacters before being embedded.
                // Nested objects such as mimeContent and body produce their own XML.
                xml = xml + "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
            }

            if (subject != null)
            {
                xml = xml + "<t:Subject>" + Util.EncodeEscapeCharacters(subject) + "</t:Subject>";
            }

            // Sensitivity.None is treated as unset and omitted. Any other value is turned back
            // into text by the EnumUtil overload that takes the enum.
            if (sensitivity != Sensitivity.None)
            {
                xml = xml + "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
            }

            if (body != null)
            {
                xml = xml + body.ToXml();
            }

            // For example, categories "A", null, "B" give
            // <t:Categories><t:String>A</t:String><t:String>B</t:String></t:Categories>. A list
            // holding only nulls still emits an empty Categories pair.
            if (categories.Count > 0)
            {
                xml = xml + "<t:Categories>";

                for (int i = 0; i < categories.Count; i++)
                {
                    if (categories[i] != null)
                    {
                        xml = xml + "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";
                    }
                }

                xml = xml + "</t:Categories>";
            }

            // Follows the same rule as Sensitivity: None means unset and is omitted.
            if (importance != Importance.None)
            {
                xml = xml + "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
            }

            // displayName and comment are sent as MAPI extended properties, not as elements. They
            // are written ahead of the entries already in extendedProperties.
            if (displayName != null)
            {
                ExtendedProperty property = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
                xml = xml + property.ToString();
            }

            if (comment != null)
            {
                ExtendedProperty property = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
                xml = xml + property.ToString();
            }

            // Every stored extended property is written as is, including those added by Parse.
            for (int i = 0; i < extendedProperties.Count; i++)
            {
                xml = xml + extendedProperties[i].ToString();
            }

            if (flag != null)
            {
                xml = xml + flag.ToXml();
            }

            if (retentionTag != null)
            {
                xml = xml + retentionTag.ToXml("PolicyTag");
            }

            if (archiveTag != null)
            {
                xml = xml + archiveTag.ToXml("ArchiveTag");
            }

            // Only dates later than DateTime.MinValue are sent, so the default value means unset.
            // ToUniversalTime converts Local and Unspecified values and leaves Utc as it is. The
            // format keeps milliseconds and ends in Z.
            if (retentionDate.CompareTo(DateTime.MinValue) > 0)
            {
                xml = xml + "<t:RetentionDate>" + retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</t:RetentionDate>";
            }

            if (from != null)
            {
                // From and Sender each wrap a t:Mailbox element inside their own element.
                xml = xml + "<t:From>" + from.ToXml("t:Mailbox") + "</t:From>";
            }

            // Only true is written, so false produces no IsRead element at all.
            if (isRead == true)
            {
                xml = xml + "<t:IsRead>true</t:IsRead>";
            }

            if (references != null)
            {
                xml = xml + "<t:References>" + Util.EncodeEscapeCharacters(references) + "</t:References>";
            }

            if (sender != null)
            {
                xml = xml + "<t:Sender>" + sender.ToXml("t:Mailbox") + "</t:Sender>";
            }

            xml = xml + "</t:PostItem>";

            return xml;
        }

        /// <summary>
        /// Returns the subject, even an empty one. It falls back to the base class only when the
        /// subject is null.
        /// </summary>
        public override string ToString()
        {
            if (subject != null)
            {
                return subject;
            }

            return base.ToString();
        }

        /// <summary>
        /// Read-only: filled from a parsed response and never sent by ToCreateXml. The same holds
        /// for ConversationTopic, InternetMessageId and PostedTime.
        /// </summary>
        public string ConversationIndex
        {
            get { return conversationIndex; }
        }

        public string ConversationTopic
        {
            get { return conversationTopic; }
        }

        /// <summary>
        /// Settable. When not null, ToCreateXml writes it wrapped as t:From around a t:Mailbox
        /// element.
        /// </summary>
        public Mailbox From
        {
            get { return from; }
            set { from = value; }
        }

        public string InternetMessageId
        {
            get { return internetMessageId; }
        }

        public bool IsRead
        {
            get { return isRead; }
            set { isRead = value; }
        }

        public DateTime PostedTime
        {
            get { return postedTime; }
        }

        /// <summary>
        /// Settable. ToCreateXml writes it escaped inside t:References when not null.
        /// </summary>
        public string References
        {
            get { return references; }
            set { references = value; }
        }

        public Mailbox Sender
        {
            get { return sender; }
            set { sender = value; }
        }
    }
}
