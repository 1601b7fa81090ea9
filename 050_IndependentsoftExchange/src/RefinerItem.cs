using System;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Specifies refiner item.
    /// </summary>
    public class RefinerItem
    {
        private string name;
        private string value;
        private int count;
        private string token;

        /// <summary>
        /// Initializes a RefinerItem class.
        /// </summary>
        public RefinerItem()
        {
        }

        /// <summary>
        /// The reader is expected on the opening Refiner element and is left on its end tag.
        /// </summary>
        internal RefinerItem(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Name" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    name = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Value" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    value = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Count" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string countString = reader.ReadString();
                    if (countString != null && countString.Length > 0)
                    {
                        // Unlike the other parsers in these files, this parse uses the current
                        // culture; a missing or empty Count leaves it at 0.
                        count = Int32.Parse(countString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Token" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    token = reader.ReadString();
                }

                // The loop ends on the Refiner element, not RefinerItem, so the reader must start
                // inside a Refiner element.
                if (reader.LocalName == "Refiner" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>The name if this is valid or else base ToString method</returns>
        public override string ToString()
        {
            if (name != null)
            {
                return name;
            }
            return base.ToString();
        }

        /// <summary>
        /// Gets the name for the refiner.
        /// </summary>
        public string Name
        {
            get{ return name;}
        }

        /// <summary>
        /// Gets the value for refinement entry.
        /// </summary>
        public string Value
        {
            get{ return value;}
        }

        /// <summary>
        /// Gets the number of items that contain the property value specified in Value.
        /// </summary>
        public int Count
        {
            get{ return count;}
        }

        /// <summary>
        /// Gets the token that the client can use to request a narrowed search based on the refiner item it is associated with.
        /// </summary>
        public string Token
        {
            get{ return token;}
        }
    }
}
