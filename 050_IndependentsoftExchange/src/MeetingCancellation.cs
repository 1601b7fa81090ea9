/*
 * Builds a meeting-cancellation object from an Exchange Web Services XML response by reading the
 * MeetingCancellation element with a forward-only XmlTextReader. Parse walks the element node by
 * node, matches each start element in the EWS types namespace by local name, and stores its text
 * or a sub-object in one of the object's fields. Container elements such as Attachments, recipient
 * lists and ResponseObjects get their own inner loops that fill lists until their end tag.
 * ExtendedProperty elements are parsed whole, copied into dedicated fields when their property
 * path matches a known tag or id, and always kept in a list. The outer loop stops only on the
 * MeetingCancellation end tag, or at once when that element is empty.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// For a better understanding of this class, see the EWS MeetingCancellationType schema reference in the Exchange Web Services Reference.
    /// See http://msdn.microsoft.com/en-us/library/exchange/aa565023(v=EXCHG.140).aspx for detailed information.
    /// </summary>
    public class MeetingCancellation : MeetingMessage
    {  
        /// <summary>
        /// Being private, this constructor can be called only from inside this class, so code
        /// elsewhere must build instances through the reader-based constructor.
        /// </summary>
        private MeetingCancellation()
        {
           
        }

        /// <summary>
        /// Internal, so only code in this assembly can create instances from a reader. The reader
        /// is expected at the MeetingCancellation start element. On return it rests on that
        /// element's end tag, or on the element itself when it is written as an empty tag, and the
        /// caller continues from there.
        /// </summary>
        internal MeetingCancellation(XmlTextReader reader)
        {
            // All parsing happens here, so a constructed object holds whatever the XML supplied.
            // Any field whose element is absent keeps its default value.
            Parse(reader);
        }

        /// <summary>
        /// A single forward pass. Each turn of the loop runs at most one matching branch, then the
        /// end check, then one Read. Unrecognised elements match no branch and are stepped over one
        /// node at a time. A scalar element that appears twice is overwritten by the later one,
        /// while list elements append. Exceptions from the Parse calls below are not caught, so
        /// malformed values abort construction.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            // The only exits are the break and return in the MeetingCancellation check at the
            // bottom of the loop.
            while (true)
            {
                // IsStartElement first calls MoveToContent, which skips whitespace, comments and
                // processing instructions, so every test sees a content node. Every branch also
                // requires the EWS types namespace, so an element with the same local name in
                // another namespace is ignored.
                if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ItemId is given the element name because the same type also reads
                    // AssociatedCalendarItemId and ConversationId further down.
                    itemId = new ItemId(reader, "ItemId");    
                }
                else if (reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    parentId = new FolderId(reader, "ParentFolderId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // On a text-only element, ReadString returns the text and leaves the reader on
                    // the end tag, so the Read at the loop bottom steps past it. For an empty
                    // element it returns an empty string, which is stored as is.
                    itemClass = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Subject" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    subject = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MimeContent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {                    
                    // MimeContent consumes the element from the shared reader itself.
                    mimeContent = new MimeContent(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Enum-valued elements are read as text first, so the empty case can be tested
                    // before any parsing.
                    string text = reader.ReadString();

                    // An empty Sensitivity element skips parsing, which leaves the field at its
                    // default instead of passing an empty string to the enum parser.
                    if (text != null && text.Length > 0)
                    {
                        // EnumUtil turns the schema text into the sensitivity enum value.
                        sensitivity = EnumUtil.ParseSensitivity(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Body is read without an element name, unlike UniqueBody and TextBody below.
                    // It must come before any PR_HTML extended property in the stream for that
                    // branch to reuse its text.
                    body = new Body(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The inner loop starts on the Attachments start element. For an empty
                    // <Attachments/> tag, the end test is already true on the first pass and the
                    // loop breaks without reading.
                    while (true)
                    {
                        // Only FileAttachment and ItemAttachment children are kept, in document
                        // order. Any other child is walked over by the Read below.
                        if (reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // The attachment-info constructor reads its own element from the
                            // shared reader before the item is added.
                            FileAttachmentInfo fileAttachment = new FileAttachmentInfo(reader);

                            attachments.Add(fileAttachment);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // Item attachments go into the same attachments list as file
                            // attachments, so their relative order is preserved.
                            ItemAttachmentInfo itemAttachment = new ItemAttachmentInfo(reader);

                            attachments.Add(itemAttachment);
                        }
                      
                        // The end test does not use IsStartElement. It accepts either the
                        // container's end tag or the container itself written as an empty element.
                        if (reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        // Moves one node forward. Nested markup inside children that are not
                        // recognised is passed one node at a time.
                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Size uses the same empty-text guard as the enum fields.
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        // int.Parse throws for non-numeric text or values beyond the Int32 range.
                        // For example, "4096" gives 4096, but "3000000000" raises
                        // OverflowException out of the constructor.
                        size = int.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Categories" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // For <Categories><String>A</String><String>B</String></Categories>, the loop
                    // starts on Categories and Reads to the first String. ReadString returns "A"
                    // and stops on that String's end tag. The next Read reaches the second String,
                    // which gives "B". The following Read lands on the Categories end tag and the
                    // loop breaks, so the list holds "A" then "B".
                    while (true)
                    {
                        // Only String children become categories. Each value is added as read,
                        // empty or duplicate entries included.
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
                    // Importance follows the same read, check and parse pattern as Sensitivity.
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        importance = EnumUtil.ParseImportance(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeCreated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Date elements have no empty check. The text is handed to Util.ParseDateTime
                    // exactly as ReadString returned it.
                    string text = reader.ReadString();

                    createdTime = Util.ParseDateTime(text);                     
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasAttachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // bool.Parse accepts "true" or "false" in any letter case, with surrounding
                    // whitespace. Other text, such as "1", throws FormatException.
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        hasAttachments = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Culture is kept as the raw text.
                    culture = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderDueBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    // Same direct hand-off to Util.ParseDateTime as DateTimeCreated, with no empty
                    // check.
                    reminderDueBy = Util.ParseDateTime(text);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderIsSet" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        // Like every boolean branch below, an empty element leaves the flag at its
                        // default.
                        reminderIsSet = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReminderMinutesBeforeStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        // Minutes are parsed with int.Parse. For example, "15" gives 15, and
                        // non-numeric text throws.
                        reminderMinutesBeforeStart = int.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DateTimeReceived" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    // Received time goes through the same unguarded date parse as the other date
                    // elements.
                    receivedTime = Util.ParseDateTime(text);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InReplyTo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // InReplyTo is stored as raw text. The PR_IN_REPLY_TO_ID extended property
                    // below fills a separate field.
                    inReplyTo = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsSubmitted" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        // The boolean elements from here down to IsUnmodified all use the same
                        // empty-check-then-bool.Parse shape, each writing a single flag.
                        isSubmitted = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDraft" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        isDraft = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsFromMe" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        isFromMe = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsResend" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        isResend = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsUnmodified" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        isUnmodified = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Collects each header as a name and value pair. The loop ends on the
                    // container's end tag, or at once for an empty container.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeader" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // A fresh header object is made for each InternetMessageHeader
                            // element, so duplicate header names become separate entries.
                            InternetMessageHeader internetMessageHeader = new InternetMessageHeader();

                            // The attribute must be read before ReadString, because ReadString
                            // moves the reader off the start element, where the attributes are
                            // available. A missing HeaderName attribute gives a null Name.
                            internetMessageHeader.Name = reader.GetAttribute("HeaderName");
                            // The header value is the element's text, possibly empty.
                            internetMessageHeader.Value = reader.ReadString();
                                
                            // Headers are added in document order.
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
                    string text = reader.ReadString(); 

                    // Sent time is parsed without an empty check, like the other dates.
                    sentTime = Util.ParseDateTime(text);                     
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseObjects" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Each known response-object element is turned into its matching class and
                    // added to responseItems in document order. Unlisted kinds are passed over by
                    // the Read at the bottom.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "AcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // Each of the following constructors reads its own element from the
                            // shared reader before the result is added.
                            AcceptItem resaponseItem = new AcceptItem(reader);

                            responseItems.Add(resaponseItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "TentativelyAcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            TentativelyAcceptItem resaponseItem = new TentativelyAcceptItem(reader);

                            responseItems.Add(resaponseItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "DeclineItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            DeclineItem resaponseItem = new DeclineItem(reader);

                            responseItems.Add(resaponseItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ReplyToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // The ReplyToItem element becomes a ReplyItem. Class names do not
                            // always match element names.
                            ReplyItem resaponseItem = new ReplyItem(reader);

                            responseItems.Add(resaponseItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ForwardItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ForwardItem resaponseItem = new ForwardItem(reader);

                            responseItems.Add(resaponseItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ReplyAllToItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // The ReplyAllToItem element becomes a ReplyAllItem.
                            ReplyAllItem resaponseItem = new ReplyAllItem(reader);

                            responseItems.Add(resaponseItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "CancelCalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // The CancelCalendarItem element becomes a CancelItem.
                            CancelItem resaponseItem = new CancelItem(reader);

                            responseItems.Add(resaponseItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "RemoveItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            RemoveItem resaponseItem = new RemoveItem(reader);

                            responseItems.Add(resaponseItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "SuppressReadReceipt" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // SuppressReadReceipt is stored in the same responseItems list as the
                            // reply and accept objects.
                            SuppressReadReceipt resaponseItem = new SuppressReadReceipt(reader);

                            responseItems.Add(resaponseItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "PostReplyItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            PostReplyItem resaponseItem = new PostReplyItem(reader);

                            responseItems.Add(resaponseItem);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "AcceptSharingInvitation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            // AcceptSharingInvitation is the last recognised response kind.
                            AcceptSharingInvitation resaponseItem = new AcceptSharingInvitation(reader);

                            responseItems.Add(resaponseItem);
                        }

                        // Same end test as the other containers, matched on the ResponseObjects
                        // name.
                        if (reader.LocalName == "ResponseObjects" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayCc" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // DisplayCc and DisplayTo keep the server's display text as one string,
                    // separate from the recipient lists.
                    displayCc = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayTo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    displayTo = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sender" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The same Mailbox type parses Sender, From, ReceivedBy, ReceivedRepresenting
                    // and every recipient-list entry.
                    sender = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Only Mailbox children are added to the To list. An empty <ToRecipients/> tag
                    // breaks on the first pass, leaving the list unchanged.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Mailbox to = new Mailbox(reader);

                            toRecipients.Add(to);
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
                    // Same loop shape as ToRecipients, filling the Cc list.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Mailbox cc = new Mailbox(reader);

                            ccRecipients.Add(cc);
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
                    // Same loop shape again, filling the Bcc list.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Mailbox bcc = new Mailbox(reader);

                            bccRecipients.Add(bcc);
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
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        // The two receipt-request flags use the same empty-guarded bool.Parse.
                        isReadReceiptRequested = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDeliveryReceiptRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        isDeliveryReceiptRequested = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The conversation index is kept as its raw text, with no decoding.
                    conversationIndex = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationTopic" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    conversationTopic = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "From" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // From is parsed separately from Sender, so the two fields can hold different
                    // mailboxes.
                    from = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InternetMessageId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The Internet message id is stored as raw text.
                    internetMessageId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsRead" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        isRead = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsResponseRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        isResponseRequested = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "References" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // References is kept as one raw string, not split into ids.
                    references = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReplyTo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ReplyTo is a list container, unlike the single-mailbox Sender and From. It
                    // follows the same inner loop and end test.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Mailbox replyToMailbox = new Mailbox(reader);

                            replyTo.Add(replyToMailbox);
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
                    // ReceivedBy and ReceivedRepresenting each hold a single Mailbox.
                    receivedBy = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedRepresenting" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    receivedRepresenting = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "AssociatedCalendarItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The AssociatedCalendarItemId element fills the appointmentId field.
                    appointmentId = new ItemId(reader, "AssociatedCalendarItemId");  
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDelegated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        // IsDelegated, IsOutOfDate and HasBeenProcessed use the same boolean
                        // pattern as above.
                        isDelegated = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsOutOfDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        isOutOfDate = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBeenProcessed" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        hasBeenProcessed = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        // ResponseType is parsed through EnumUtil only when its text is non-empty.
                        responseType = EnumUtil.ParseResponseType(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        isAssociated = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "WebClientEditFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The two web-client query strings are stored as raw text.
                    webClientEditFormQueryString = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "WebClientReadFormQueryString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    webClientReadFormQueryString = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ConversationId is read with the ItemId type, given its element name.
                    conversationId = new ItemId(reader, "ConversationId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "StoreEntryId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The store entry id is kept as text.
                    storeEntryId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "UniqueBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // UniqueBody uses the Body type with its own element name, so it is stored
                    // apart from body.
                    uniqueBody = new Body(reader, "UniqueBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // EffectiveRights consumes its element from the shared reader.
                    effectiveRights = new EffectiveRights(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The LastModifiedName element fills the lastModifierName field.
                    lastModifierName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();
                    
                    // Last-modified time is parsed without an empty check.
                    lastModifiedTime = Util.ParseDateTime(text); 
                }
                else if (reader.IsStartElement() && reader.LocalName == "Flag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Flag is a sub-object read from the reader, unlike the PR_FLAG_* extended
                    // properties handled further down.
                    flag = new Flag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InstanceKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    instanceKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "PolicyTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The PolicyTag element fills retentionTag. ArchiveTag below uses the same
                    // RetentionTag type.
                    retentionTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    archiveTag = new RetentionTag(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "RetentionDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    // Retention date follows the unguarded date parse used elsewhere.
                    retentionDate = Util.ParseDateTime(text);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Preview" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Preview text is stored as is.
                    preview = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "NextPredictedAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        // NextPredictedAction and GroupingAction are both parsed with
                        // ParsePredictedMessageAction into separate fields.
                        nextPredictedAction = EnumUtil.ParsePredictedMessageAction(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "GroupingAction" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        groupingAction = EnumUtil.ParsePredictedMessageAction(text); 
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BlockStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        // BlockStatus and HasBlockedImages use the boolean pattern.
                        blockStatus = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "HasBlockedImages" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        hasBlockedImages = bool.Parse(text);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "TextBody" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // TextBody is a third Body instance, named for its own element.
                    textBody = new Body(reader, "TextBody");
                }
                else if (reader.IsStartElement() && reader.LocalName == "IconIndex" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string text = reader.ReadString();

                    if (text != null && text.Length > 0)
                    {
                        // The icon index is parsed through EnumUtil only when its text is
                        // non-empty.
                        iconIndex = EnumUtil.ParseIconIndex(text);
                    }
                }              
                else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The extended property is parsed fully first. Its property path then decides
                    // whether its value is also copied into a dedicated field.
                    ExtendedProperty extendedProperty = new ExtendedProperty(reader);

                    // Tag-based paths are matched by both tag and type. A property with a known
                    // tag but a different type matches no branch and is only kept in the list.
                    if (extendedProperty.PropertyPath is PropertyTag)
                    {
                        PropertyTag propertyPath = (PropertyTag)extendedProperty.PropertyPath;

                        if (propertyPath.Tag == MapiPropertyTag.PR_DISPLAY_NAME.Tag && propertyPath.Type == MapiPropertyTag.PR_DISPLAY_NAME.Type)
                        {
                            // Values copied as is, like this one, are taken straight from
                            // extendedProperty.Value without conversion.
                            displayName = extendedProperty.Value;
                        }
                        else if (propertyPath.Tag == MapiPropertyTag.PR_ENTRYID.Tag && propertyPath.Type == MapiPropertyTag.PR_ENTRYID.Type)
                        {
                            // The entry id is stored in the text form it had in the XML.
                            entryId = extendedProperty.Value;
                        }
                        else if (propertyPath.Tag == MapiPropertyTag.PR_SEARCH_KEY.Tag && propertyPath.Type == MapiPropertyTag.PR_SEARCH_KEY.Type)
                        {
                            searchKey = extendedProperty.Value;
                        }
                        else if (propertyPath.Tag == MapiPropertyTag.PR_HTML.Tag && propertyPath.Type == MapiPropertyTag.PR_HTML.Type)
                        {
                            // If a Body element of HTML type was already parsed, its text becomes
                            // the HTML text and the property value is not used. This depends on
                            // Body appearing earlier in the stream.
                            if (body != null && body.Type == BodyType.HTML)
                            {
                                bodyHtmlText = body.Text;
                            }
                            else
                            {
                                // The fallback path treats the property value as base64. An empty
                                // value leaves bodyHtmlText unchanged.
                                string text = extendedProperty.Value;

                                if (text != null && text.Length > 0)
                                {
                                    // Convert.FromBase64String throws FormatException on text that
                                    // is not valid base64.
                                    byte[] buffer = Convert.FromBase64String(text);

                                    // The decoded bytes are read as UTF-8 to produce the HTML
                                    // string.
                                    bodyHtmlText = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
                                }
                            }
                        }
                        else if (propertyPath.Tag == MapiPropertyTag.PR_BODY.Tag && propertyPath.Type == MapiPropertyTag.PR_BODY.Type)
                        {
                            // The plain-text body comes only from this property, with no fallback
                            // to the Body element.
                            bodyPlainText = extendedProperty.Value;
                        }
                        else if (propertyPath.Tag == MapiPropertyTag.PR_COMMENT.Tag && propertyPath.Type == MapiPropertyTag.PR_COMMENT.Type)
                        {
                            // The comment value is kept as text.
                            comment = extendedProperty.Value;
                        }
                        else if (propertyPath.Tag == MapiPropertyTag.PR_LAST_VERB_EXECUTED.Tag && propertyPath.Type == MapiPropertyTag.PR_LAST_VERB_EXECUTED.Type)
                        {
                            string text = extendedProperty.Value;

                            if (text != null && text.Length > 0)
                            {
                                // The last verb is parsed through EnumUtil only for non-empty
                                // text.
                                lastVerbExecuted = EnumUtil.ParseLastVerbExecuted(text);
                            }
                        }
                        else if (propertyPath.Tag == MapiPropertyTag.PR_MESSAGE_FLAGS.Tag && propertyPath.Type == MapiPropertyTag.PR_MESSAGE_FLAGS.Type)
                        {
                            string text = extendedProperty.Value;

                            if (text != null && text.Length > 0)
                            {
                                // The flags arrive as decimal text. For example, "9" gives 9,
                                // which is then mapped by ParseMessageFlag. Text such as "-1"
                                // throws OverflowException, and non-numeric text throws
                                // FormatException.
                                uint value = uint.Parse(text);
                                messageFlags = EnumUtil.ParseMessageFlag(value);
                            }
                        }
                        else if (propertyPath.Tag == MapiPropertyTag.PR_IN_REPLY_TO_ID.Tag && propertyPath.Type == MapiPropertyTag.PR_IN_REPLY_TO_ID.Type)
                        {
                            // The in-reply-to id is kept as text, separate from the InReplyTo
                            // element value.
                            inReplyToId = extendedProperty.Value;
                        }
                        else if (propertyPath.Tag == MapiPropertyTag.PR_FLAG_STATUS.Tag && propertyPath.Type == MapiPropertyTag.PR_FLAG_STATUS.Type)
                        {
                            string text = extendedProperty.Value;

                            if (text != null && text.Length > 0)
                            {
                                // Flag status and flag icon both guard against empty text before
                                // parsing.
                                flagStatus = EnumUtil.ParseFlagStatus(text);
                            }
                        }
                        else if (propertyPath.Tag == MapiPropertyTag.PR_FLAG_ICON.Tag && propertyPath.Type == MapiPropertyTag.PR_FLAG_ICON.Type)
                        {
                            string text = extendedProperty.Value;

                            if (text != null && text.Length > 0)
                            {
                                flagIcon = EnumUtil.ParseFlagIcon(text);
                            }
                        }
                        else if (propertyPath.Tag == MapiPropertyTag.PR_FLAG_COMPLETE.Tag && propertyPath.Type == MapiPropertyTag.PR_FLAG_COMPLETE.Type)
                        {
                            string text = extendedProperty.Value;

                            // The flag-complete time is parsed without an empty check, like the
                            // date elements.
                            flagCompleteTime = Util.ParseDateTime(text);
                        }
                        else if (propertyPath.Tag == MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME.Tag && propertyPath.Type == MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME.Type)
                        {
                            string text = extendedProperty.Value;

                            // The two deferred times use the same unguarded date parse.
                            deferredDeliveryTime = Util.ParseDateTime(text);
                        }
                        else if (propertyPath.Tag == MapiPropertyTag.PR_DEFERRED_SEND_TIME.Tag && propertyPath.Type == MapiPropertyTag.PR_DEFERRED_SEND_TIME.Type)
                        {
                            string text = extendedProperty.Value;

                            deferredSendTime = Util.ParseDateTime(text);
                        }
                    }
                    else if (extendedProperty.PropertyPath is PropertyId)
                    {
                        // Id-based paths are matched on numeric id, property set and type
                        // together, so all three must agree.
                        PropertyId propertyPath = (PropertyId)extendedProperty.PropertyPath;

                        if (propertyPath.Id == 0x8530 && propertyPath.Set == StandardPropertySet.Common && propertyPath.Type == MapiPropertyType.String)
                        {
                            // A string property with this id in the Common set fills flagRequest.
                            flagRequest = extendedProperty.Value;
                        }
                        else if (propertyPath.Id == 0x8514 && propertyPath.Set == StandardPropertySet.Common && propertyPath.Type == MapiPropertyType.Boolean)
                        {
                            // A boolean property with this id in the Common set is parsed with
                            // bool.Parse, and only when its value is non-empty.
                            string text = extendedProperty.Value;

                            if (text != null && text.Length > 0)
                            {
                                hideAttachments = bool.Parse(text);
                            }
                        }                        
                    }


                    // Every extended property is added, including those copied into fields above
                    // and those that matched nothing, so callers still see the raw values.
                    extendedProperties.Add(extendedProperty);
                }

                // This check runs after every branch, including the first pass while the reader
                // still sits on the MeetingCancellation start element. That element is non-empty
                // at that point, so neither inner case fires and reading continues into the
                // children.
                if (reader.LocalName == "MeetingCancellation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // Breaking on the end tag leaves the reader there for the caller.
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        // An empty MeetingCancellation element has no children or end tag, so
                        // parsing ends at once with all fields at their defaults.
                        return;
                    }
                }

                // Moves exactly one node forward. After a ReadString branch, this steps off the
                // element's end tag.
                reader.Read();
            }            
        }  
    }
}
