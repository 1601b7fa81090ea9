/*
 * Holds the fields of an e-mail style item, fills them from XML read from the server, and turns
 * them back into an XML fragment whose elements carry the t: prefix. The fields come from two
 * places. Some, such as itemClass, sensitivity, body, attachments, extendedProperties and
 * referenceItemId, are inherited; the rest are declared here. Parse walks an XmlTextReader forward
 * until the closing RemoveItem element and stores each recognised child element in its field.
 * ToCreateXml writes only the fields that are set, in a fixed element order. The public properties
 * read those same fields, so a parsed instance can be edited and serialised again.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// The class has three ways in: an empty object, one that points at a single item through its
	/// ItemId, or one read from XML.
	/// </summary>
	public class RemoveItem : ResponseItem
	{
        /** @cond undocumented */

        internal string conversationIndex;
        /// <summary>
        /// conversationTopic is one of five fields, with conversationIndex, internetMessageId,
        /// receivedBy and receivedRepresenting, that are set only by Parse and exposed through
        /// get-only properties. ToCreateXml writes none of the five.
        /// </summary>
        internal string conversationTopic;
        internal Mailbox from;
        internal string internetMessageId;
        internal bool isRead;
        internal bool isResponseRequested;
        internal string references;
        internal Mailbox receivedBy;
        internal Mailbox receivedRepresenting;
        /// <summary>
        /// Every list field starts as an empty list rather than null, so ToCreateXml can test Count
        /// directly and the get-only list properties never return null.
        /// </summary>
        internal IList<Mailbox> replyTo = new List<Mailbox>();
        private Mailbox sender;
        private bool isReadReceiptRequested;
        private bool isDeliveryReceiptRequested;
		/// <summary>
		/// Parse fills the header list, but ToCreateXml does not write it, so headers go only from
		/// the XML into the object and not back.
		/// </summary>
		private IList<InternetMessageHeader>		internetMessageHeaders  =          new List<InternetMessageHeader>();
		private IList<Mailbox>						toRecipients			=          new List<Mailbox>();
		private IList<Mailbox>						ccRecipients			=          new List<Mailbox>();
		private IList<Mailbox>						bccRecipients			=          new List<Mailbox>();
        /** @endcond */

        /// <summary>
        /// Initializes a new instance of the RemoveItem class.
        /// </summary>
        public RemoveItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RemoveItem class.
        /// <param name="referenceItemId">Specifies the item to remove</param>
        /// </summary>
        public RemoveItem(ItemId referenceItemId)
        {
            // referenceItemId is an inherited field; when it is non-null, ToCreateXml writes it as
            // the last child element.
            this.referenceItemId = referenceItemId;
        }

        /** @cond undocumented */
        internal RemoveItem(XmlTextReader reader)
        {
            // The reader should be on the RemoveItem start element when this runs, because Parse
            // stops only when it reaches that element's end tag or finds that it is empty.
            Parse(reader);
        }

        /// <summary>
        /// Each pass of the outer loop does three things: it checks the current node against the
        /// known child names, then checks whether the node closes RemoveItem, and only then
        /// advances one node. Elements whose names are not recognised are stepped over node by
        /// node. Where a name appears twice, the later element overwrites a single field or adds to
        /// a list.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            // The loop has no other way out than the break on the RemoveItem end, so input that
            // never reaches that element leaves the reader at the end of the stream rather than
            // ending the loop early.
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    // ReadString returns the element's text content and leaves the reader on its
                    // end tag. The shared Read at the bottom of the loop then moves past it.
                    itemClass = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    string stringValue = reader.ReadString();

                    // An empty Sensitivity element leaves the inherited value unchanged rather
                    // than passing an empty string to EnumUtil.
                    if (stringValue != null && stringValue.Length > 0)
                    {
                        sensitivity = EnumUtil.ParseSensitivity(stringValue);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    // The reader is handed to the Body constructor, and the loop carries on from
                    // wherever that constructor leaves the reader.
                    body = new Body(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    // The container loops all follow one pattern. Each pass turns a matching child
                    // into an object, stops on the container's end tag or on an empty container
                    // such as <t:Attachments/>, and otherwise reads one more node.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == Name.NS_TYPES)
                        {
                            // File and item attachments go into the same inherited attachments
                            // list, in the order they appear in the XML.
                            FileAttachmentInfo attachment = new FileAttachmentInfo(reader);
                            attachments.Add(attachment);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == Name.NS_TYPES)
                        {
                            ItemAttachmentInfo attachment = new ItemAttachmentInfo(reader);
                            attachments.Add(attachment);
                        }

                        // This test is not chained to the child tests with else. A child whose
                        // parsing leaves the reader on the container's end tag therefore still
                        // ends the loop in the same pass.
                        if (reader.LocalName == "Attachments" && reader.NamespaceURI == Name.NS_TYPES)
                        {
                            if (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        // Without this Read, a node that matches no branch would be tested again
                        // forever.
                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeader" && reader.NamespaceURI == Name.NS_TYPES)
                        {
                            InternetMessageHeader header = new InternetMessageHeader();
                            // The HeaderName attribute is read first because ReadString moves the
                            // reader off the start element, after which that element's attributes
                            // are no longer reachable.
                            header.Name = reader.GetAttribute("HeaderName");
                            header.Value = reader.ReadString();
                            // Headers are kept in document order, and a name that repeats produces
                            // one entry per occurrence.
                            internetMessageHeaders.Add(header);
                        }

                        if (reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == Name.NS_TYPES)
                        {
                            if (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sender" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    // Sender, From, ReceivedBy and ReceivedRepresenting each hold a single
                    // mailbox, and the Mailbox constructor reads it from the current position of
                    // the reader.
                    sender = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ToRecipients" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    // ToRecipients, CcRecipients, BccRecipients and ReplyTo use the same container
                    // loop. Each collects only Mailbox children into its own list.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Name.NS_TYPES)
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            toRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "ToRecipients" && reader.NamespaceURI == Name.NS_TYPES)
                        {
                            if (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "CcRecipients" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    // Cc entries go into ccRecipients in document order, and parsing adds to the
                    // list rather than replacing it.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Name.NS_TYPES)
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            ccRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "CcRecipients" && reader.NamespaceURI == Name.NS_TYPES)
                        {
                            if (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "BccRecipients" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    // Bcc entries are collected the same way, into bccRecipients.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Name.NS_TYPES)
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            bccRecipients.Add(mailbox);
                        }

                        if (reader.LocalName == "BccRecipients" && reader.NamespaceURI == Name.NS_TYPES)
                        {
                            if (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsReadReceiptRequested" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    string stringValue = reader.ReadString();

                    if (stringValue != null && stringValue.Length > 0)
                    {
                        // Boolean.Parse accepts True or False in any letter case, with surrounding
                        // white space allowed, and throws FormatException for any other text such
                        // as 1. An empty element leaves the field false.
                        isReadReceiptRequested = Boolean.Parse(stringValue);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDeliveryReceiptRequested" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    string stringValue = reader.ReadString();

                    if (stringValue != null && stringValue.Length > 0)
                    {
                        isDeliveryReceiptRequested = Boolean.Parse(stringValue);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationIndex" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    // Unlike the Boolean fields, the string fields take whatever ReadString
                    // returns, including an empty string.
                    conversationIndex = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ConversationTopic" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    conversationTopic = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "From" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    // From is parsed the same way as Sender but kept separately. ToCreateXml
                    // writes both when both are set.
                    from = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "InternetMessageId" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    internetMessageId = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsRead" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    string stringValue = reader.ReadString();

                    if (stringValue != null && stringValue.Length > 0)
                    {
                        isRead = Boolean.Parse(stringValue);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsResponseRequested" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    string stringValue = reader.ReadString();

                    if (stringValue != null && stringValue.Length > 0)
                    {
                        isResponseRequested = Boolean.Parse(stringValue);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "References" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    references = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReplyTo" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    // ReplyTo entries go into the internal replyTo list, which the ReplyTo
                    // property hands out directly.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Name.NS_TYPES)
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            replyTo.Add(mailbox);
                        }

                        if (reader.LocalName == "ReplyTo" && reader.NamespaceURI == Name.NS_TYPES)
                        {
                            if (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
                            {
                                break;
                            }
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedBy" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    receivedBy = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedRepresenting" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    receivedRepresenting = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReferenceItemId" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    // The element name is passed along with the reader, the same name that
                    // ToCreateXml later passes to ItemId.ToXml.
                    referenceItemId = new ItemId(reader, "ReferenceItemId");
                }

                // This check runs even after a branch has already matched, so the loop ends on the
                // node where the RemoveItem element closes.
                if (reader.LocalName == "RemoveItem" && reader.NamespaceURI == Name.NS_TYPES)
                {
                    if (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
                    {
                        break;
                    }
                }

                // Parse moves forward only and never moves back, so it cannot return to an element
                // it has already passed.
                reader.Read();
            }
        }

        /// <summary>
        /// The XML is built by string concatenation in a fixed order, and optional elements are
        /// left out when they are null, empty or false. For example, new RemoveItem(id) with no
        /// other fields set and no extended properties produces a RemoveItem element holding only
        /// IsResponseRequested set to false, followed by the output of id.ToXml for
        /// ReferenceItemId.
        /// </summary>
        internal override string ToCreateXml()
        {
            // The element is written without namespace declarations, so the t: prefix must already
            // be bound in the document this fragment is placed into.
            string xml = "<t:RemoveItem>";

            if (itemClass != null)
            {
                // String values go through Util.EncodeEscapeCharacters before being placed between
                // tags, whereas the Mailbox and ItemId output is added unchanged.
                xml = xml + "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
            }

            // Sensitivity.None counts as not set, so it is never written out.
            if (sensitivity != Sensitivity.None)
            {
                xml = xml + "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
            }

            if (body != null)
            {
                // Body writes its own element, including its tags, through ToXml.
                xml = xml + body.ToXml();
            }

            // Extended properties are serialised through ToString, after Body and before Sender,
            // as the item elements go before the message ones. Their list comes from the base
            // class.
            for (int i = 0; i < extendedProperties.Count; i++)
            {
                xml = xml + extendedProperties[i].ToString();
            }

            if (sender != null)
            {
                // The single-mailbox elements wrap the mailbox in an inner t:Mailbox element,
                // matching the element that Parse expects inside these containers.
                xml = xml + "<t:Sender>" + sender.ToXml("t:Mailbox") + "</t:Sender>";
            }

            // An empty recipient list writes no container at all, rather than an empty
            // ToRecipients element.
            if (toRecipients.Count > 0)
            {
                xml = xml + "<t:ToRecipients>";

                for (int i = 0; i < toRecipients.Count; i++)
                {
                    xml = xml + toRecipients[i].ToXml("t:Mailbox");
                }

                xml = xml + "</t:ToRecipients>";
            }

            if (ccRecipients.Count > 0)
            {
                xml = xml + "<t:CcRecipients>";

                for (int i = 0; i < ccRecipients.Count; i++)
                {
                    xml = xml + ccRecipients[i].ToXml("t:Mailbox");
                }

                xml = xml + "</t:CcRecipients>";
            }

            if (bccRecipients.Count > 0)
            {
                xml = xml + "<t:BccRecipients>";

                for (int i = 0; i < bccRecipients.Count; i++)
                {
                    xml = xml + bccRecipients[i].ToXml("t:Mailbox");
                }

                xml = xml + "</t:BccRecipients>";
            }

            // The two receipt flags are written only when true, so false and never set produce the
            // same XML.
            if (isReadReceiptRequested)
            {
                xml = xml + "<t:IsReadReceiptRequested>true</t:IsReadReceiptRequested>";
            }

            if (isDeliveryReceiptRequested)
            {
                xml = xml + "<t:IsDeliveryReceiptRequested>true</t:IsDeliveryReceiptRequested>";
            }

            if (from != null)
            {
                xml = xml + "<t:From>" + from.ToXml("t:Mailbox") + "</t:From>";
            }

            if (isRead)
            {
                xml = xml + "<t:IsRead>true</t:IsRead>";
            }

            // IsResponseRequested is the one Boolean always written, so every result contains it,
            // set to true or false.
            if (isResponseRequested)
            {
                xml = xml + "<t:IsResponseRequested>true</t:IsResponseRequested>";
            }
            else
            {
                xml = xml + "<t:IsResponseRequested>false</t:IsResponseRequested>";
            }

            // A null References value is left out, while an empty string still writes an empty
            // References element.
            if (references != null)
            {
                xml = xml + "<t:References>" + Util.EncodeEscapeCharacters(references) + "</t:References>";
            }

            if (replyTo.Count > 0)
            {
                xml = xml + "<t:ReplyTo>";

                for (int i = 0; i < replyTo.Count; i++)
                {
                    xml = xml + replyTo[i].ToXml("t:Mailbox");
                }

                xml = xml + "</t:ReplyTo>";
            }

            // ReferenceItemId comes after every message field.
            if (referenceItemId != null)
            {
                xml = xml + referenceItemId.ToXml("t:ReferenceItemId");
            }

            xml = xml + "</t:RemoveItem>";

            // The result is a fragment rather than a full document, meant to be placed inside a
            // larger request by the caller.
            return xml;
        }
        /** @endcond */

        /// <summary>
        /// Specifies the message header fields for an email message.
        /// </summary>
        public IList<InternetMessageHeader> InternetMessageHeaders
        {
            get
            {
                // The live list is returned, so changes the caller makes to it are kept in the
                // object.
                return internetMessageHeaders;
            }
        }

        /// <summary>
        /// Specifies the account that generated the message, if the From address isn't the account that generated the message.
        /// </summary>
        public Mailbox Sender
        {
            get
            {
                return sender;
            }
            // Setting Sender to null removes the Sender element from ToCreateXml output.
            set
            {
                sender = value;
            }
        }

        /// <summary>
        /// Specifies the mailboxes on the To line for an email message.
        /// </summary>
        public IList<Mailbox> ToRecipients
        {
            get
            {
                // There is no setter. Recipients are added to or removed from this returned list,
                // and ToCreateXml writes whatever the list holds at that time.
                return toRecipients;
            }
        }

        /// <summary>
        /// Specifies the mailboxes on the Cc (carbon copy) line for an email message.
        /// </summary>
        public IList<Mailbox> CcRecipients
        {
            get
            {
                // Like ToRecipients, this returns the live list, and only its contents can change.
                return ccRecipients;
            }
        }

        /// <summary>
        /// Specifies the mailboxes on the Bcc (blind carbon copy) line for an email message.
        /// </summary>
        public IList<Mailbox> BccRecipients
        {
            get
            {
                // Entries added here are written inside BccRecipients by ToCreateXml.
                return bccRecipients;
            }
        }

        /// <summary>
        /// Specifies if the sender requests a message of receipt from the recipient when they open a confirmed email message.
        /// </summary>
        public bool IsReadReceiptRequested
        {
            get
            {
                return isReadReceiptRequested;
            }
            set
            {
                // Setting this to false has the same effect on the XML as never setting it.
                isReadReceiptRequested = value;
            }
        }

        /// <summary>
        /// Specifies if the sender requests a message of delivery from the server hosting the recipient's account.
        /// </summary>
        public bool IsDeliveryReceiptRequested
        {
            get
            {
                return isDeliveryReceiptRequested;
            }
            set
            {
                // As with the read receipt, only true reaches the serialised XML.
                isDeliveryReceiptRequested = value;
            }
        }

        /// <summary>
        /// Specifies a value that identifies a particular conversation thread.
        /// </summary>
        public string ConversationIndex
        {
            get
            {
                // Outside parsing this stays null, because no setter or constructor assigns it.
                return conversationIndex;
            }
        }

        /// <summary>
        /// Specifies a value that contains the Base64-encoded conversation topic.
        /// </summary>
        public string ConversationTopic
        {
            get
            {
                // The value is returned exactly as parsed, with no decoding.
                return conversationTopic;
            }
        }

        /// <summary>
        /// Specifies the sender of the email message.
        /// </summary>
        public Mailbox From
        {
            get
            {
                return from;
            }
            set
            {
                // Setting From to null removes the From element from the output.
                from = value;
            }
        }

        /// <summary>
        /// Specifies the unique message ID for an email message.
        /// </summary>
        public string InternetMessageId
        {
            get
            {
                // This is null unless the object was built from XML that contained
                // InternetMessageId.
                return internetMessageId;
            }
        }

        /// <summary>
        /// Specifies if the message has been read.
        /// </summary>
        public bool IsRead
        {
            get
            {
                return isRead;
            }
            set
            {
                // IsRead is written only when true, so a false value does not appear in the XML.
                isRead = value;
            }
        }

        /// <summary>
        /// Specifies if the sender is confirms that they expect a response from the recipient.
        /// </summary>
        public bool IsResponseRequested
        {
            get
            {
                return isResponseRequested;
            }
            set
            {
                // Whichever value is set here, true or false, always appears in the XML.
                isResponseRequested = value;
            }
        }

        /// <summary>
        /// Specifies for the message. This is used to identify threads of related messages.
        /// </summary>
        public string References
        {
            get
            {
                return references;
            }
            set
            {
                // The value is escaped when it is serialised, so it can be given as plain text.
                references = value;
            }
        }

        /// <summary>
        /// Specifies the email addresses of mailboxes where the recipient's response to the message is sent.
        /// </summary>
        public IList<Mailbox> ReplyTo
        {
            get
            {
                // Mailboxes added to this list are written inside ReplyTo, after References.
                return replyTo;
            }
        }

        /// <summary>
        /// Specifies the mailbox that the message was delivered to, if that mailbox wasn't present on the To line or the Cc line.
        /// </summary>
        public Mailbox ReceivedBy
        {
            get
            {
                // This is filled only by Parse and is never written back out.
                return receivedBy;
            }
        }

        /// <summary>
        /// Specifies the email address of the represented email message recipient.
        /// </summary>
        public Mailbox ReceivedRepresenting
        {
            get
            {
                // Like ReceivedBy, this can be read but never serialised.
                return receivedRepresenting;
            }
        }
	}
}
