/*
 * Builds an upload-items result from a response message element. The reader constructor expects a
 * reader already on the UploadItemsResponseMessage start tag. It reads that tag's ResponseClass
 * attribute, then walks forward to fill the status fields inherited from Response and the new
 * item's identifier. Parsing consumes the reader up to that element's end tag, so the caller
 * continues from there.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents upload items response.
	/// </summary>
	public class UploadItemsResponse : Response
	{
		/// <summary>
		/// Stays null when the response carries no ItemId element, as in an error response.
		/// </summary>
		private ItemId itemId;

        /// <summary>
        /// Private, so outside this class an instance can only be created from a reader.
        /// </summary>
        private UploadItemsResponse()
        {
        }

        internal UploadItemsResponse(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            // Read before the loop moves the reader, since the attribute belongs to the current
            // start tag; a missing or empty attribute leaves responseClass at its inherited value.
            string responseClassString = reader.GetAttribute("ResponseClass");

            if (responseClassString != null && responseClassString.Length > 0)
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
                    string responseCodeString = reader.ReadString();

                    responseCode = EnumUtil.ParseResponseCode(responseCodeString);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    descriptiveLinkKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // MessageXml keeps its inner markup as a string, not just its text content.
                    xmlMessage = reader.ReadInnerXml();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // ItemId is matched here in the messages namespace; the id and change key come
                    // from its attributes, and either is null if that attribute is absent.
                    itemId = new ItemId();
                    itemId.id = reader.GetAttribute("Id");
                    itemId.changeKey = reader.GetAttribute("ChangeKey");
                }

                // The loop ends on this element's end tag, or at once if its start tag was
                // self-closing, since then no end tag follows.
                if (reader.LocalName == "UploadItemsResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    if (reader.IsEmptyElement == true)
                    {
                        break;
                    }
                }

                // ReadString leaves the reader on the child's end tag, so this step moves past it
                // before the next node is tested.
                reader.Read();
            }
        }

		/// <summary>
		/// Gets the unique identifier and change key for an item.
		/// </summary>
		public ItemId ItemId 
		{
            get
            {
                return itemId;
            }
		}
	}
}
