/*
 * Reads a DistributionList element from an Exchange Web Services response into the fields
 * inherited from Item, plus the file-as name, contact source and member list, and writes a
 * create-request fragment back out. Parse walks the reader node by node and matches each start
 * element by local name in the EWS types namespace. Each matched element is either read as text or
 * handed to a nested type's reader constructor, which consumes it. ToCreateXml writes only a
 * subset of these fields, ending with the members, which DistributionListMember serializes.
 */
namespace Independentsoft.Exchange
{
    public class DistributionList : Item
    {
        /// <summary>
        /// Set only by Parse and exposed read-only; ToCreateXml does not write it, so it stays null
        /// for lists built in code.
        /// </summary>
        private string fileAs;
        /// <summary>
        /// Remains None when the ContactSource element is missing or empty.
        /// </summary>
        private ContactSource contactSource = ContactSource.None;
        /// <summary>
        /// Created non-null so Parse can append straight away; the Members property hands out this
        /// same instance.
        /// </summary>
        private System.Collections.Generic.IList<DistributionListMember> members = new System.Collections.Generic.List<DistributionListMember>();

        /// <summary>
        /// Starts with an empty member list and every inherited field at its default, ready to fill
        /// before ToCreateXml.
        /// </summary>
        public DistributionList()
        {

        }

