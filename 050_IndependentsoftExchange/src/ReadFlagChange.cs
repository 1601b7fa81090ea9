/*
 * Builds a read-state change from an XML reader. The internal constructor hands the reader to
 * Parse, which walks the nodes until the closing ReadFlagChange element and picks up the item id
 * and the IsRead flag from the type namespace. The public constructor leaves both fields unset, so
 * ItemId is null and IsRead is false.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a change in read state.
    /// </summary>
    public class ReadFlagChange
    {
        private ItemId itemId;
        private bool isRead;
        
        /// <summary>
        /// Initialize a new instance of the ReadFlagChange object.
        /// </summary>
        public ReadFlagChange() 
        {
        }

        internal ReadFlagChange(XmlTextReader reader) 
        {
            Parse(reader);
        }

        /// <summary>
        /// The reader must sit at or before the ReadFlagChange element. The loop moves forward one
        /// node per pass and skips nodes it does not recognise.
        /// </summary>
        private void Parse(XmlTextReader reader) 
        {    
            while(true) 
            {				
                if(reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == Message.TypeNamespace)
                {			
                    itemId = new ItemId(reader, "ItemId");
                }	
                else if(reader.IsStartElement() && reader.LocalName == "IsRead" && reader.NamespaceURI == Message.TypeNamespace)
                {							
                    string val = reader.ReadString();

                    // Empty IsRead text leaves isRead false. bool.Parse throws FormatException for
                    // any text other than true or false, in any letter case.
                    if(val != null && val.Length > 0)
                    {
                        isRead = bool.Parse(val);
                    }
                }

                if(reader.LocalName == "ReadFlagChange" && reader.NamespaceURI == Message.TypeNamespace)
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
				        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        // A self-closing ReadFlagChange has no end tag, so returning here keeps
                        // the loop from reading past it into the parent.
                        return;
                    }
			    }
			
                reader.Read();
            }
        }

        /// <summary>
        /// Item id.
        /// </summary>
        public ItemId ItemId
        {
            get
            {
                return itemId;
            }
        }

        /// <summary>
        /// Specifies whether or not the message has been read.
        /// </summary>
        public bool IsRead
        {
            get
            {
                return isRead;
            }
        }
    }
}
