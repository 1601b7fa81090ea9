/*
 * Fills a MeetingResponse from an XML stream. The internal constructor passes its XmlTextReader to
 * Parse, which moves forward node by node. Parse matches start elements in the Namespace.Types
 * namespace by local name and stores each value in the matching inherited field. Plain values are
 * read as text and converted with bool.Parse, int.Parse, Util.ParseDateTime or the EnumUtil
 * helpers. Complex values go to their own type's constructor together with the same reader, and
 * list containers run a nested loop until their closing tag. Every ExtendedProperty is kept in a
 * list, and some are also copied into named fields; parsing ends at the MeetingResponse end tag,
 * or at once if that element is empty.
 */
using System.Xml;

namespace Independentsoft.Exchange
{ 
    /// <summary>
    /// Adds no fields of its own: every value Parse assigns lands in fields inherited through
    /// MeetingMessage, so the parsed state is shared with the base types' members.
    /// </summary>
    public class MeetingResponse : MeetingMessage
    {
        #region Constructors

        /// <summary>
        /// Private, so outside code cannot create an empty instance; the only way in is the
        /// reader-based constructor below.
        /// </summary>
        private MeetingResponse()
        {
        }

        /// <summary>
        /// Expects the reader to be on or just before the MeetingResponse element. On return the
        /// reader sits on that element's end tag, or on the element itself if it was empty, so the
        /// caller carries on reading from there.
        /// </summary>
        internal MeetingResponse( XmlTextReader reader)
        {
            // All fields are filled here; nothing else runs after parsing, so a field missing from
            // the XML keeps the value it had when the base types were constructed.
            Parse(reader);
        }

        #endregion

        #region Methods

