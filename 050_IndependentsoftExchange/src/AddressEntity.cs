/*
 * Holds one address entity read from Exchange XML: a Position and the Address text. Parse starts
 * at the AddressEntity start tag and reads the two known children. It stops at the matching end
 * tag, or returns at once for an empty element. Position stays Other when the Position child is
 * absent or empty.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	public class AddressEntity
	{
		private string address;
		private Position position = Independentsoft.Exchange.Position.Other;

		public AddressEntity()
		{
		}

		internal AddressEntity(XmlTextReader reader)
		{ 		
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while (true)
			{				
				if (reader.IsStartElement() && reader.LocalName == "Position" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					string item = reader.ReadString();
					
					if (item != null && item.Length > 0)
					{
						position = EnumUtil.ParsePosition(item);
					}
				}	
				else if (reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types") 
				{					
					address = reader.ReadString();
				}
				
				if (reader.LocalName == "AddressEntity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
		/// With no address read, this falls back to object.ToString, which gives the type's full
		/// name.
		/// </summary>
		public override string ToString()
		{
			if (address != null)
			{
				return address;
			}

			return base.ToString();
		}

		public Position Position
		{
			get
			{
				return position;
			}
		}

		public string Address
		{
			get
			{
				return address;
			}
		}
	}
}
