/*
 * Pairs one postal address with a list of attribution strings, read from a
 * PostalAddressAttributedValue element in the types namespace. Parse hands the Value child to
 * PersonaPostalAddress, passing Value as its end name. It collects the text of each Attribution
 * inside Attributions with an inner loop, and stops at the closing PostalAddressAttributedValue
 * tag, or at once if that element is self-closing. Both properties are read-only, and Value is
 * null when no Value child was present.
 */
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{    
    public class PersonaPostalAddressAttributedValue
    {	    
        private PersonaPostalAddress value;
        /// <summary>
        /// This list is never null. It stays empty when there is no Attributions child or that
        /// child is self-closing, and the getter returns the list itself, so edits a caller makes
        /// change this object.
        /// </summary>
        private IList<string> attributions = new List<string>();

        public PersonaPostalAddressAttributedValue()
        {

        }

        internal PersonaPostalAddressAttributedValue(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {            
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Value" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    // PersonaPostalAddress stops on the Value end tag, so the outer loop resumes
                    // from there and its Read moves on.
                    value = new PersonaPostalAddress(reader, "Value");
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attributions" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    while (true)
                    {
                        // Each Attribution's text is appended in document order, duplicates and
                        // empty strings included.
                        if (reader.IsStartElement() && reader.LocalName == "Attribution" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                        {
                            string attribution = reader.ReadString();
                            attributions.Add(attribution);
                        }

                        // This test also fires on the opening Attributions tag when that element
                        // is self-closing, which ends the inner loop before any Read.
                        if (reader.LocalName == "Attributions" && reader.NamespaceURI == Util.TYPE_NAMESPACE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
         
                // The end name is fixed, so parsing only stops correctly when the element is named
                // PostalAddressAttributedValue.
                if (reader.LocalName == "PostalAddressAttributedValue" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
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

        public PersonaPostalAddress Value
        {
            get { return value; }
        }

        public IList<string> Attributions
        {
            get { return attributions; }
        }
    }
}