        /// <summary>
        /// One pass over the element's descendants. Each iteration handles at most one recognised
        /// start element, then checks for the end of MeetingResponse, then advances one node. A
        /// field that appears twice keeps the last value seen, while list fields get each
        /// occurrence appended.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            // Ends only through the MeetingResponse checks at the bottom; a stream that closes
            // before that tag makes reader.Read return false without leaving the loop.
            while (true)
            {
                // IsStartElement also skips whitespace and comments to reach content, so the
                // reader can be on text or an end tag here. Both the local name and the namespace
                // must match, so an element of the same name in another namespace falls through
                // and is skipped by the Read at the bottom.
                if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == Namespace.Types)
                {
                    // The element name is passed in so ItemId can tell which closing tag ends its
                    // own parsing; the same type is reused below for AssociatedCalendarItemId and
                    // ConversationId.
                    itemId = new ItemId(reader, "ItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == Namespace.Types)
                {
                    // Stored as parentId, a name that differs from the element's; search for the
                    // element name rather than the field when tracing this value.
                    parentId = new FolderId(reader, "ParentFolderId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == Namespace.Types)
                {
                    // ReadString returns the element's text and leaves the reader at its end tag.
                    // An empty element gives an empty string, so itemClass can become "" rather
                    // than null.
                    itemClass = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == Namespace.Types)
                {
                    subject = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == Namespace.Types)
                {
                    // The sub-parser gets the reader at the MimeContent start tag and takes over
                    // the position from there.
                    mimeContent = new MimeContent(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == Namespace.Types)
                {
                    // Enum and number fields read into a local first so that empty text can be
                    // ignored before conversion.
                    string value = reader.ReadString();

                    // The guard leaves sensitivity untouched for <Sensitivity/> or an element with
                    // no text, since an empty string cannot be mapped to a value.
                    if (value != null && value.Length > 0)
                    {
                        // Conversion from the text to a value is done entirely by EnumUtil; this
                        // branch only supplies non-empty input.
                        sensitivity = EnumUtil.ParseSensitivity(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == Namespace.Types)
                {
                    // Uses the one-argument Body constructor, unlike UniqueBody and TextBody
                    // further down, which pass their element names explicitly.
                    body = new Body(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == Namespace.Types)
                {
                    // Nested loop over the container's children. It starts on the Attachments
                    // start tag, picks up each attachment element, and stops at </Attachments>, or
                    // at once if the container is written as <Attachments/>.
                    while (true)
                    {
                        // Only the two attachment kinds below are recognised; any other child
                        // element is stepped over by the Read at the end of this loop.
                        if (reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == Namespace.Types)
                        {
                            FileAttachmentInfo attachment = new FileAttachmentInfo(reader);
                            attachments.Add(attachment);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == Namespace.Types)
                        {
                            ItemAttachmentInfo attachment = new ItemAttachmentInfo(reader);
                            attachments.Add(attachment);
                        }

                        // Tested after any item was parsed, on whatever node the sub-parser left
                        // the reader on. The IsEmptyElement case ends an empty container on its
                        // start tag, where no end tag will follow.
                        if (reader.LocalName == "Attachments" && reader.NamespaceURI == Namespace.Types && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        // Moves one node forward; text, whitespace and unrecognised children are
                        // skipped this way one node at a time.
                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == Namespace.Types)
                {
                    // Same read-then-guard shape as Sensitivity, so an empty Size element leaves
                    // size unchanged.
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // int.Parse throws on text that is not a whole number or that overflows
                        // Int32, which ends parsing of the whole response.
                        size = int.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == Namespace.Types)
                {
                    // Collects category strings. For example,
                    // <Categories><String>A</String><String>B</String></Categories> reads "A",
                    // steps on to the second String and reads "B", then reaches </Categories> and
                    // breaks, leaving two entries appended.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == Namespace.Types)
                        {
                            string category = reader.ReadString();
                            categories.Add(category);
                        }

                        // After each ReadString the reader is on </String>, not the container end,
                        // so this test fails until the Read below reaches </Categories>.
                        if (reader.LocalName == "Categories" && reader.NamespaceURI == Namespace.Types && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Importance" && reader.NamespaceURI == Namespace.Types)
                {
                    // Same guarded enum pattern as Sensitivity, converted through
                    // EnumUtil.ParseImportance.
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        importance = EnumUtil.ParseImportance(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == Namespace.Types)
                {
                    // Date fields have no empty-text guard: the text goes to Util.ParseDateTime
                    // whatever its length, so an empty element's handling depends on that helper.
                    string dateTime = reader.ReadString();
                    createdTime = Util.ParseDateTime(dateTime);
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == Namespace.Types)
                {
                    // bool.Parse accepts only "true" or "false" in any letter case, with
                    // surrounding whitespace allowed; other text such as "1" throws
                    // FormatException. Every boolean branch in this method works the same way.
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        hasAttachments = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == Namespace.Types)
                {
                    culture = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == Namespace.Types)
                {
                    // Same unguarded date conversion as DateTimeCreated.
                    string dateTime = reader.ReadString();
                    reminderDueBy = Util.ParseDateTime(dateTime);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        reminderIsSet = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == Namespace.Types)
                {
                    // Minutes are parsed with int.Parse after the same empty check, so the rules
                    // for bad or overflowing text match those for Size.
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        reminderMinutesBeforeStart = int.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeReceived" && reader.NamespaceURI == Namespace.Types)
                {
                    // Same unguarded date conversion as DateTimeCreated, stored as receivedTime.
                    string value = reader.ReadString();
                    receivedTime = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InReplyTo" && reader.NamespaceURI == Namespace.Types)
                {
                    inReplyTo = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsSubmitted" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isSubmitted = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDraft" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isDraft = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsFromMe" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isFromMe = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsResend" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isResend = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsUnmodified" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isUnmodified = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == Namespace.Types)
                {
                    // Header container loop, built like the Attachments loop, with one header
                    // object per InternetMessageHeader element.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeader" && reader.NamespaceURI == Namespace.Types)
                        {
                            InternetMessageHeader header = new InternetMessageHeader();
                            // The attribute is read first because ReadString moves the reader past
                            // the start tag, where attributes are no longer reachable. A missing
                            // HeaderName attribute gives a null Name.
                            header.Name = reader.GetAttribute("HeaderName");
                            // The header's text content becomes its value; an empty element gives
                            // an empty string.
                            header.Value = reader.ReadString();

                            // Headers are appended in document order, and duplicate header names
                            // are all kept.
                            internetMessageHeaders.Add(header);
                        }

                        // Breaks on </InternetMessageHeaders> or on an empty
                        // <InternetMessageHeaders/>, the same way as the other container loops.
                        if (reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == Namespace.Types && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeSent" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();
                    sentTime = Util.ParseDateTime(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseObjects" && reader.NamespaceURI == Namespace.Types)
                {
                    // Collects the response actions offered for this item into responseItems, one
                    // object per recognised child, in document order.
                    while (true)
                    {
                        // Each recognised child type gets its own class, built from the reader at
                        // that child's start tag. Children not listed in this chain are skipped.
                        if (reader.IsStartElement() && reader.LocalName == "AcceptItem" && reader.NamespaceURI == Namespace.Types)
                        {
                            AcceptItem acceptItem = new AcceptItem(reader);
                            responseItems.Add(acceptItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "TentativelyAcceptItem" && reader.NamespaceURI == Namespace.Types)
                        {
                            TentativelyAcceptItem tentativeItem = new TentativelyAcceptItem(reader);
                            responseItems.Add(tentativeItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "DeclineItem" && reader.NamespaceURI == Namespace.Types)
                        {
                            DeclineItem declineItem = new DeclineItem(reader);
                            responseItems.Add(declineItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ReplyToItem" && reader.NamespaceURI == Namespace.Types)
                        {
                            // The element name and the class name differ here (ReplyToItem becomes
                            // ReplyItem), as they do for ReplyAllToItem and CancelCalendarItem
                            // below.
                            ReplyItem replyItem = new ReplyItem(reader);
                            responseItems.Add(replyItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ForwardItem" && reader.NamespaceURI == Namespace.Types)
                        {
                            ForwardItem forwardItem = new ForwardItem(reader);
                            responseItems.Add(forwardItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ReplyAllToItem" && reader.NamespaceURI == Namespace.Types)
                        {
                            ReplyAllItem replyAllItem = new ReplyAllItem(reader);
                            responseItems.Add(replyAllItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "CancelCalendarItem" && reader.NamespaceURI == Namespace.Types)
                        {
                            // CancelCalendarItem maps to CancelItem.
                            CancelItem cancelItem = new CancelItem(reader);
                            responseItems.Add(cancelItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "RemoveItem" && reader.NamespaceURI == Namespace.Types)
                        {
                            RemoveItem removeItem = new RemoveItem(reader);
                            responseItems.Add(removeItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "SuppressReadReceipt" && reader.NamespaceURI == Namespace.Types)
                        {
                            SuppressReadReceipt suppressReadReceipt = new SuppressReadReceipt(reader);
                            responseItems.Add(suppressReadReceipt);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "PostReplyItem" && reader.NamespaceURI == Namespace.Types)
                        {
                            PostReplyItem postReplyItem = new PostReplyItem(reader);
                            responseItems.Add(postReplyItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "AcceptSharingInvitation" && reader.NamespaceURI == Namespace.Types)
                        {
                            AcceptSharingInvitation acceptSharinginvitation = new AcceptSharingInvitation(reader);
                            responseItems.Add(acceptSharinginvitation);
                        }

                        // Same container-end test as the other nested loops, keyed to
                        // ResponseObjects.
                        if (reader.LocalName == "ResponseObjects" && reader.NamespaceURI == Namespace.Types && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayCc" && reader.NamespaceURI == Namespace.Types)
                {
                    displayCc = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayTo" && reader.NamespaceURI == Namespace.Types)
                {
                    displayTo = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sender" && reader.NamespaceURI == Namespace.Types)
                {
                    // A single mailbox is parsed straight from the Sender element, while recipient
                    // lists below wrap each address in its own Mailbox child.
                    sender = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ToRecipients" && reader.NamespaceURI == Namespace.Types)
                {
                    // Recipient loop: each Mailbox child is parsed and appended to toRecipients
                    // until </ToRecipients> or an empty container.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Namespace.Types)
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            toRecipients.Add(mailbox);
                        }

                        // The reader may stay on the last Mailbox's closing position, so the loop
                        // keeps reading until it actually reaches the container's end tag.
                        if (reader.LocalName == "ToRecipients" && reader.NamespaceURI == Namespace.Types && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "CcRecipients" && reader.NamespaceURI == Namespace.Types)
                {
                    // Same recipient loop as ToRecipients, appending to ccRecipients.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Namespace.Types)
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            ccRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "CcRecipients" && reader.NamespaceURI == Namespace.Types && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BccRecipients" && reader.NamespaceURI == Namespace.Types)
                {
                    // Same recipient loop again, appending to bccRecipients.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Namespace.Types)
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            bccRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "BccRecipients" && reader.NamespaceURI == Namespace.Types && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsReadReceiptRequested" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isReadReceiptRequested = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDeliveryReceiptRequested" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isDeliveryReceiptRequested = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationIndex" && reader.NamespaceURI == Namespace.Types)
                {
                    conversationIndex = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationTopic" && reader.NamespaceURI == Namespace.Types)
                {
                    conversationTopic = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "From" && reader.NamespaceURI == Namespace.Types)
                {
                    // From is a single mailbox, parsed like Sender.
                    from = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InternetMessageId" && reader.NamespaceURI == Namespace.Types)
                {
                    internetMessageId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsRead" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isRead = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsResponseRequested" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isResponseRequested = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "References" && reader.NamespaceURI == Namespace.Types)
                {
                    references = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReplyTo" && reader.NamespaceURI == Namespace.Types)
                {
                    // ReplyTo is a list, unlike From and Sender, and uses the same
                    // Mailbox-per-child loop as the recipient lists.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Namespace.Types)
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            replyTo.Add(mailbox);
                        }

                        if (reader.LocalName == "ReplyTo" && reader.NamespaceURI == Namespace.Types && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedBy" && reader.NamespaceURI == Namespace.Types)
                {
                    // ReceivedBy and ReceivedRepresenting are single mailboxes, each replaced if
                    // its element appears again.
                    receivedBy = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedRepresenting" && reader.NamespaceURI == Namespace.Types)
                {
                    receivedRepresenting = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "AssociatedCalendarItemId" && reader.NamespaceURI == Namespace.Types)
                {
                    // Stored as appointmentId; ItemId receives the element name so that it stops
                    // at the correct closing tag.
                    appointmentId = new ItemId(reader, "AssociatedCalendarItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDelegated" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isDelegated = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsOutOfDate" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isOutOfDate = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBeenProcessed" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        hasBeenProcessed = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseType" && reader.NamespaceURI == Namespace.Types)
                {
                    // Guarded enum conversion for the attendee's response kind, through
                    // EnumUtil.ParseResponseType.
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        responseType = EnumUtil.ParseResponseType(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isAssociated = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "WebClientEditFormQueryString" && reader.NamespaceURI == Namespace.Types)
                {
                    webClientEditFormQueryString = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "WebClientReadFormQueryString" && reader.NamespaceURI == Namespace.Types)
                {
                    webClientReadFormQueryString = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationId" && reader.NamespaceURI == Namespace.Types)
                {
                    // A conversation identifier is parsed with the ItemId type, keyed to the
                    // ConversationId tag.
                    conversationId = new ItemId(reader, "ConversationId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == Namespace.Types)
                {
                    storeEntryId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == Namespace.Types)
                {
                    // Passes the element name, like TextBody below, so the shared Body parser ends
                    // at the matching closing tag.
                    uniqueBody = new Body(reader, "UniqueBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == Namespace.Types)
                {
                    effectiveRights = new EffectiveRights(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedName" && reader.NamespaceURI == Namespace.Types)
                {
                    // The element is LastModifiedName but the field is lastModifierName.
                    lastModifierName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == Namespace.Types)
                {
                    string dateTime = reader.ReadString();
                    lastModifiedTime = Util.ParseDateTime(dateTime);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Flag" && reader.NamespaceURI == Namespace.Types)
                {
                    flag = new Flag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InstanceKey" && reader.NamespaceURI == Namespace.Types)
                {
                    instanceKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == Namespace.Types)
                {
                    // PolicyTag and ArchiveTag share the RetentionTag parser; PolicyTag is stored
                    // as retentionTag.
                    retentionTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == Namespace.Types)
                {
                    // Same parser as PolicyTag, stored separately as archiveTag.
                    archiveTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == Namespace.Types)
                {
                    string dateTime = reader.ReadString();
                    retentionDate = Util.ParseDateTime(dateTime);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == Namespace.Types)
                {
                    preview = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == Namespace.Types)
                {
                    // NextPredictedAction and GroupingAction are both converted by
                    // EnumUtil.ParsePredictedMessageAction into separate fields.
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        nextPredictedAction = EnumUtil.ParsePredictedMessageAction(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == Namespace.Types)
                {
                    // Shares the converter with NextPredictedAction; only the target field
                    // differs.
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        groupingAction = EnumUtil.ParsePredictedMessageAction(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        blockStatus = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        hasBlockedImages = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == Namespace.Types)
                {
                    // Third Body-typed field, keyed by the TextBody tag.
                    textBody = new Body(reader, "TextBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == Namespace.Types)
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        iconIndex = EnumUtil.ParseIconIndex(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == Namespace.Types)
                {
                    // The property is fully parsed first, then its PropertyPath decides whether a
                    // named field is also set. That path is either a PropertyTag (matched by tag
                    // and type) or a PropertyId (matched by numeric id, property set and type).
                    ExtendedProperty extendedProperty = new ExtendedProperty(reader);

                    // Any other path type skips both matching chains; the property is still added
                    // to the list below.
                    if (extendedProperty.PropertyPath is PropertyTag)
                    {
                        PropertyTag tag = (PropertyTag)extendedProperty.PropertyPath;

                        // Tag and Type must both equal the known constant's values. A property
                        // with a matching tag but another type matches none of these branches and
                        // is only stored in the list.
                        if (tag.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag && tag.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type)
                        {
                            displayName = extendedProperty.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_ENTRYID.Tag && tag.Type == MapiPropertyTag.PR_ENTRYID.Type)
                        {
                            entryId = extendedProperty.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && tag.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
                        {
                            searchKey = extendedProperty.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_BODY.Tag && tag.Type == MapiPropertyTag.PR_BODY.Type)
                        {
                            bodyPlainText = extendedProperty.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_COMMENT.Tag && tag.Type == MapiPropertyTag.PR_COMMENT.Type)
                        {
                            comment = extendedProperty.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_HTML.Tag && tag.Type == MapiPropertyTag.PR_HTML.Type)
                        {
                            // HTML text depends on element order. If a Body element of HTML type
                            // was parsed before this property, its text is used and this
                            // property's value is ignored. Otherwise the property's own value is
                            // decoded, so the same data in a different order can give a different
                            // bodyHtmlText.
                            if (body != null && body.Type == BodyType.HTML)
                            {
                                bodyHtmlText = body.Text;
                            }
                            else
                            {
                                // The value is expected as Base64 text; empty or missing text
                                // leaves bodyHtmlText unchanged.
                                string value = extendedProperty.Value;

                                if (value != null && value.Length > 0)
                                {
                                    // Convert.FromBase64String throws FormatException on text that
                                    // is not valid Base64, which ends the parse.
                                    byte[] bytes = System.Convert.FromBase64String(value);
                                    // ASCIIEncoding.UTF8 is the static Encoding.UTF8 reached
                                    // through a derived class, so the bytes are decoded as UTF-8,
                                    // not ASCII.
                                    bodyHtmlText = System.Text.ASCIIEncoding.UTF8.GetString(bytes, 0, bytes.Length);
                                }
                            }
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_LAST_VERB_EXECUTED.Tag && tag.Type == MapiPropertyTag.PR_LAST_VERB_EXECUTED.Type)
                        {
                            string value = extendedProperty.Value;

                            if (value != null && value.Length > 0)
                            {
                                lastVerbExecuted = EnumUtil.ParseLastVerbExecuted(value);
                            }
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_MESSAGE_FLAGS.Tag && tag.Type == MapiPropertyTag.PR_MESSAGE_FLAGS.Type)
                        {
                            // The flags property arrives as decimal text and is parsed as an
                            // unsigned 32-bit number before being mapped to flag values.
                            string value = extendedProperty.Value;

                            if (value != null && value.Length > 0)
                            {
                                // uint.Parse throws on a leading minus sign, on non-digits, or on
                                // values above 4294967295.
                                uint flags = uint.Parse(value);
                                messageFlags = EnumUtil.ParseMessageFlag(flags);
                            }
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_IN_REPLY_TO_ID.Tag && tag.Type == MapiPropertyTag.PR_IN_REPLY_TO_ID.Type)
                        {
                            inReplyToId = extendedProperty.Value;
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_FLAG_STATUS.Tag && tag.Type == MapiPropertyTag.PR_FLAG_STATUS.Type)
                        {
                            string value = extendedProperty.Value;

                            if (value != null && value.Length > 0)
                            {
                                flagStatus = EnumUtil.ParseFlagStatus(value);
                            }
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_FLAG_ICON.Tag && tag.Type == MapiPropertyTag.PR_FLAG_ICON.Type)
                        {
                            string value = extendedProperty.Value;

                            if (value != null && value.Length > 0)
                            {
                                flagIcon = EnumUtil.ParseFlagIcon(value);
                            }
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_FLAG_COMPLETE.Tag && tag.Type == MapiPropertyTag.PR_FLAG_COMPLETE.Type)
                        {
                            // The three time-valued tags pass their text to Util.ParseDateTime
                            // with no empty check, like the date elements above.
                            flagCompleteTime = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME.Tag && tag.Type == MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME.Type)
                        {
                            deferredDeliveryTime = Util.ParseDateTime(extendedProperty.Value);
                        }
                        else if (tag.Tag == MapiPropertyTag.PR_DEFERRED_SEND_TIME.Tag && tag.Type == MapiPropertyTag.PR_DEFERRED_SEND_TIME.Type)
                        {
                            deferredSendTime = Util.ParseDateTime(extendedProperty.Value);
                        }
                    }
                    else if (extendedProperty.PropertyPath is PropertyId)
                    {
                        // Named properties are matched by numeric id, property set and type all
                        // together; only the two combinations below set fields.
                        PropertyId id = (PropertyId)extendedProperty.PropertyPath;

                        // flagRequest is set only when the id, the Common set and the String type
                        // all match; the same id with another set or type is kept only in the
                        // list.
                        if (id.Id == 34096 && id.Set == StandardPropertySet.Common && id.Type == MapiPropertyType.String)
                        {
                            flagRequest = extendedProperty.Value;
                        }
                        else if (id.Id == 34068 && id.Set == StandardPropertySet.Common && id.Type == MapiPropertyType.Boolean)
                        {
                            // Boolean named property with the same guard and bool.Parse rules as
                            // the boolean elements.
                            string value = extendedProperty.Value;

                            if (value != null && value.Length > 0)
                            {
                                hideAttachments = bool.Parse(value);
                            }
                        }
                    }

                    // Every ExtendedProperty is appended whether or not it set a named field, so
                    // extendedProperties holds all of them in document order.
                    extendedProperties.Add(extendedProperty);
                }

                // Checked on every pass, after whatever branch ran, because the sub-parsers and
                // ReadString can leave the reader on the MeetingResponse end tag itself.
                if (reader.LocalName == "MeetingResponse" && reader.NamespaceURI == Namespace.Types)
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // Normal end: the reader stays on </MeetingResponse> for the caller.
                        break;
                    }

                    // Reached when the reader is still on a start tag <MeetingResponse/> with no
                    // content; returning avoids reading past an element that has no end tag.
                    if (reader.IsEmptyElement)
                    {
                        // Leaves the reader on the empty start tag; no fields are changed in this
                        // case.
                        return;
                    }
                }

                // Steps past the node just handled, or past an unrecognised node; unknown elements
                // are passed over one node at a time until a known name or the end tag appears.
                reader.Read();
            }
        }

        #endregion
    }
}
