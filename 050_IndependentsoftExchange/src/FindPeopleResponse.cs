/*
 * Builds a people-search response from an XmlTextReader already positioned on the
 * FindPeopleResponse start element, reading status fields, a total count and a list of Persona
 * objects. Parse reads the ResponseClass attribute from that start node, then walks forward node
 * by node, handing each known messages-namespace child to its handler. It stops on the response's
 * end tag, or at once if the element is self-closing. The reader is shared with the caller and is
 * left on the response's closing node.
 */
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    public class FindPeopleResponse : Response
    {
        /// <summary>
        /// Stays 0 when TotalNumberOfPeopleInView is missing or empty.
        /// </summary>
        int totalNumberOfPeopleInView;
        IList<Persona> personas = new List<Persona>();

        private FindPeopleResponse()
        {
        }

        internal FindPeopleResponse(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            // GetAttribute reads from the current node, so this must run before the reader moves
            // off the start element.
            string responseClass = reader.GetAttribute("ResponseClass");

            if (responseClass != null && responseClass.Length > 0)
            {
                base.responseClass = EnumUtil.ParseResponseClass(responseClass);
            }

            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    base.message = reader.ReadString();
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
                    xmlMessage = reader.ReadInnerXml();
                }
                else if (reader.IsStartElement() && reader.LocalName == "TotalNumberOfPeopleInView" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string value = reader.ReadString();
                    // int.Parse throws on non-numeric or out-of-range text. For example, "25"
                    // gives 25, while empty text is skipped and the count stays 0.
                    if (value != null && value.Length > 0)
                    {
                        totalNumberOfPeopleInView = int.Parse(value);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "People" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // Each types-namespace Persona inside People is parsed with the types
                    // namespace passed in and appended in document order; the loop ends on the
                    // People end tag or a self-closing <People/>.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Persona" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Persona persona = new Persona(reader,"http://schemas.microsoft.com/exchange/services/2006/types");
                            personas.Add(persona);
                        }

                        if (reader.LocalName == "People" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }

                // Both branches leave the loop: the end tag ends a populated response, and
                // IsEmptyElement handles <FindPeopleResponse/>, which has no end tag to wait for.
                if (reader.LocalName == "FindPeopleResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement == true)
                    {
                        return;
                    }
                }

                reader.Read();
            }
        }

        public int TotalNumberOfPeopleInView
        {
            get
            {
                return totalNumberOfPeopleInView;
            }
        }

        public IList<Persona> Personas
        {
            get
            {
                return personas;
            }
        }
    }
}
