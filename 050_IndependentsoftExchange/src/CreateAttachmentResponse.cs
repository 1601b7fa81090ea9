/*
 * Builds a CreateAttachment response from an XmlTextReader. ResponseClass is read from the node
 * the reader is on when the constructor runs. The parse loop then walks forward one node at a
 * time, filling the inherited message, response code, descriptive link key and raw message XML
 * fields, and building an attachment from the Attachments element. It stops at the end of the
 * CreateAttachmentResponseMessage element.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a response to a CreateAttachment operation.
	/// </summary>
	public class CreateAttachmentResponse : Response
	{		
		/// <summary>
		/// Holds only the last attachment parsed: if Attachments contains several, each one
		/// overwrites the one before.
		/// </summary>
		private Attachment attachment;

		private CreateAttachmentResponse()
		{
		}

		internal CreateAttachmentResponse(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			string responseClassString = reader.GetAttribute("ResponseClass");

			// A missing or empty ResponseClass attribute leaves responseClass unchanged.
			if(responseClassString != null && responseClassString.Length > 0)
			{
				responseClass = EnumUtil.ParseResponseClass(responseClassString);
			}

			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					message = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string value = reader.ReadString();
					responseCode = EnumUtil.ParseResponseCode(value);                    
				}
				else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					descriptiveLinkKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// ReadInnerXml keeps the element's child markup as a raw string instead of
					// parsing it.
					xmlMessage = reader.ReadInnerXml();
				}
				else if (reader.IsStartElement() && reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
                    // The inner loop scans the children of Attachments, so attachment elements are
                    // matched only inside that element.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "FileAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            attachment = new FileAttachment(reader);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            attachment = new ItemAttachment(reader);
                        }

                        // A self-closing Attachments element produces no EndElement node, so
                        // IsEmptyElement is also checked; otherwise the loop would read past it.
                        if (reader.LocalName == "Attachments" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }					
				}

				if (reader.LocalName == "CreateAttachmentResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// Break at the closing tag; a self-closing message element instead returns at
					// once, since no EndElement for it will follow.
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;					
					}
					else if(reader.IsEmptyElement)
					{
						return;
					}
				}

				reader.Read();
			}
		}

        /// <summary>
        /// Gets the attachment created by the CreateAttachment operation.
        /// </summary>
        public Attachment Attachment
		{
			get {return attachment;}
		}
	}
}
