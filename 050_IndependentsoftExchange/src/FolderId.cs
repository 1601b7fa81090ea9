/*
 * Identifies a folder by id and change key. The values are read from an XML element's attributes
 * and written back as a self-closing element whose name the caller chooses.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
    public class FolderId : Id
    {
        public FolderId()
        { 
        }

        public FolderId(string id)
        {
           this.id = id;
        }

        public FolderId(string id, string changeKey) 
        {
            this.id = id; 
            this.changeKey = changeKey;
        }

        internal FolderId(XmlTextReader reader, string startLocalName)
        {
            Parse(reader, startLocalName);
        }

        private void Parse(XmlTextReader reader, string startLocalName)
        {
            // Attributes are read first, while the reader is still on the start element. The loop
            // then moves to that element's end tag, skipping any children, or returns at once for
            // a self-closing element.
            id = reader.GetAttribute("Id");
            changeKey = reader.GetAttribute("ChangeKey");

            while (true)
            {
                if (reader.LocalName == startLocalName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

        internal virtual string ToXml()
        {
            return ToXml("t:FolderId");
        }

        /// <summary>
        /// Each attribute is added only when non-null. For example, id "A" with no change key gives
        /// &lt;t:FolderId Id="A"/&gt;, and with neither set the result is just &lt;t:FolderId/&gt;.
        /// </summary>
        internal string ToXml(string localName)
        {
            string attributes = "";

            if (id != null)
            {
                attributes += " Id=\"" + id + "\"";
            }

            if (changeKey != null)
            {
                attributes += " ChangeKey=\"" + changeKey + "\"";
            }

            string xml = "<" + localName + attributes + "/>";

            return xml;
        }

        /// <summary>
        /// Returns the raw id when set; otherwise falls back to the object default, the type name.
        /// </summary>
        public override string ToString()
        {
            if (id != null)
            {
                return this.Id;                
            }

            return base.ToString();
        }

        public virtual string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
    }
}
