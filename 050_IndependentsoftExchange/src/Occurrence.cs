/*
 * Holds one occurrence of a recurring item: its item ID plus start, end and original start times,
 * read from an EWS types-namespace element. The internal constructor hands an XmlTextReader to
 * Parse. Parse walks forward node by node, filling fields from the child elements it recognises
 * until it reaches the end of the element named by startLocalName. Only ItemId can be changed
 * afterwards; the three times are read-only.
 */
namespace Independentsoft.Exchange
{
	using System;

	using System.Xml;
	
	/// <summary>
	/// Represents an Occurrence.
	/// </summary>
	public class Occurrence
	{
		private ItemId itemId;
		/// <summary>
		/// Stays default(DateTime), that is DateTime.MinValue, when the Start child is missing or
		/// the object came from a public constructor; the same holds for the two fields below.
		/// </summary>
		private DateTime startTime;
		private DateTime endTime;
		private DateTime originalStartTime;	
	
		public Occurrence()
		{

		}

		public Occurrence(ItemId itemId)
		{
			this.itemId = itemId;
		}

        internal Occurrence(XmlTextReader reader, string startLocalName)
        {
            Parse(reader, startLocalName);
        }

        /// <summary>
        /// Expects the reader on the enclosing element's start tag. It returns with the reader on
        /// that element's end tag, or still on the start tag if the element is empty.
        /// </summary>
        private void Parse(XmlTextReader reader, string startLocalName)
        {
            while(true)
			{       
                if(reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    itemId = new ItemId(reader, "ItemId");
                }
                else if(reader.IsStartElement() && reader.LocalName == "Start" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
                    // ReadString leaves the reader on the child's end tag, so the end-of-element
                    // check below does not match it and Read moves past it.
                    string val = reader.ReadString();
					startTime = Util.ParseDateTime(val);
				}
				else if(reader.IsStartElement() && reader.LocalName =="End" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{                    
					string val = reader.ReadString();
					endTime = Util.ParseDateTime(val);
				}
                else if (reader.IsStartElement() && reader.LocalName == "OriginalStart" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {                    
                    string val = reader.ReadString();
                    originalStartTime = Util.ParseDateTime(val);
                }

				// This runs after the child tests so that an empty enclosing element ends parsing
				// at once instead of reading on into the following siblings.
				if(reader.LocalName == startLocalName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{					
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						return;
					}
				}                

				reader.Read();
			}
        }
        
        public override string ToString()
        {
            // Falls back to the object's type name when no ItemId was parsed or set.
            if(itemId != null)
            {
                return itemId.ToString();
            }

            return base.ToString();
        }
        
        /// <summary>
        /// Gets or sets Item ID.
        /// </summary>
        public ItemId ItemId
        {
            get
            {
                return itemId;
            }
            set
            {
                itemId = value;
            }
        }

        /// <summary>
        /// Gets start time.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return startTime;
            }            
        }

        /// <summary>
        /// Gets end time.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                return endTime;
            }            
        }

        /// <summary>
        /// Gets original start time.
        /// </summary>
        public DateTime OriginalStartTime
        {
            get
            {
                return originalStartTime;
            }            
        }
	}
}
