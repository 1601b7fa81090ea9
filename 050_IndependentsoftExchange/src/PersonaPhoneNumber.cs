/*
 * Holds a phone number and its type string, read from the Number and Type children of the
 * types-namespace element that startLocalName names. Parse stops on that element's end tag, or at
 * once if the element is self-closing, and both properties are read-only.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{    
    public class PersonaPhoneNumber
    {
	    private string number;
	    private string type;
	    
        public PersonaPhoneNumber()
        {

        }

        /// <summary>
        /// startLocalName is the name of the wrapping element, such as Value when
        /// PersonaPhoneNumberAttributedValue builds this object, so one class can read any element
        /// with this content.
        /// </summary>
        internal PersonaPhoneNumber(XmlTextReader reader, string startLocalName)
        {
            Parse(reader, startLocalName);
        }

        private void Parse(XmlTextReader reader, string startLocalName)
        {            
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Number" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    number = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Type" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    type = reader.ReadString();
                }

                // Matching on startLocalName rather than on a fixed name lets parsing stop at the
                // right closing tag, whatever the wrapper is called.
                if (reader.LocalName == startLocalName && reader.NamespaceURI == Util.TYPE_NAMESPACE)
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

        public string Number
        {
            get
            {
                return number;
            }
        }

        public string Type
        {
            get
            {
                return type;
            }
        }
    }
}
