/*
 * Pairs one phone number with a list of attribution strings, read from a
 * PhoneNumberAttributedValue element in the types namespace. Parse hands the Value child to
 * PersonaPhoneNumber, which stops on the Value end tag. It gathers the text of each Attribution
 * inside Attributions with an inner loop, then continues until the closing
 * PhoneNumberAttributedValue tag.
 */
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{    
    public class PersonaPhoneNumberAttributedValue
    {	    
        private PersonaPhoneNumber value;
        /// <summary>
        /// The list is created up front, so Attributions is never null; it stays empty when the
        /// element has no Attributions child.
        /// </summary>
        private IList<string> attributions = new List<string>();

        public PersonaPhoneNumberAttributedValue()
        {

        }

        internal PersonaPhoneNumberAttributedValue(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {            
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Value" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    value = new PersonaPhoneNumber(reader, "Value");
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attributions" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    // The inner loop starts on the Attributions start tag itself, so a
                    // self-closing Attributions element ends the loop on the first pass with
                    // nothing added.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Attribution" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                        {
                            string attribution = reader.ReadString();
                            // Entries are appended in document order. Duplicates are kept, and an
                            // empty Attribution element adds an empty string.
                            attributions.Add(attribution);
                        }

                        if (reader.LocalName == "Attributions" && reader.NamespaceURI == Util.TYPE_NAMESPACE && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            // Breaking here leaves the reader on the Attributions end tag, and the
                            // outer loop's Read then moves past it.
                            break;
                        }

                        reader.Read();
                    }
                }
         
                // The end name is fixed, so parsing only stops correctly when the element is named
                // PhoneNumberAttributedValue.
                if (reader.LocalName == "PhoneNumberAttributedValue" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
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

        public PersonaPhoneNumber Value
        {
            get { return value; }
        }

        /// <summary>
        /// The getter returns the list itself, not a copy, so changes a caller makes show up in
        /// this object.
        /// </summary>
        public IList<string> Attributions
        {
            get { return attributions; }
        }
    }
}
