/*
 * Reads and writes the Exchange Web Services XML for a response that tentatively accepts a meeting
 * request. The public constructors build an item to send, optionally pointing at the meeting
 * request through its item id. The internal constructor fills the inherited fields from an
 * XmlTextReader, walking forward node by node until the closing TentativelyAcceptItem tag.
 * ToCreateXml writes those fields back as t:-prefixed elements for a create request, leaving out
 * any that are null, empty, None or false.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a response to a meeting request that indicates that the recipient designated the meeting with a tentative status.
    /// </summary>
    public class TentativelyAcceptItem : MeetingRegistrationResponse
    {
        /// <summary>
        /// Initializes a new instance of the TentativelyAcceptItem class.
        /// </summary>
        public TentativelyAcceptItem() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the TentativelyAcceptItem class.
        /// </summary>
        /// <param name="referenceItemId">An identifier of the meeting request item.</param>
        public TentativelyAcceptItem(ItemId referenceItemId) : base()
        {
            // The id is kept as given and written last by ToCreateXml as t:ReferenceItemId, and
            // only when it is not null.
            this.referenceItemId = referenceItemId;
        }

        /// <summary>
        /// The reader should sit on the TentativelyAcceptItem start element. Parse stops only at
        /// that element's end tag, or at once if the element is self-closing.
        /// </summary>
        internal TentativelyAcceptItem(XmlTextReader reader) : base()
        {
            Parse(reader);
        }

        /// <summary>
        /// Each pass tests the current node against the known child names in the types namespace,
        /// then checks for the item's end, then advances one node. Unknown elements are passed over
        /// by Read, and element order does not matter. A repeated scalar element overwrites the
        /// earlier value, while repeated Mailbox, attachment or header elements append.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ReadString takes the element's text and moves the reader off the start tag,
                    // so the Read at the bottom of the loop continues after this element.
                    itemClass = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string stringSensitivity = reader.ReadString();

                    // An empty Sensitivity element leaves the field at its current value instead
                    // of passing an empty string to the parser.
                    if (stringSensitivity != null && stringSensitivity.Length > 0)
                    {
                        sensitivity = EnumUtil.ParseSensitivity(stringSensitivity);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Body parses its own element from the shared reader, leaving the reader where
                    // it stopped for this loop to continue.
                    body = new Body(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Collects attachments in document order until the Attachments end tag. An
                    // empty <t:Attachments/> ends the loop on its first pass through the
                    // IsEmptyElement test.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            FileAttachmentInfo attachment = new FileAttachmentInfo(reader);
                            // Only FileAttachment and ItemAttachment children are recognised. Any
                            // other child is skipped by the Read below.
                            attachments.Add(attachment);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ItemAttachmentInfo attachment = new ItemAttachmentInfo(reader);
                            attachments.Add(attachment);
                        }

                        // The exit test runs after the child checks in the same pass. A
                        // self-closing Attachments element is therefore caught before any further
                        // Read.
                        if (reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeader" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            InternetMessageHeader header = new InternetMessageHeader();
                            // The name comes from the HeaderName attribute and must be read while
                            // the reader is still on the start element, before ReadString moves it
                            // to the text.
                            header.Name = reader.GetAttribute("HeaderName");
                            header.Value = reader.ReadString();
                            internetMessageHeaders.Add(header);
                        }

                        // Ends the header loop at the InternetMessageHeaders end tag or when that
                        // element is self-closing.
                        if (reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sender" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    sender = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    while (true)
                    {
                        // Every Mailbox child of ToRecipients is parsed by Mailbox and added in
                        // order. The loop ends at this list's own end tag, so Mailbox elements of
                        // later lists are not mixed in.
                        if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Mailbox mailbox = new Mailbox(reader);
                            toRecipients.Add(mailbox);
                        }

                        // An empty <t:ToRecipients/> stops here on the first pass and leaves the
                        // list unchanged.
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
                            // Same pattern as ToRecipients, filling the Cc list.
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
                            // Same pattern again for the Bcc list.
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

                    // Boolean.Parse accepts "true" or "false" in any letter case. Text such as "1"
                    // throws a FormatException, and an empty element leaves the flag unchanged.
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
                        // Parsed the same way as the read receipt flag.
                        isDeliveryReceiptRequested = Boolean.Parse(val);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "From" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    from = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedBy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ReceivedBy and ReceivedRepresenting are read here, but ToCreateXml does not
                    // write them.
                    receivedBy = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReceivedRepresenting" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    receivedRepresenting = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReferenceItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ItemId is given the element name so it knows which end tag ends its own
                    // parse.
                    referenceItemId = new ItemId(reader, "ReferenceItemId");
                }

                // Stops on the item's end tag or on a self-closing TentativelyAcceptItem element,
                // leaving the reader on that node for the caller.
                if (reader.LocalName == "TentativelyAcceptItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                reader.Read();
            }
        }

        /// <summary>
        /// Builds the request by string concatenation in a fixed order: ItemClass, Sensitivity,
        /// Body, extended properties, Sender, the To, Cc and Bcc lists, the receipt flags, From,
        /// and then ReferenceItemId.
        /// </summary>
        internal override string ToCreateXml()
        {
            string requestXml = "<t:TentativelyAcceptItem>";

            if (itemClass != null)
            {
                // Only the item class text passes through Util.EncodeEscapeCharacters here. The
                // other parts come from their own ToXml or ToString methods.
                requestXml += "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
            }

            // Sensitivity.None counts as unset and is left out. Other values are turned back into
            // text by the enum overload of EnumUtil.ParseSensitivity.
            if (sensitivity != Sensitivity.None)
            {
                requestXml += "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
            }

            if (body != null)
            {
                requestXml += body.ToXml();
            }

            // Extended properties go after Body and before Sender, as the item elements go before
            // the message ones.
            for (int i = 0; i < extendedProperties.Count; i++)
            {
                requestXml += extendedProperties[i].ToString();
            }

            if (sender != null)
            {
                // The sender is written as a t:Mailbox element wrapped in t:Sender. The same shape
                // is used for From below.
                requestXml += "<t:Sender>" + sender.ToXml("t:Mailbox") + "</t:Sender>";
            }

            // An empty list writes no wrapper at all. For example, two To mailboxes give
            // <t:ToRecipients>, then two t:Mailbox elements, then </t:ToRecipients>.
            if (toRecipients.Count > 0)
            {
                requestXml += "<t:ToRecipients>";
                for (int i = 0; i < toRecipients.Count; i++)
                {
                    requestXml += toRecipients[i].ToXml("t:Mailbox");
                }
                requestXml += "</t:ToRecipients>";
            }

            // Same shape as ToRecipients, so an empty Cc list is omitted.
            if (ccRecipients.Count > 0)
            {
                requestXml += "<t:CcRecipients>";
                for (int i = 0; i < ccRecipients.Count; i++)
                {
                    requestXml += ccRecipients[i].ToXml("t:Mailbox");
                }
                requestXml += "</t:CcRecipients>";
            }

            // Same shape for Bcc.
            if (bccRecipients.Count > 0)
            {
                requestXml += "<t:BccRecipients>";
                for (int i = 0; i < bccRecipients.Count; i++)
                {
                    requestXml += bccRecipients[i].ToXml("t:Mailbox");
                }
                requestXml += "</t:BccRecipients>";
            }

            // Only true is written. A flag that was false, whether by default or from parsed
            // "false", is left out of the request.
            if (isReadReceiptRequested)
            {
                requestXml += "<t:IsReadReceiptRequested>true</t:IsReadReceiptRequested>";
            }

            if (isDeliveryReceiptRequested)
            {
                requestXml += "<t:IsDeliveryReceiptRequested>true</t:IsDeliveryReceiptRequested>";
            }

            if (from != null)
            {
                requestXml += "<t:From>" + from.ToXml("t:Mailbox") + "</t:From>";
            }

            if (referenceItemId != null)
            {
                // ReferenceItemId is written with its own element name as the last child of the
                // item.
                requestXml += referenceItemId.ToXml("t:ReferenceItemId");
            }

            // Closes the item element opened at the start. The result is one XML fragment with no
            // XML declaration.
            requestXml += "</t:TentativelyAcceptItem>";
            return requestXml;
        }
    }
}
