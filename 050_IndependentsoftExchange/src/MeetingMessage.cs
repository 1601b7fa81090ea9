/*
 * Builds a meeting message from an Exchange Web Services XML stream. It walks an XmlTextReader
 * forward through one MeetingMessage element and copies each recognized child into a field. The
 * internal reader constructor calls Parse, which loops node by node: each known element name in
 * the types namespace fills one field, and list-valued containers run their own inner loop until
 * their closing tag. ExtendedProperty entries are matched against MAPI tags and named property ids
 * to fill further typed fields, and every one is kept in a list. Fields not declared here are
 * inherited from Message; the ones declared here hold calendar-related data exposed through
 * read-only getters. Malformed numeric, boolean or Base64 text surfaces as an exception from the
 * .NET parser that is called for it.
 */
using System;
using System.Xml;
using System.Text;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Adds the calendar-related fields of the MeetingMessage element to Message. Both constructors
	/// are internal, so code outside the assembly cannot create an instance and sees this data only
	/// through the getters at the end.
	/// </summary>
	public class MeetingMessage : Message
    {
        /// <summary>
        /// Id of the linked calendar item, read from AssociatedCalendarItemId. It stays null when
        /// that element is absent.
        /// </summary>
        internal ItemId appointmentId = null;
        /// <summary>
        /// These three flags start false and are overwritten only when their element carries
        /// non-empty text, so an absent or empty element reads as false.
        /// </summary>
        internal bool isDelegated = false;
        internal bool isOutOfDate = false;
        internal bool hasBeenProcessed = false;
        /// <summary>
        /// Has no initializer, so when no ResponseType element with text appears it keeps the
        /// enum's zero value.
        /// </summary>
        internal ResponseType responseType;
        /// <summary>
        /// Parse never assigns uid, recurrenceId or dateTimeStamp, so after parsing they hold null
        /// and DateTime.MinValue unless other code in the assembly sets them.
        /// </summary>
        internal string uid = null;
        internal DateTime recurrenceId;
        internal DateTime dateTimeStamp;

        /// <summary>
        /// Reads no XML; every field keeps its initializer or type default.
        /// </summary>
        internal MeetingMessage()
        {

        }

        /// <summary>
        /// The reader should sit on or before the MeetingMessage start tag. On return it rests on
        /// that element's end tag, or on the start tag itself when the element is empty, and the
        /// caller continues reading from there.
        /// </summary>
        internal MeetingMessage(XmlTextReader reader)
        {
            // All population happens in this one call; no field is set before or after it in this
            // constructor.
            Parse(reader);
        }

        /// <summary>
        /// Makes a single forward pass. Each iteration tests the current node against the known
        /// names, lets the matching branch consume that element, checks whether MeetingMessage has
        /// ended, and then calls Read. Child order matters only for PR_HTML, which inspects a body
        /// parsed earlier. Every test also requires the types namespace, so same-named elements
        /// from another namespace are stepped over.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            // The loop has no exit other than the break and return at the bottom of its body. It
            // stops only on the MeetingMessage end tag or an empty MeetingMessage element.
            while (true)
            {
                // IsStartElement calls MoveToContent first, which skips whitespace, comments and
                // processing instructions and can move the reader on its own. Unrecognized
                // elements are not skipped as a whole: Read steps into them, so a nested element
                // whose name and namespace match a branch is still picked up.
                if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The same ItemId type is also read from AssociatedCalendarItemId and
                    // ConversationId; each call passes the name of the element being read.
                    itemId = new ItemId(reader, "ItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    parentId = new FolderId(reader, "ParentFolderId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ReadString returns the element's concatenated text and leaves the reader on
                    // its end tag. The check at the bottom of the loop then sees that end tag, and
                    // the following Read moves past it.
                    itemClass = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    subject = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The MimeContent object is built straight from the reader at this element,
                    // like the other complex children below.
                    mimeContent = new MimeContent(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The text is read first and checked before any parsing.
                    string val = reader.ReadString();
                        
                    // Empty text is skipped, so the field keeps its earlier value instead of being
                    // handed to the parser. The same guard precedes most boolean, integer and enum
                    // fields below.
                    if (val != null && val.Length > 0)
                    {
                        sensitivity = EnumUtil.ParseSensitivity(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The parsed body is consulted again by the PR_HTML extended property branch.
                    // That works only if this element comes before the ExtendedProperty.
                    body = new Body(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Inner loop for a container. It starts while the reader is still on the
                    // Attachments start tag, so an empty Attachments element breaks on the first
                    // pass because IsEmptyElement is true there. Otherwise it goes node by node,
                    // turning each file or item attachment into an info object, until the
                    // Attachments end tag appears.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            FileAttachmentInfo attachment = new FileAttachmentInfo(reader);
                            // Attachments keep document order, and file and item attachments share
                            // the one list.
                            attachments.Add(attachment);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ItemAttachmentInfo attachment = new ItemAttachmentInfo(reader);
                            attachments.Add(attachment);
                        }

                        // The end test names the container itself, so the end tag of an attachment
                        // child does not stop the loop early.
                        if (reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        // Called on every pass, so whitespace, text and the end tags of children
                        // are stepped over here.
                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        // For example, text 2048 sets size to 2048. Non-integer text throws
                        // FormatException, and a value above int.MaxValue throws
                        // OverflowException, which ends the parse.
                        size = int.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Example: for a Categories element holding String a and String b, the first
                    // pass sits on Categories and only calls Read. The next pass lands on the
                    // first String, and ReadString yields a and stops on its end tag. Later passes
                    // add b, and the Categories end tag breaks the loop with categories holding a
                    // then b.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "String" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string val = reader.ReadString();
                            // The string is added even when it is empty or repeats an earlier one.
                            categories.Add(val);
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
                    string val = reader.ReadString();
                        
                    if (val != null && val.Length > 0)
                    {
                        importance = EnumUtil.ParseImportance(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();
                    // Unlike the boolean and integer fields, the date text goes on without an
                    // emptiness check, so Util.ParseDateTime decides what an empty value yields.
                    // The other date elements below are handled the same way.
                    createdTime = Util.ParseDateTime(val);
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        // Boolean.Parse accepts true or false in any letter case, with surrounding
                        // whitespace. Any other text, including 1 or 0, throws FormatException.
                        hasAttachments = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    culture = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();
                    reminderDueBy = Util.ParseDateTime(val);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        reminderIsSet = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        reminderMinutesBeforeStart = int.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeReceived" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();
                    receivedTime = Util.ParseDateTime(val);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InReplyTo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // InReplyTo is kept as the raw text; the separate inReplyToId field is filled
                    // only from the extended property further down.
                    inReplyTo = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsSubmitted" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isSubmitted = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDraft" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isDraft = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsFromMe" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isFromMe = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsResend" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isResend = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsUnmodified" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isUnmodified = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Uses the same container pattern as Attachments. Each header becomes one
                    // entry holding the HeaderName attribute and the element's text, and repeated
                    // header names produce separate entries.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeader" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            InternetMessageHeader internetMessageHeader = new InternetMessageHeader();
                            // The attribute must be read before ReadString, because ReadString
                            // moves the reader to the end tag, where the start tag's attributes
                            // are no longer available.
                            internetMessageHeader.Name = reader.GetAttribute("HeaderName");
                            internetMessageHeader.Value = reader.ReadString();
                            // Headers keep document order in internetMessageHeaders.
                            internetMessageHeaders.Add(internetMessageHeader);
                        }

                        if (reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeSent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();
                    sentTime = Util.ParseDateTime(val);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseObjects" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Collects the response actions offered for the item. Each recognized child
                    // maps to its own response class, and unknown children are stepped over by the
                    // Read at the bottom.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "AcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            AcceptItem acceptItem = new AcceptItem(reader);
                            responseItems.Add(acceptItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "TentativelyAcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            TentativelyAcceptItem tentativelyAcceptItem = new TentativelyAcceptItem(reader);
                            responseItems.Add(tentativelyAcceptItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "DeclineItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            DeclineItem declineItem = new DeclineItem(reader);
                            responseItems.Add(declineItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ReplyToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // The element name and class name differ here: ReplyToItem is read as
                            // ReplyItem, and ReplyAllToItem below is read as ReplyAllItem.
                            ReplyItem replyItem = new ReplyItem(reader);
                            responseItems.Add(replyItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ForwardItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ForwardItem forwardItem = new ForwardItem(reader);
                            responseItems.Add(forwardItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ReplyAllToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ReplyAllItem replyAllItem = new ReplyAllItem(reader);
                            responseItems.Add(replyAllItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "CancelCalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // CancelCalendarItem is read as CancelItem.
                            CancelItem cancelItem = new CancelItem(reader);
                            responseItems.Add(cancelItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "RemoveItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            RemoveItem removeItem = new RemoveItem(reader);
                            responseItems.Add(removeItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "SuppressReadReceipt" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            SuppressReadReceipt suppressReadReceipt = new SuppressReadReceipt(reader);
                            responseItems.Add(suppressReadReceipt);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "PostReplyItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            PostReplyItem postReplyItem = new PostReplyItem(reader);
                            responseItems.Add(postReplyItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "AcceptSharingInvitation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            AcceptSharingInvitation acceptSharingInvitation = new AcceptSharingInvitation(reader);
                            responseItems.Add(acceptSharingInvitation);
                        }
                        
                        // The loop ends on the ResponseObjects end tag or an empty ResponseObjects
                        // element; the end tags of the response children do not stop it.
                        if (reader.LocalName == "ResponseObjects" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayCc" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    displayCc = reader.ReadString();

                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayTo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    displayTo = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sender" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Sender, From, ReceivedBy and ReceivedRepresenting each hold a single
                    // Mailbox, while the recipient containers collect lists.
                    sender = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ToRecipients, CcRecipients, BccRecipients and ReplyTo all use this loop.
                    // Only Mailbox children are added, and the end test names the container, so a
                    // Mailbox end tag does not stop it.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            toRecipients.Add(mailbox);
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
                            ccRecipients.Add(mailbox);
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
                            bccRecipients.Add(mailbox);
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
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isReadReceiptRequested = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDeliveryReceiptRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isDeliveryReceiptRequested = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ConversationIndex is kept as the element's text with no decoding.
                    conversationIndex = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationTopic" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    conversationTopic = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "From" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // A second From element would replace the first, because the field is simply
                    // reassigned.
                    from = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InternetMessageId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    internetMessageId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsRead" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isRead = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsResponseRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isResponseRequested = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "References" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    references = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReplyTo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ReplyTo is a list container like the recipient lists, unlike the
                    // single-mailbox From above.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            replyTo.Add(mailbox);
                        }

                        if (reader.LocalName == "ReplyTo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    receivedBy = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedRepresenting" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    receivedRepresenting = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "AssociatedCalendarItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // This is the only place appointmentId is assigned.
                    appointmentId = new ItemId(reader, "AssociatedCalendarItemId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDelegated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isDelegated = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsOutOfDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        isOutOfDate = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBeenProcessed" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        hasBeenProcessed = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        // The enum parse runs only for non-empty text, so a missing or empty
                        // element leaves responseType at its default.
                        responseType = EnumUtil.ParseResponseType(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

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
                    // ConversationId is stored as an ItemId built from the element named
                    // ConversationId.
                    conversationId = new ItemId(reader, "ConversationId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    storeEntryId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // UniqueBody and TextBody reuse Body with their own element name and fill
                    // fields separate from body.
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
                    string val = reader.ReadString();
                    lastModifiedTime = Util.ParseDateTime(val);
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
                    // PolicyTag and ArchiveTag both become RetentionTag objects but land in
                    // retentionTag and archiveTag respectively.
                    retentionTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    archiveTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();
                    retentionDate = Util.ParseDateTime(val);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    preview = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        nextPredictedAction = EnumUtil.ParsePredictedMessageAction(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        // GroupingAction goes through the same ParsePredictedMessageAction as
                        // NextPredictedAction.
                        groupingAction = EnumUtil.ParsePredictedMessageAction(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        blockStatus = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string val = reader.ReadString();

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
                    string val = reader.ReadString();

                    if (val != null && val.Length > 0)
                    {
                        iconIndex = EnumUtil.ParseIconIndex(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Each extended property is parsed first, and then its path decides which
                    // typed field, if any, also receives the value. Recognized or not, the
                    // property is appended to extendedProperties at the end of this branch.
                    ExtendedProperty extendedProperty = new ExtendedProperty(reader);

                    // Only PropertyTag and PropertyId paths are examined; a property with any
                    // other path fills no typed field but is still kept in the list.
                    if (extendedProperty.PropertyPath is PropertyTag)
                    {
                        PropertyTag propertyTag = (PropertyTag)extendedProperty.PropertyPath;

                        // A tag matches only when both Tag and Type equal the constant's, so the
                        // same tag with a different property type fills no typed field.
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
                            // This depends on element order. If a Body of type HTML was parsed
                            // before this property, its text is used and the property value is
                            // ignored for bodyHtmlText. If Body comes later, is missing or is not
                            // HTML, the value is decoded instead.
                            if (body != null && body.Type == BodyType.HTML)
                            {
                                bodyHtmlText = body.Text;
                            }
                            else
                            {
                                string val = extendedProperty.Value;

                                // An empty or null value leaves bodyHtmlText as it was.
                                if (val != null && val.Length > 0)
                                {
                                    // The value is treated as Base64 of UTF-8 bytes; for example,
                                    // the text PGI+ decodes to the three bytes of <b>. Invalid
                                    // Base64 throws FormatException.
                                    byte[] buffer = Convert.FromBase64String(val);
                                    bodyHtmlText = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
                                }
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_BODY.Tag && propertyTag.Type == MapiPropertyTag.PR_BODY.Type)
                        {
                            // Plain text and the comment are copied as given, with no emptiness
                            // check or decoding.
                            bodyPlainText = extendedProperty.Value;
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_COMMENT.Tag && propertyTag.Type == MapiPropertyTag.PR_COMMENT.Type)
                        {
                            comment = extendedProperty.Value;
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_LAST_VERB_EXECUTED.Tag && propertyTag.Type == MapiPropertyTag.PR_LAST_VERB_EXECUTED.Type)
                        {
                            string val = extendedProperty.Value;

                            if (val != null && val.Length > 0)
                            {
                                // The value is passed on as text, unlike PR_MESSAGE_FLAGS below,
                                // which is converted to a number first.
                                lastVerbExecuted = EnumUtil.ParseLastVerbExecuted(val);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_MESSAGE_FLAGS.Tag && propertyTag.Type == MapiPropertyTag.PR_MESSAGE_FLAGS.Type)
                        {
                            string val = extendedProperty.Value;

                            if (val != null && val.Length > 0)
                            {
                                // UInt32.Parse throws on non-numeric text, negative values and
                                // values above 4294967295. The resulting number, for example 1
                                // from text 1, goes to EnumUtil.ParseMessageFlag.
                                uint iVal = UInt32.Parse(val);
                                messageFlags = EnumUtil.ParseMessageFlag(iVal);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_IN_REPLY_TO_ID.Tag && propertyTag.Type == MapiPropertyTag.PR_IN_REPLY_TO_ID.Type)
                        {
                            inReplyToId = extendedProperty.Value;
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_FLAG_STATUS.Tag && propertyTag.Type == MapiPropertyTag.PR_FLAG_STATUS.Type)
                        {
                            string val = extendedProperty.Value;

                            if (val != null && val.Length > 0)
                            {
                                flagStatus = EnumUtil.ParseFlagStatus(val);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_FLAG_ICON.Tag && propertyTag.Type == MapiPropertyTag.PR_FLAG_ICON.Type)
                        {
                            string val = extendedProperty.Value;

                            if (val != null && val.Length > 0)
                            {
                                flagIcon = EnumUtil.ParseFlagIcon(val);
                            }
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_FLAG_COMPLETE.Tag && propertyTag.Type == MapiPropertyTag.PR_FLAG_COMPLETE.Type)
                        {
                            string val = extendedProperty.Value;
                            // Like the element-based dates, these three tags pass the value to
                            // Util.ParseDateTime without an emptiness check.
                            flagCompleteTime = Util.ParseDateTime(val);
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME.Tag && propertyTag.Type == MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME.Type)
                        {
                            string val = extendedProperty.Value;
                            deferredDeliveryTime = Util.ParseDateTime(val);
                        }
                        else if (propertyTag.Tag == MapiPropertyTag.PR_DEFERRED_SEND_TIME.Tag && propertyTag.Type == MapiPropertyTag.PR_DEFERRED_SEND_TIME.Type)
                        {
                            string val = extendedProperty.Value;
                            deferredSendTime = Util.ParseDateTime(val);
                        }
                    }
                    else if (extendedProperty.PropertyPath is PropertyId)
                    {
                        // A named property is identified by id, property set and type together,
                        // not by a single tag.
                        PropertyId propertyId = (PropertyId)extendedProperty.PropertyPath;

                        // Only these two ids in the Common set, each with the exact type shown,
                        // are mapped to fields.
                        if (propertyId.Id == 34096 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.String)
                        {
                            flagRequest = extendedProperty.Value;
                        }
                        else if (propertyId.Id == 34068 && propertyId.Set == StandardPropertySet.Common && propertyId.Type == MapiPropertyType.Boolean && extendedProperty.Value != null && extendedProperty.Value.Length > 0)
                        {
                            // The non-empty test sits in the condition, so an empty value falls
                            // through and hideAttachments keeps its earlier value.
                            hideAttachments = Boolean.Parse(extendedProperty.Value);
                        }
                    }

                    // Added after the mapping, so the raw property stays available even when it
                    // also filled a typed field.
                    extendedProperties.Add(extendedProperty);
                }

                // Runs on every pass, including the first, when the reader still sits on the
                // MeetingMessage start tag; there neither the end-tag test nor the empty test
                // holds unless the element is empty.
                if (reader.LocalName == "MeetingMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Breaking here leaves the reader on the MeetingMessage end tag for the
                    // caller.
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        // An empty MeetingMessage element has no children and no separate end tag,
                        // so the method returns with the reader on it.
                        return;
                    }
                }
                // Moves one node forward; after a ReadString branch this steps past the child's
                // end tag.
                reader.Read();
            }
        }

        /// <summary>
        /// Null unless the XML contained AssociatedCalendarItemId.
        /// </summary>
        public ItemId AppointmentId
        {
            get { return appointmentId; }
        }

        /// <summary>
        /// False unless the IsDelegated element was present with text that parses as true.
        /// </summary>
        public bool IsDelegated
        {
            get { return isDelegated; }
        }

        /// <summary>
        /// False unless the IsOutOfDate element was present with text that parses as true.
        /// </summary>
        public bool IsOutOfDate
        {
            get { return isOutOfDate; }
        }

        /// <summary>
        /// False unless the HasBeenProcessed element was present with text that parses as true.
        /// </summary>
        public bool HasBeenProcessed
        {
            get { return hasBeenProcessed; }
        }

        /// <summary>
        /// Returns the enum's zero value when no ResponseType element carried text.
        /// </summary>
        public ResponseType ResponseType
        {
            get { return responseType; }
        }

        /// <summary>
        /// Parse does not set uid, so for an instance built from XML this returns null unless other
        /// code in the assembly assigns it.
        /// </summary>
        public string Uid
        {
            get { return uid; }
        }

        /// <summary>
        /// Parse does not set recurrenceId, so this returns DateTime.MinValue, the DateTime
        /// default, unless other code assigns it.
        /// </summary>
        public DateTime RecurrenceId
        {
            get { return recurrenceId; }
        }

        /// <summary>
        /// Parse does not set dateTimeStamp, so this likewise returns DateTime.MinValue unless
        /// other code assigns it.
        /// </summary>
        public DateTime DateTimeStamp
        {
            get { return dateTimeStamp; }
        }

    }
}
