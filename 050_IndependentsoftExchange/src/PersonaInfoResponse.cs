/*
 * Reads one response element in the messages namespace into a Response, filling the inherited
 * status fields and a Persona payload. Parse first takes the ResponseClass attribute. It then
 * scans the child nodes until the closing tag named by startLocalName, sending MessageText,
 * ResponseCode, DescriptiveLinkKey, MessageXml and Persona to their fields. The parameterless
 * constructor is private, so outside this class an instance can only be built through the internal
 * reader constructor, which leaves it already parsed.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
    public class PersonaInfoResponse : Response
    {		
	    private Persona persona;

        private PersonaInfoResponse()
        {

        }

        internal PersonaInfoResponse(XmlTextReader reader, string startLocalName)
        {
            Parse(reader, startLocalName);
        }

        private void Parse(XmlTextReader reader, string localName)
        {            
            // The attribute is read before the loop because the first Read moves the reader off
            // the start element that carries it. A missing or empty attribute leaves responseClass
            // at its default.
            string attributeValue = reader.GetAttribute("ResponseClass");            

            if (attributeValue != null && attributeValue.Length > 0)
            {
                responseClass = EnumUtil.ParseResponseClass(attributeValue);                
            }
            
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == Util.MESSAGE_NAMESPACE)
                {
                    message = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == Util.MESSAGE_NAMESPACE)
                {
                    string responseCodeString = reader.ReadString();                
                    responseCode = EnumUtil.ParseResponseCode(responseCodeString);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == Util.MESSAGE_NAMESPACE)
                {
                    descriptiveLinkKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == Util.MESSAGE_NAMESPACE)
                {
                    // ReadInnerXml keeps the child markup of MessageXml as a raw string instead of
                    // parsing it, and moves the reader past that element.
                    xmlMessage = reader.ReadInnerXml();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Persona" && reader.NamespaceURI == Util.MESSAGE_NAMESPACE)
                {
                    // Persona is handed the messages namespace, the same one its start tag was
                    // matched in.
                    persona = new Persona(reader, Util.MESSAGE_NAMESPACE);
                }

                // Both exits end Parse. An end tag breaks out of the loop and a self-closing start
                // tag returns, and either way the reader is left on the localName tag.
                if (reader.LocalName == localName && reader.NamespaceURI == Util.MESSAGE_NAMESPACE)
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

                reader.Read();
            }
        }

        /// <summary>
        /// This is null when the response held no Persona element, for example when only
        /// MessageText and ResponseCode were present.
        /// </summary>
        public Persona Persona
        {
            get
            {
                return persona;
            }
        }
    }
}
