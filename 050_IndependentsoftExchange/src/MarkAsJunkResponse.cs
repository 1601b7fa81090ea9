/*
 * Builds a MarkAsJunk response from a reader that must already sit on the
 * MarkAsJunkResponseMessage element, because the ResponseClass attribute is read from the current
 * node before any advance. The parse loop then walks forward node by node. It stores the message
 * text, response code, link key and raw message XML in inherited fields, and the moved item's Id
 * and ChangeKey in movedItemId. It stops at the element's end tag, or at once if the element is
 * empty.
 */
#region Using Directives

using System.Xml;

#endregion

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a response to the MarkAsJunk operation.
    /// </summary>
	public class MarkAsJunkResponse : Response
    {
        private const string MessagesNamespace = "http://schemas.microsoft.com/exchange/services/2006/messages";

        /// <summary>
        /// Remains null unless a MovedItemId element appears inside the response message.
        /// </summary>
        private ItemId movedItemId;

        private MarkAsJunkResponse()
        {           
        }

        internal MarkAsJunkResponse(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            string responseClass = reader.GetAttribute("ResponseClass");

            // A missing or empty attribute leaves the inherited responseClass at its default.
            if (responseClass != null && responseClass.Length > 0)
            {
                this.responseClass = EnumUtil.ParseResponseClass(responseClass);
            }

            do
            {
                if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == MessagesNamespace)
                {
                    this.message = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == MessagesNamespace)
                {
                    string value = reader.ReadString();
                    this.responseCode = EnumUtil.ParseResponseCode(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == MessagesNamespace)
                {
                    this.descriptiveLinkKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == MessagesNamespace)
                {
                    // ReadInnerXml keeps the child markup of MessageXml as a string rather than
                    // only its text.
                    this.xmlMessage =reader.ReadInnerXml();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MovedItemId" && reader.NamespaceURI == MessagesNamespace)
                {
                    movedItemId = new ItemId();
                    movedItemId.id = reader.GetAttribute("Id");
                    movedItemId.changeKey = reader.GetAttribute("ChangeKey");
                }

                // Checked on every node, including the starting one. An empty start element
                // returns before any Read, and the end tag exits the loop with the reader left on
                // that end tag.
                if (reader.LocalName == "MarkAsJunkResponseMessage" && reader.NamespaceURI == MessagesNamespace)
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

                reader.Read();
            }
            while (true);
        }

        /// <summary>
        /// Specifies the ItemId of the message after it is moved to the junk or not junk email folder.
        /// </summary>
        public ItemId MovedItemId
        {
            get
            {
                return movedItemId;
            }
        }
    }
}
