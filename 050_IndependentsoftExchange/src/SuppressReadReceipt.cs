/*
 * Represents an item that suppresses the read receipt for the message it references. It can be
 * created empty, created with the identifier of the target message, or filled from XML. Parse
 * walks the children of a SuppressReadReceipt element and fills the item fields of the
 * ResponseItem base class, including lists of attachments, categories and extended properties.
 * ToCreateXml writes a subset of those fields, in a fixed order, as the element sent when the item
 * is created. ToString shows the subject when there is one.
 */
using System;
using System.Xml;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a request to suppress sending a read receipt to the sender of a message.
    /// </summary>
    public class SuppressReadReceipt : ResponseItem
    {
        /// <summary>
        /// Initializes a new instance of the Independentsoft.Exchange.SuppressReadReceipt.
        /// </summary>
        public SuppressReadReceipt()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Independentsoft.Exchange.SuppressReadReceipt.
        /// </summary>
        /// <param name="referenceItemId">The identifier for the message to which the response should be submitted.</param>
        public SuppressReadReceipt(ItemId referenceItemId)
        {                      
            // ToCreateXml writes this identifier last, as ReferenceItemId. Without it, the created
            // element names no target message.
            this.referenceItemId = referenceItemId;
        }

        /// <summary>
        /// Expects the reader on the SuppressReadReceipt start tag. Parsing consumes nodes up to
        /// its end tag.
        /// </summary>
        internal SuppressReadReceipt(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            // Each pass compares the current node with the known child elements in the types
            // namespace. Nodes that match no branch are stepped over by the Read at the bottom of
            // the loop.
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The ItemId type also parses ReferenceItemId and ConversationId below; the
                    // element name is passed along with the reader.
                    itemId = new ItemId(reader, "ItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    parentId = new FolderId(reader, "ParentFolderId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ReadString leaves the reader on the element's end tag. The final Read then
                    // moves past it.
                    itemClass = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    subject = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The element text is handed to MimeContent as read, with no decoding here.
                    mimeContent = new MimeContent(reader.ReadString());
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // A self-closing or empty element yields an empty string, which is skipped. In
                    // that case sensitivity keeps its earlier value.
                    string sensitivityString = reader.ReadString();

                    if (sensitivityString != null && sensitivityString.Length > 0)
                    {
                        sensitivity = EnumUtil.ParseSensitivity(sensitivityString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Must be parsed before any PR_HTML extended property. The HTML branch further
                    // down checks this body to choose where the HTML text comes from.
                    body = new Body(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Both attachment kinds go into the one attachments list, in document order.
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

                        // Stops at the Attachments end tag. A self-closing Attachments element
                        // stops at once and adds nothing.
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
                        // int.Parse uses the current culture. Non-numeric text throws
                        // FormatException, and a value beyond the int range throws
                        // OverflowException.
                        size = int.Parse(sizeString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        // Each String child is appended in order, so duplicates are kept. An empty
                        // String element adds an empty category.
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
                    string importanceString = reader.ReadString();

                    if (importanceString != null && importanceString.Length > 0)
                    {
                        importance = EnumUtil.ParseImportance(importanceString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string createdTimeString = reader.ReadString();
                    // The text goes straight to Util.ParseDateTime with no empty check, unlike the
                    // numeric and boolean fields.
                    createdTime = Util.ParseDateTime(createdTimeString);
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string hasAttachmentsString = reader.ReadString();

                    if (hasAttachmentsString != null && hasAttachmentsString.Length > 0)
                    {
                        // bool.Parse accepts "true" or "false" in any letter case, with
                        // surrounding whitespace. A value such as "1" throws FormatException.
                        hasAttachments = bool.Parse(hasAttachmentsString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    culture = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string reminderDueByString = reader.ReadString();
                    reminderDueBy = Util.ParseDateTime(reminderDueByString);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string reminderIsSetString = reader.ReadString();

                    if (reminderIsSetString != null && reminderIsSetString.Length > 0)
                    {
                        reminderIsSet = bool.Parse(reminderIsSetString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string reminderMinutesBeforeStartString = reader.ReadString();

                    if (reminderMinutesBeforeStartString != null && reminderMinutesBeforeStartString.Length > 0)
                    {
                        reminderMinutesBeforeStart = int.Parse(reminderMinutesBeforeStartString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReferenceItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Fills the same field the constructor sets, so a parsed item writes its
                    // reference back out in ToCreateXml.
                    referenceItemId = new ItemId(reader, "ReferenceItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string isAssociatedString = reader.ReadString();

                    if (isAssociatedString != null && isAssociatedString.Length > 0)
                    {
                        isAssociated = bool.Parse(isAssociatedString);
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
                    // A conversation identifier is parsed with the same ItemId type as item
                    // identifiers.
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
                    // The LastModifiedName element is stored in lastModifierName.
                    lastModifierName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string lastModifiedTimeString = reader.ReadString();
                    lastModifiedTime = Util.ParseDateTime(lastModifiedTimeString);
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
                    // PolicyTag is stored as retentionTag. ToCreateXml writes it back under the
                    // PolicyTag name.
                    retentionTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    archiveTag = new RetentionTag(reader);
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
                    string predictedMessageActionString = reader.ReadString();

                    if (predictedMessageActionString != null && predictedMessageActionString.Length > 0)
                    {
                        nextPredictedAction = EnumUtil.ParsePredictedMessageAction(predictedMessageActionString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Uses the same enum parser as NextPredictedAction, but stores the result
                    // separately.
                    string predictedMessageActionString = reader.ReadString();

                    if (predictedMessageActionString != null && predictedMessageActionString.Length > 0)
                    {
                        groupingAction = EnumUtil.ParsePredictedMessageAction(predictedMessageActionString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string blockStatusString = reader.ReadString();

                    if (blockStatusString != null && blockStatusString.Length > 0)
                    {
                        blockStatus = bool.Parse(blockStatusString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string hasBlockedImagesString = reader.ReadString();

                    if (hasBlockedImagesString != null && hasBlockedImagesString.Length > 0)
                    {
                        hasBlockedImages = bool.Parse(hasBlockedImagesString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    textBody = new Body(reader, "TextBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string iconIndexString = reader.ReadString();

                    if (iconIndexString != null && iconIndexString.Length > 0)
                    {
                        iconIndex = EnumUtil.ParseIconIndex(iconIndexString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Every extended property is parsed. Those whose path is a known MAPI tag are
                    // also copied into a matching field, and all of them are then added to
                    // extendedProperties.
                    ExtendedProperty extendedProperty = new ExtendedProperty(reader);
                    
                    if (extendedProperty.PropertyPath is PropertyTag)
                    {
                        PropertyTag pt = ((PropertyTag)extendedProperty.PropertyPath);
                        // A match needs both the tag and the type to equal the constant.
                        if (pt.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag && pt.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type)
                        {
                            displayName = extendedProperty.Value;
                        }
                        else if (pt.Tag == MapiPropertyTag.PR_ENTRYID.Tag && pt.Type == MapiPropertyTag.PR_ENTRYID.Type)
                        {
                            entryId = extendedProperty.Value;
                        }
                        else if (pt.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && pt.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
                        {
                            searchKey = extendedProperty.Value;
                        }
                        else if (pt.Tag == MapiPropertyTag.PR_HTML.Tag && pt.Type == MapiPropertyTag.PR_HTML.Type)
                        {
                            // If an HTML body was already parsed, its text is used and the
                            // property value is ignored. Otherwise the value is decoded from
                            // base64 as UTF-8: "PGI+" gives the bytes of "<b>".
                            if (body != null && body.Type == BodyType.HTML)
                            {
                                bodyHtmlText = body.Text;
                            }
                            else
                            {
                                string value = extendedProperty.Value;
                                
                                if (value != null && value.Length > 0)
                                {
                                    // Convert.FromBase64String throws FormatException when the
                                    // value is not valid base64.
                                    byte[] content = Convert.FromBase64String(value);
                                    bodyHtmlText = Encoding.UTF8.GetString(content, 0, content.Length);
                                }
                            }                            
                        }
                        else if (pt.Tag == MapiPropertyTag.PR_BODY.Tag && pt.Type == MapiPropertyTag.PR_BODY.Type)
                        {                            
                            bodyPlainText = extendedProperty.Value;                            
                        }
                        else if (pt.Tag == MapiPropertyTag.PR_COMMENT.Tag && pt.Type == MapiPropertyTag.PR_COMMENT.Type)
                        {
                            comment = extendedProperty.Value;
                        }
                    }
                    
                    // Added whether or not it matched a known tag.
                    extendedProperties.Add(extendedProperty);
                }

                // This check runs after every branch, so the loop ends whenever the reader reaches
                // this element's end tag.
                if (reader.LocalName == "SuppressReadReceipt" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        // A self-closing element has no children, so parsing returns without
                        // reading further.
                        return;
                    }
                }
                 
                reader.Read();
            }
        }

        /// <summary>
        /// Builds the creation XML by string concatenation, writing only fields that are set. Text
        /// values are passed through Util.EncodeEscapeCharacters. Identifiers, attachments and the
        /// read-only fields parsed above are not written.
        /// </summary>
        internal override string ToCreateXml()
        {
            string xml = "<t:SuppressReadReceipt>";

            if (itemClass != null)
            {
                xml += "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
            }

            if (subject != null)
            {
                xml += "<t:Subject>" + Util.EncodeEscapeCharacters(subject) + "</t:Subject>";
            }

            // None counts as unset, so no Sensitivity element is written.
            if (sensitivity != Independentsoft.Exchange.Sensitivity.None)
            {
                xml += "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
            }

            if (body != null)
            {
                xml += body.ToXml();
            }

            // An empty list writes no Categories element. Null entries are skipped, so "a", null,
            // "b" writes two String children.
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

            // None counts as unset here too, so no Importance element is written.
            if (importance != Independentsoft.Exchange.Importance.None)
            {
                xml += "<t:Importance>" + EnumUtil.ParseImportance(importance) + "</t:Importance>";
            }

            if (displayName != null)
            {
                // The display name is sent as a PR_DISPLAY_NAME extended property, not as an
                // element of its own.
                ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_DISPLAY_NAME, displayName);
                xml += extendedProperty.ToString();
            }

            if (comment != null)
            {
                // The comment is sent as a PR_COMMENT extended property.
                ExtendedProperty extendedProperty = new ExtendedProperty(MapiPropertyTag.PR_COMMENT, comment);
                xml += extendedProperty.ToString();
            }

            // Every entry in extendedProperties follows, in list order, including any collected by
            // Parse.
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

            // The default DateTime.MinValue means unset. Later values are converted to UTC and
            // formatted with the invariant culture, so the separators never follow the current
            // culture.
            if (retentionDate.CompareTo(DateTime.MinValue) > 0)
            {                
                xml += "<t:RetentionDate>" + retentionDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture) + "</t:RetentionDate>";
            }

            // The reference item id comes after every item element.
            if (referenceItemId != null)
            {
                // The prefixed name is passed so the identifier is written as t:ReferenceItemId.
                xml += referenceItemId.ToXml("t:ReferenceItemId");
            }

            xml += "</t:SuppressReadReceipt>";

            return xml;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Any non-null subject is returned, even an empty one. Only a null subject falls back
            // to the base implementation.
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
