/*
 * Reads one phone entry from a Phone element in the Exchange types namespace and exposes its parts
 * read-only. The internal constructor hands the reader to Parse. Parse walks forward node by node,
 * copies the text of the Position, OriginalPhoneString, PhoneString and Type children, and stops
 * on the Phone end tag or on an empty Phone element. The reader must therefore start at or inside
 * that Phone element, and it is left on that element's closing node.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
    public class PhoneEntity
    {
        private string originalPhone;
        private string phone;
        private string type;
        /// <summary>
        /// Stays Other when no Position child is read or when its text is empty, since an empty
        /// string is not passed to EnumUtil.ParsePosition.
        /// </summary>
        private Position position = Position.Other;

        public PhoneEntity()
        {

        }

        internal PhoneEntity(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Position" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string temp = reader.ReadString();
                    if (temp != null && temp.Length > 0)
                    {
                        position = EnumUtil.ParsePosition(temp);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "OriginalPhoneString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    originalPhone = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "PhoneString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    phone = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Type" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    type = reader.ReadString();
                }

                // This check runs after each node is handled. An empty Phone element ends the loop
                // at once, leaving every string null and position at Other.
                if (reader.LocalName == "Phone" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        break;
                    }
                }

                reader.Read();
            }
        }

        /// <summary>
        /// Prefers PhoneString, falls back to OriginalPhoneString, and otherwise returns object's
        /// default, the type's full name. An empty string still counts as present, because only
        /// null is tested.
        /// </summary>
        public override string ToString()
        {
            if (phone != null)
            {
                return phone;
            }
            else if (originalPhone != null)
            {
                return originalPhone;
            }
            else
            {
                return base.ToString();
            }
        }

        public Position Position
        {
            get { return position; }
        }

        public string OriginalPhone
        {
            get { return originalPhone; }
        }

        public string Phone
        {
            get { return phone; }
        }

        public string Type
        {
            get { return type; }
        }
    }
}
