/*
 * Base class for parsed service responses, holding the status fields every response message
 * shares. The reader-based constructor parses a generic reply. It takes ResponseClass from the
 * element the reader is on, and also from any nested ResponseMessage element. It then reads the
 * message text, response code, descriptive link key and raw MessageXml until the end of the
 * element whose local name the caller passes. Subclasses use the parameterless constructor, run
 * their own parse and assign these internal fields directly.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	public class Response
	{
        internal ResponseClass responseClass;
        internal ResponseCode responseCode;
        internal string message;
        internal string xmlMessage;
        internal string descriptiveLinkKey;
        internal ServerVersionInfo serverVersionInfo;

		internal Response()
		{
		}

        /// <summary>
        /// startLocalName is the local name, in the messages namespace, of the element whose end
        /// stops parsing; the reader is expected to be on that element when this is called.
        /// </summary>
        internal Response(XmlTextReader reader, string startLocalName)
        {  
            Parse(reader, startLocalName);
        }

		private void Parse(XmlTextReader reader, string startLocalName)
		{
            string attribute = reader.GetAttribute("ResponseClass");

            if (attribute != null && attribute.Length > 0)
            {
                responseClass = EnumUtil.ParseResponseClass(attribute);
            }

            while (true)
            {
                // A ResponseClass on a nested ResponseMessage element replaces the one read from
                // the starting element, because the later assignment wins.
                if (reader.IsStartElement() && reader.LocalName == "ResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    attribute = reader.GetAttribute("ResponseClass");

                    if (attribute != null && attribute.Length > 0)
                    {
                        responseClass = EnumUtil.ParseResponseClass(attribute);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    message = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string code = reader.ReadString();
                    responseCode = EnumUtil.ParseResponseCode(code);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    descriptiveLinkKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    xmlMessage = reader.ReadInnerXml();
                }

                // IsEmptyElement lets a self-closing starting element end parsing on the first
                // pass.
                if (reader.LocalName == startLocalName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }
    
                reader.Read();
            } 
		}

        public ResponseClass ResponseClass
        {
            get { return responseClass; }
        }

        public ResponseCode ResponseCode
        {
            get { return responseCode; }
        }

        public string Message
        {
            get { return message; }
        }

        public string XmlMessage
        {
            get { return xmlMessage; }
        }

        public string DescriptiveLinkKey
        {
            get { return descriptiveLinkKey; }
        }

        public ServerVersionInfo ServerVersionInfo
        {
            get { return serverVersionInfo; }
            // The only settable member. Parse does not read version info, so it stays null until
            // it is assigned through this setter.
            set { this.serverVersionInfo = value; }
        }
    }
}
