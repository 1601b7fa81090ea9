/*
 * Reads one attributed extended-property value from an Exchange Web Services XML stream that the
 * caller has positioned on its start tag. The Attribution strings found under its Attributions
 * child are collected in document order. Parse moves the shared reader forward until the closing
 * ExtendedPropertyAttributedValue tag, so the caller resumes right after this element.
 */
using Crestron.SimplSharp;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    public class ExtendedPropertyAttributedValue
    {
        private ExtendedProperty value;
        /// <summary>
        /// Starts empty and is only appended to by Parse, so Attributions never returns null, even
        /// when the XML has no Attributions child.
        /// </summary>
        private IList<string> attributions = new List<string>();

        public ExtendedPropertyAttributedValue()
        {
        }

        internal ExtendedPropertyAttributedValue(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Value" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                }
                else if (reader.IsStartElement() && reader.LocalName == "Attributions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Collects the text of every Attribution child until the Attributions end tag
                    // or a self-closing Attributions. For example,
                    // <Attributions><Attribution>a</Attribution><Attribution>b</Attribution></Attributions>
                    // yields ["a", "b"].
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Attribution" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            string att = reader.ReadString();
                            attributions.Add(att);
                        }

                        if (reader.LocalName == "Attributions" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                
                // An end tag ends the loop. A self-closing element returns at once because no end
                // tag will follow. Either way the reader stays on this element for the caller.
                if (reader.LocalName == "ExtendedPropertyAttributedValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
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
        }

        public ExtendedProperty Value
        {
            get { return value; }
        }

        public IList<string> Attributions
        {
            get { return attributions; }
        }
    }
}
