namespace Independentsoft.Exchange
{
	using System;
	using System.Xml;

	/// <summary>
	/// Represents an occurrence item ID.
	/// </summary>
	public class OccurrenceItemId : ItemId
	{
        /// <summary>
        /// A value of -1 means no index was given, and InstanceIndex is then left out of the XML.
        /// </summary>
        private int index = -1;
        
        /// <summary>
        /// Inititializes a new instance of the OccurrenceItemId class.
        /// </summary>
        public OccurrenceItemId()
        {
        }

        /// <summary>
        /// Inititializes a new instance of the OccurrenceItemId class with the specified ID.
        /// </summary>
        /// <param name="id">An ID.</param>
        public OccurrenceItemId(string id)
        {
            this.id = id;
        }

        /// <summary>
        /// Inititializes a new instance of the OccurrenceItemId class with the specified ID and change key.
        /// </summary>
        /// <param name="id">An ID.</param>
        /// <param name="changeKey">A change key.</param>
        public OccurrenceItemId(string id, string changeKey)
        {
            this.id = id;
            this.changeKey = changeKey;
        }

        /// <summary>
        /// Inititializes a new instance of the OccurrenceItemId class with the specified ID and index.
        /// </summary>
        /// <param name="id">An ID.</param>
        /// <param name="index">An index.</param>
        public OccurrenceItemId(string id, int index)
        {
            this.id = id;
            this.index = index;
        }

        /// <summary>
        /// Inititializes a new instance of the OccurrenceItemId class with the specified ID, change key and index.
        /// </summary>
        /// <param name="id">An ID.</param>
        /// <param name="changeKey">A change key.</param>
        /// <param name="index">An index.</param>
        public OccurrenceItemId(string id, string changeKey, int index)
        {
            this.id = id;
            this.changeKey = changeKey;
            this.index = index;
        }

        internal OccurrenceItemId(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// Only the RecurringMasterId, ChangeKey and InstanceIndex attributes of the start tag are read; the loop just skips
        /// forward to the end of the element.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            id = reader.GetAttribute("RecurringMasterId");
            changeKey = reader.GetAttribute("ChangeKey");

            string instanceIndex = reader.GetAttribute("InstanceIndex");

            if (instanceIndex != null)
            {
                index = XmlConvert.ToInt32(instanceIndex);
            }
                        
            while (true)
            {                
                if (reader.LocalName == "OccurrenceItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
        /// The id is written as RecurringMasterId, not Id. For example, id "A", no change key and
        /// index 2 give &lt;t:OccurrenceItemId RecurringMasterId="A" InstanceIndex="2"/&gt;.
        /// </summary>
        internal override string ToXml()
        {
            string attributesValue = "";

            if (id != null)
            {
                // Attribute values are concatenated without escaping.
                attributesValue += " RecurringMasterId=\"" + id + "\"";
            }
            if (changeKey != null)
            {
                attributesValue += " ChangeKey=\"" + changeKey + "\"";
            }
            // Index 0 is written; only negative values leave InstanceIndex out.
            if (index > -1)
            {
                attributesValue += " InstanceIndex=\"" + index + "\"";
            }

            string xml = "<t:OccurrenceItemId" + attributesValue + "/>";

            return xml;
        }

        public override string ToString()
        {            
            if(id != null)
            {
                return this.Id;
            }
            
            return base.ToString();
        }
        
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }
	}
	    	
}
