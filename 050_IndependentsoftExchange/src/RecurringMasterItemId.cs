using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Specifies properties for the recurring master of a calendar item or meeting request that is being added to the public folder.
    /// </summary>
    public class RecurringMasterItemId: ItemId
    {
        /// <summary>
        /// Initializes RecurringMasterItemId class.
        /// </summary>
        public RecurringMasterItemId()
        {
        }

        /// <summary>
        /// Initializes RecurringMasterItemId class with the specified item Id.
        /// </summary>
        /// <param name="id">The item identifier.</param>
        public RecurringMasterItemId(string id)
        {
            this.id = id;
        }

        /// <summary>
        /// Initializes RecurringMasterItemId class with the specified Id and change key.
        /// </summary>
        /// <param name="id">The item identifier.</param>
        /// <param name="changeKey">The change key.</param>
        public RecurringMasterItemId(string id, string changeKey)
        {
            this.id        = id;
            this.changeKey = changeKey;
        }

        /// <summary>
        /// Id and ChangeKey come from attributes of the start element, so they have to be read
        /// before the loop moves the reader.
        /// </summary>
        internal RecurringMasterItemId(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            id = reader.GetAttribute("OccurrenceId") ?? reader.GetAttribute("Id");
            changeKey = reader.GetAttribute("ChangeKey");

            while (true)
            {
                // A self-closing element returns right away; otherwise the loop reads on until the
                // matching end tag, skipping any content.
                if (reader.LocalName == "RecurringMasterItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
        /// The id is written as the OccurrenceId attribute, not Id, and each attribute is left out
        /// when null; with neither set the output is a bare empty element.
        /// </summary>
        internal override string ToXml()
        {
            string changeKeyString = "";
            if (id != null)
            {
                // Values are joined in without escaping, so any quote or ampersand in an id passes
                // into the XML unchanged.
                changeKeyString = " OccurrenceId=\"" + id + "\"";
            }
            if (changeKey != null)
            {
                changeKeyString += " ChangeKey=\"" + changeKey + "\"";
            }
            string xml = "<t:RecurringMasterItemId" + changeKeyString + "/>";
            return xml;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>The RecurringMasterItemId identifier if this is valid or else base ToString method</returns>
        public override string ToString()
        {
            // Falls back to the type name when no id is set.
            if (id != null)
            {
                return Id;
            }
            return base.ToString();
        }
    }
}