        /// <summary>
        /// Parse tests the node the reader is on before moving, and it returns with the reader on
        /// the closing DistributionList tag or on an empty DistributionList element.
        /// </summary>
        internal DistributionList(System.Xml.XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// Known elements are consumed by ReadString or by a nested constructor, and unknown nodes
        /// are passed over by the Read at the bottom of the loop. A repeated single-value element
        /// overwrites the earlier value; repeated list elements append.
        /// </summary>
        private void Parse(System.Xml.XmlTextReader reader)
        {
            while(true)
            {
                // ItemId is given the element name so that it reads this element itself.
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
                    // An empty ItemClass element yields an empty string, which is stored as is
                    // rather than left null.
                    itemClass = reader.ReadString();
                }
                else if(reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    subject = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    mimeContent = new MimeContent(reader);
                }
                else if(reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Empty text is skipped, so the inherited sensitivity default stays in place
                    // instead of being passed to the enum parser.
                    string sensitivityString = reader.ReadString();

                    if(sensitivityString != null && sensitivityString.Length > 0)
                    {
                        sensitivity = EnumUtil.ParseSensitivity(sensitivityString);
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    body = new Body(reader);
                }
                else if(reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Attachments are collected in document order until the loop reaches the end
                    // of the Attachments element; children other than FileAttachment and
                    // ItemAttachment are read past and dropped.
                    while(true)
                    {
                        if(reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            FileAttachmentInfo attachment = new FileAttachmentInfo(reader);
                            attachments.Add(attachment);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ItemAttachmentInfo attachment = new ItemAttachmentInfo(reader);
                            attachments.Add(attachment);
                        }

                        // The IsEmptyElement test is needed because an empty Attachments element
                        // produces no EndElement node, and the loop would otherwise read on into
                        // the sibling elements.
                        if(reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // int.Parse throws on non-numeric or out-of-range text; for example, "4096"
                    // sets size to 4096, while an empty element leaves size unchanged.
                    string valueString = reader.ReadString();

                    if(valueString != null && valueString.Length > 0)
                    {
                        size = int.Parse(valueString);
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while(true)
                    {
                        // Each String child is added in order; duplicate category names are kept.
                        if(reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string value = reader.ReadString();
                            categories.Add(value);
                        }

                        // Same end test as for Attachments, so both an empty Categories element
                        // and a closing Categories tag stop the loop.
                        if(reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string valueString = reader.ReadString();

                    if(valueString != null && valueString.Length > 0)
                    {
                        importance = EnumUtil.ParseImportance(valueString);
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Unlike the numeric and boolean fields, empty text is not filtered here and
                    // goes straight to Util.ParseDateTime.
                    string valueString = reader.ReadString();
                    createdTime = Util.ParseDateTime(valueString);
                }
                else if(reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string valueString = reader.ReadString();

                    if(valueString != null && valueString.Length > 0)
                    {
                        // bool.Parse accepts "true" or "false" in any case, but text such as "1"
                        // throws a FormatException that ends parsing of the whole item.
                        hasAttachments = bool.Parse(valueString);
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    culture = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ReminderDueBy, like the other date fields, is parsed without an empty-text
                    // check.
                    string value = reader.ReadString();
                    reminderDueBy = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string valueString = reader.ReadString();

                    if(valueString != null && valueString.Length > 0)
                    {
                        reminderIsSet = bool.Parse(valueString);
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string valueString = reader.ReadString();

                    if(valueString != null && valueString.Length > 0)
                    {
                        // Stored as a whole number of minutes; non-integer text throws.
                        reminderMinutesBeforeStart = int.Parse(valueString);
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "FileAs" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Read here only; FileAs has no setter and is not written back on create.
                    fileAs = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ContactSource" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string valueString = reader.ReadString();

                    if(valueString != null && valueString.Length > 0)
                    {
                        // The text is mapped through EnumUtil; an empty element leaves the None
                        // default.
                        contactSource = EnumUtil.ParseContactSource(valueString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Members" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Each Member is parsed by DistributionListMember, which stops on its closing
                    // Member tag. The Read below then moves past that tag, and members are
                    // appended in document order.
                    while(true)
                    {
                        if(reader.IsStartElement() && reader.LocalName == "Member" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            DistributionListMember value = new DistributionListMember(reader);
                            members.Add(value);
                        }

                        // Stops on the closing Members tag or on an empty Members element, which
                        // has no end node.
                        if(reader.LocalName == "Members" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string valueString = reader.ReadString();

                    if(valueString != null && valueString.Length > 0)
                    {
                        isAssociated = bool.Parse(valueString);
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "WebClientEditFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Both web client query strings are kept as raw text.
                    webClientEditFormQueryString = reader.ReadString();
                }
                else if(reader.IsStartElement() && reader.LocalName == "WebClientReadFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    webClientReadFormQueryString = reader.ReadString();
                }
                else if(reader.IsStartElement() && reader.LocalName == "ConversationId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The conversation identifier reuses ItemId, read from the ConversationId
                    // element.
                    conversationId = new ItemId(reader, "ConversationId");
                }
                else if(reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    storeEntryId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // UniqueBody and TextBody reuse Body, given their own element names so each
                    // reads the right element.
                    uniqueBody = new Body(reader, "UniqueBody");
                }
                else if(reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    effectiveRights = new EffectiveRights(reader);
                }
                else if(reader.IsStartElement() && reader.LocalName == "LastModifiedName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The element is LastModifiedName, but the value lands in the lastModifierName
                    // field.
                    lastModifierName = reader.ReadString();
                }
                else if(reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();
                    lastModifiedTime = Util.ParseDateTime(value);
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
                    // A PolicyTag element fills retentionTag, and ToCreateXml writes it back under
                    // the PolicyTag name.
                    retentionTag = new RetentionTag(reader);
                }
                else if(reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    archiveTag = new RetentionTag(reader);
                }
                else if(reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // An unset RetentionDate keeps its default, which ToCreateXml treats as absent
                    // by comparing it with DateTime.MinValue.
                    string value = reader.ReadString();
                    retentionDate = Util.ParseDateTime(value);
                }
                else if(reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    preview = reader.ReadString();
                }
                else if(reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string valueString = reader.ReadString();

                    if(valueString != null && valueString.Length > 0)
                    {
                        // NextPredictedAction and GroupingAction share the same enum parser.
                        nextPredictedAction = EnumUtil.ParsePredictedMessageAction(valueString);
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string valueString = reader.ReadString();

                    if(valueString != null && valueString.Length > 0)
                    {
                        groupingAction = EnumUtil.ParsePredictedMessageAction(valueString);
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string valueString = reader.ReadString();

                    if(valueString != null && valueString.Length > 0)
                    {
                        blockStatus = bool.Parse(valueString);
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string valueString = reader.ReadString();

                    if(valueString != null && valueString.Length > 0)
                    {
                        hasBlockedImages = bool.Parse(valueString);
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    textBody = new Body(reader, "TextBody");
                }
                else if(reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string valueString = reader.ReadString();

                    if(valueString != null && valueString.Length > 0)
                    {
                        // An empty IconIndex leaves the inherited default.
                        iconIndex = EnumUtil.ParseIconIndex(valueString);
                    }
                }
                else if(reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // A tagged property whose tag and MAPI type both match a known property also
                    // fills a convenience field. A property with the right tag but another type
                    // only goes into the extended list.
                    ExtendedProperty property = new ExtendedProperty(reader);

                    if(property.PropertyPath is PropertyTag)
                    {
                        PropertyTag propertyTag = (PropertyTag)property.PropertyPath;

                        if(propertyTag.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag && propertyTag.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type)
                        {
                            displayName = property.Value;
                        }
                        else if(propertyTag.Tag == MapiPropertyTag.PR_ENTRYID.Tag && propertyTag.Type == MapiPropertyTag.PR_ENTRYID.Type)
                        {
                            entryId = property.Value;
                        }
                        else if(propertyTag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && propertyTag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
                        {
                            searchKey = property.Value;
                        }
                        else if(propertyTag.Tag == MapiPropertyTag.PR_HTML.Tag && propertyTag.Type == MapiPropertyTag.PR_HTML.Type)
                        {
                            // The result depends on element order: if an HTML Body was read
                            // earlier in the stream, its text is used and this property's value is
                            // ignored. Otherwise the value is Base64-decoded and read as UTF-8,
                            // and Convert.FromBase64String throws on malformed input.
                            if(body != null && body.Type == BodyType.Html)
                            {
                                bodyHtmlText = body.Text;
                            }
                            else
                            {
                                string value = property.Value;

                                if(value != null && value.Length > 0)
                                {
                                    byte[] bytes = System.Convert.FromBase64String(value);
                                    bodyHtmlText = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                                }
                            }
                        }
                        else if(propertyTag.Tag == MapiPropertyTag.PR_BODY.Tag && propertyTag.Type == MapiPropertyTag.PR_BODY.Type)
                        {
                            bodyPlainText = property.Value;
                        }
                        else if(propertyTag.Tag == MapiPropertyTag.PR_COMMENT.Tag && propertyTag.Type == MapiPropertyTag.PR_COMMENT.Type)
                        {
                            comment = property.Value;
                        }
                    }

                    // Every extended property, recognised or not, is kept in the list, so the
                    // convenience fields and the list can hold the same value.
                    extendedProperties.Add(property);
                }

                // The end test runs after every branch, so the loop stops on the closing
                // DistributionList tag even when it is reached right after a child element was
                // consumed.
                if(reader.LocalName == "DistributionList" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && reader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    break;
                }
                else if (reader.LocalName == "DistributionList" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && reader.IsEmptyElement)
                {
                    break;
                }

                // Moves to the next node; end tags of consumed children and unrecognised elements
                // fall through the branches and are skipped this way.
                reader.Read();
            }
        }

        /// <summary>
        /// Builds the create-request fragment as a string in a fixed order: ItemClass, Subject,
        /// Body, Categories, Importance, extended properties, Flag, PolicyTag, ArchiveTag,
        /// RetentionDate, then Members. The t prefix is not declared here, so the enclosing request
        /// has to bind it.
        /// </summary>
        internal override string ToCreateXml()
        {
            string xml = "<t:DistributionList>";

            if(itemClass != null)
            {
                // User text goes through Util.EncodeEscapeCharacters before it is placed between
                // tags.
                xml += "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
            }

            if(subject != null)
            {
                xml += "<t:Subject>" + Util.EncodeEscapeCharacters(subject) + "</t:Subject>";
            }

            if(body != null)
            {
                xml += body.ToXml();
            }

            // Null entries are skipped. For example, categories of "Red", null and "Blue" give two
            // String elements, and a list holding only nulls still gives an empty Categories
            // element.
            if(categories.Count > 0)
            {
                xml += "<t:Categories>";

                for(int i = 0; i < categories.Count; i++)
                {
                    if(categories[i] != null)
                    {
                        xml += "<t:String>" + Util.EncodeEscapeCharacters(categories[i]) + "</t:String>";
                    }
                }

                xml += "</t:Categories>";
            }

            // None means not set, so no Importance element is sent.
            if (importance != Importance.None)
            {
                xml += "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
            }

            // Display name and comment have no EWS element here and are sent as MAPI extended
            // properties built from the PR_DISPLAY_NAME and PR_COMMENT tags.
            if(displayName != null)
            {
                ExtendedProperty property = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
                xml += property.ToString();
            }

            if(comment != null)
            {
                ExtendedProperty property = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
                xml += property.ToString();
            }

            // The entries in the extended property list follow in list order, including any that
            // came from a parsed item.
            for(int i = 0; i < extendedProperties.Count; i++)
            {
                xml += extendedProperties[i].ToString();
            }

            if (flag != null)
            {
                xml += flag.ToXml();
            }

            if(retentionTag != null)
            {
                xml += retentionTag.ToXml("PolicyTag");
            }

            if(archiveTag != null)
            {
                xml += archiveTag.ToXml("ArchiveTag");
            }

            // A value equal to DateTime.MinValue counts as unset. Any later value is converted to
            // UTC and written with millisecond precision and a Z suffix, using the invariant
            // culture so that the format does not follow the machine's locale.
            if(retentionDate.CompareTo(System.DateTime.MinValue) > 0)
            {
                xml += "<t:RetentionDate>" + retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture) + "</t:RetentionDate>";
            }

            // Members come after every item element. Null members are skipped; if every member is
            // null an empty Members element is still written.
            if(members != null && members.Count > 0)
            {
                xml += "<t:Members>";

                for(int i = 0; i < members.Count; i++)
                {
                    if (members[i] != null)
                    {
                        xml += members[i].ToXml();
                    }
                }

                xml += "</t:Members>";
            }

            xml += "</t:DistributionList>";

            return xml;
        }

        /// <summary>
        /// A non-null subject is returned even when it is empty; only a null subject falls back to
        /// the base text.
        /// </summary>
        public override string ToString()
        {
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
        /// Null unless Parse met a FileAs element.
        /// </summary>
        public string FileAs
        {
            get
            {
                return fileAs;
            }
        }

        /// <summary>
        /// None unless a non-empty ContactSource element was parsed.
        /// </summary>
        public ContactSource ContactSource
        {
            get
            {
                return contactSource;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so members added or removed through it are
        /// what ToCreateXml writes.
        /// </summary>
        public System.Collections.Generic.IList<DistributionListMember> Members
        {
            get
            {
                return members;
            }
        }
    }
}
