/*
 * Reads and writes the Exchange Web Services XML for a meeting response item whose element name
 * defaults to AcceptItem but can be set when parsing. Parse walks an XmlTextReader forward from
 * the item's start tag. It fills the inherited fields from known child elements in the types
 * namespace and collects list elements through inner loops, until it meets the item's end tag or
 * finds the item empty. ToCreateXml turns the same fields back into a string of t-prefixed
 * elements in a fixed order, leaving out unset ones.
 */
using System.Xml;
using System.Net.Security;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a meeting response item that conveys acceptance of a meeting to the sender. 
	/// </summary>
	public class AcceptItem : MeetingRegistrationResponse
	{
		/// <summary>
		/// Parse stops on this name and ToCreateXml opens and closes with it, so an item parsed
		/// under another name is written back under that same name.
		/// </summary>
		private string elementName = "AcceptItem";

		public AcceptItem()
		{ 
		}

		/// <summary>
		/// Stores the item being responded to, which ToCreateXml emits as the last child element.
		/// </summary>
		public AcceptItem(ItemId referenceItemId)
		{
			this.referenceItemId = referenceItemId;
        }

        /// <summary>
        /// Expects the reader on the item's start tag and leaves it on the matching end tag, or on
        /// the start tag itself when the item is empty.
        /// </summary>
        internal AcceptItem(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// A response item of the same content under another element name (DeclineItem).
        /// </summary>
        internal AcceptItem(XmlTextReader reader, string elementName)
        {
            this.elementName = elementName;
            Parse(reader);
        }

        /// <summary>
        /// Each pass checks the current node against the known child names, and a match consumes
        /// that child. The node is then tested for the item's end, and only otherwise does Read
        /// advance. Unknown children are stepped through node by node, so their inner elements are
        /// also tested against these names. If no end tag is met, the loop stops at end of file
        /// without error.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            do
            {
                if (reader.IsStartElement() && reader.LocalName == "ItemClass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ReadString leaves the reader on the child's end tag, so the end check below
                    // sees ItemClass, not the item, and the next Read moves past it.
                    itemClass = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sensitivity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    // An empty element yields an empty string, so the field keeps its earlier
                    // value instead of being parsed.
                    if (value != null && value.Length > 0)
                    {
                        sensitivity = EnumUtil.ParseSensitivity(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Body" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    body = new Body(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {                       
                    // Each FileAttachment or ItemAttachment start tag builds one entry. The loop
                    // ends on the list's end tag, or at once when the Attachments element is
                    // self-closing.
                    do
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

					    // Tested after the child check because on entry the reader sits on the
					    // Attachments start tag, which for an empty list is also the only node to
					    // consume.
					    if (reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
					    {
						    break;
					    }

					    reader.Read();
				    }while(!reader.EOF);
			    }
                else if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    do
                    {
                        if (reader.IsStartElement() && reader.LocalName == "InternetMessageHeader" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            InternetMessageHeader internetMessageHeader = new InternetMessageHeader();
                            // The attribute must be read before ReadString, which moves the reader
                            // off the start tag where attributes are available.
                            internetMessageHeader.Name = reader.GetAttribute("HeaderName");
                            internetMessageHeader.Value = reader.ReadString();
                            internetMessageHeaders.Add(internetMessageHeader);
                        }

                        if (reader.LocalName == "InternetMessageHeaders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    } while (!reader.EOF);
                }
                else if (reader.IsStartElement() && reader.LocalName == "Sender" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    sender = new Mailbox(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ToRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Same pattern for all three recipient lists: Mailbox start tags are added in
                    // document order, and duplicates are kept as separate entries.
                    do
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
                    } while (!reader.EOF);
                }
                else if (reader.IsStartElement() && reader.LocalName == "CcRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    do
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
                    } while (!reader.EOF);
                }
                else if (reader.IsStartElement() && reader.LocalName == "BccRecipients" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    do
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
                    } while (!reader.EOF);
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsReadReceiptRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        // bool.Parse accepts only true or false, ignoring case and surrounding
                        // white space; other text such as 1 throws FormatException out of Parse.
                        isReadReceiptRequested = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsDeliveryReceiptRequested" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();

                    if (value != null && value.Length > 0)
                    {
                        isDeliveryReceiptRequested = bool.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "From" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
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
                    referenceItemId = new ItemId(reader, "ReferenceItemId");
                }

                // Only an end tag with the item's name in the types namespace ends parsing.
                // ReadString and the inner loops stop on their own children's end tags, so those
                // match here only if a child shares the item's name.
                if (reader.LocalName == elementName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }
                else if (reader.LocalName == elementName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && reader.IsEmptyElement)
                {
                    return ;
                }

                reader.Read();
            } while (!reader.EOF);
        }

		/// <summary>
		/// Builds the element by string concatenation in the order below. The t prefix is not
		/// declared here, so the text is valid XML only inside a request that binds t to the types
		/// namespace.
		/// </summary>
		internal override string ToCreateXml()
		{
			string tmp = "<t:" + elementName + ">";

				
			// A null class is left out; the free text is escaped before being placed between tags.
			if(itemClass != null)
			{
				tmp = tmp + "<t:ItemClass>" + Util.EncodeEscapeCharacters(itemClass) + "</t:ItemClass>";
			}

			// None is treated as unset and not written; any other value is turned into its text
			// form by EnumUtil.
			if(sensitivity != Independentsoft.Exchange.Sensitivity.None)
			{
				tmp = tmp + "<t:Sensitivity>" + EnumUtil.ParseSensitivity(sensitivity) + "</t:Sensitivity>";
			}			


			if(body != null)
			{
				tmp = tmp + body.ToXml();
			}

			// Each extended property writes its own XML through ToString, after Body and before
			// Sender, as the item elements go before the message ones.
			for(int i = 0; i < extendedProperties.Count; i++)
			{
				tmp = tmp + extendedProperties[i].ToString();
			}

			if(sender != null)
			{
				// Each mailbox writes itself as a t:Mailbox element inside the Sender, From or
				// recipient container.
				tmp = tmp + "<t:Sender>" + sender.ToXml("t:Mailbox") + "</t:Sender>";
			}	

			// An empty list writes no container, so a list that was cleared and one never filled
			// give the same output.
			if(toRecipients.Count > 0)
			{
				tmp = tmp + "<t:ToRecipients>";

				for(int i = 0; i < toRecipients.Count; i++)
				{
					tmp = tmp + toRecipients[i].ToXml("t:Mailbox");
				}

				tmp = tmp + "</t:ToRecipients>";
			}

			if(ccRecipients.Count > 0)
			{
				tmp = tmp + "<t:CcRecipients>";

				for(int i = 0; i < ccRecipients.Count; i++)
				{
					tmp = tmp + ccRecipients[i].ToXml("t:Mailbox");
				}

				tmp = tmp + "</t:CcRecipients>";
			}

			if(bccRecipients.Count > 0)
			{
				tmp = tmp + "<t:BccRecipients>";

				for(int i = 0; i < bccRecipients.Count; i++)
				{
					tmp = tmp + bccRecipients[i].ToXml("t:Mailbox");
				}

				tmp = tmp + "</t:BccRecipients>";
			}

			// Only true is written, so false and never-set look the same in the output, and a
			// parsed false is not carried over.
			if(isReadReceiptRequested)
			{
				tmp = tmp + "<t:IsReadReceiptRequested>true</t:IsReadReceiptRequested>";
			}

			if(isDeliveryReceiptRequested)
			{
				tmp = tmp + "<t:IsDeliveryReceiptRequested>true</t:IsDeliveryReceiptRequested>";
			}	

			if(from != null)
			{
				tmp = tmp + "<t:From>" + from.ToXml("t:Mailbox") + "</t:From>";
			}	

			// Written last, after From, in keeping with the fixed element order.
			if(referenceItemId != null)
			{
				tmp = tmp + referenceItemId.ToXml("t:ReferenceItemId");
			}

			// Closes with the same elementName used when opening, so a parsed DeclineItem is
			// written back as t:DeclineItem.
			tmp = tmp + "</t:" + elementName + ">";

			return tmp;
		}
	}
}
