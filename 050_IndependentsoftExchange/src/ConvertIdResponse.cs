/*
 * Parses one ConvertIdResponseMessage element. The reader must be on that element when the
 * constructor runs, and its ResponseClass attribute is read first. The loop then fills the status
 * fields inherited from Response and the alternate id, moving node by node until the element's end
 * tag. If several AlternateId elements appear, the last one read is kept.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
    public class ConvertIdResponse : Response
    {
        private AlternateId alternateId;

        private ConvertIdResponse()
        {
        }

        internal ConvertIdResponse(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            // Must run before the loop calls Read, because the attribute belongs to the starting
            // element.
            string attribute = reader.GetAttribute("ResponseClass");

            if (attribute != null && attribute.Length > 0)
            {
                responseClass = EnumUtil.ParseResponseClass(attribute);
            }

            while (true)
            {

                if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    this.message = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string code = reader.ReadString();
                    this.responseCode = EnumUtil.ParseResponseCode(code);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    this.descriptiveLinkKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // ReadInnerXml keeps the contents of MessageXml as raw markup rather than
                    // plain text.
                    this.xmlMessage = reader.ReadInnerXml();
                }
                else if (reader.IsStartElement() && reader.LocalName == "AlternateId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // AlternateId parses the element from the shared reader; the field stays null
                    // when the message has no AlternateId element.
                    this.alternateId = new AlternateId(reader);
                }

                // Tested on every pass, including right after a branch has consumed an element, so
                // a self-closing ConvertIdResponseMessage ends the loop at once.
                if (reader.LocalName == "ConvertIdResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                reader.Read();
            }

        }


        public AlternateId AlternateId
        {
            get { return alternateId; }
        }
    }
}
