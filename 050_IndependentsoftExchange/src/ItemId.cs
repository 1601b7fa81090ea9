using System;
using System.Xml;


namespace Independentsoft.Exchange
{
    /// <summary>
    /// An item's unique identifier.
    /// </summary>
    public class ItemId : Id
    {
        /// <summary>
        /// Initiates a new instance of the <see cref="ItemId"/> class.
        /// </summary>
        public ItemId()
		{
		}

		
		/// <summary>
        /// Initiates a new instance of the <see cref="ItemId"/> class.
        /// </summary>
		/// <param name="id">The unique mailbox identifier associated with the item.</param>
		public ItemId(String id)
		{
			this.id = id;
		}
		
		
		/// <summary>
        /// Initiates a new instance of the <see cref="ItemId"/> class.
        /// </summary>
		/// <param name="id">The unique mailbox identifier associated with the item.</param>
		/// <param name="changeKey">The change key associated with the item. The change key indicates the state of the item from which you retrieved the unique identifier.</param>
		public ItemId(String id, String changeKey)
		{
			this.id = id;
			this.changeKey = changeKey;
		}
                
        /// <summary>
        /// Expects the reader to be positioned on the identifier's start element, because the
        /// attributes are read before the reader moves.
        /// </summary>
        internal ItemId(XmlTextReader reader, String startLocalName)
		{
			Parse(reader, startLocalName);
		}
		
		private void Parse(XmlTextReader reader, String startLocalName)
		{
			// GetAttribute returns null for a missing attribute, and null makes ToXml leave that
			// attribute out.
			id = reader.GetAttribute("Id");
			changeKey = reader.GetAttribute("ChangeKey");
			
			while (true)
			{
				// Reads forward until the end tag of startLocalName in the types namespace. An
				// empty element ends the loop right away, since it has no end tag. The reader is
				// left on that node.
				if (reader.LocalName == startLocalName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement)
					{
						// The Read call is not reached here, so the caller stays on the empty
						// element, just as the break leaves it on the end tag.
						return;
					}
				}

				reader.Read();
			}
		}


        internal virtual String ToXml()
		{
			return ToXml("t:ItemId");
		}


        /// <summary>
        /// Writes a self-closing element with only the attributes that are not null. For example,
        /// id "A1" and changeKey "K" give &lt;t:ItemId Id="A1" ChangeKey="K"/&gt;. The values are
        /// inserted without XML escaping.
        /// </summary>
        internal String ToXml(String localName)
		{
			String xml = "";

			if (id != null)
			{
				xml += " Id=\"" + id + "\"";
			}
			
			if (changeKey != null)
			{
				xml += " ChangeKey=\"" + changeKey + "\"";
			}

			String elementXml = "<" + localName + xml + "/>";
			return elementXml;
		}
		
		
        public override String ToString()
		{
			if (id != null)
			{
				// Falls back to the default type name when no id is set.
				return Id;
			}
			else
			{
				return base.ToString();
			}
		}
		
		
		/// <summary>The unique mailbox identifier associated with the item.</summary>
		public String Id 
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
