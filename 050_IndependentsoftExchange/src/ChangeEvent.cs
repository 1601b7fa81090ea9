using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// The body shared by the created, deleted, free/busy-changed and status notifications: the watermark.
	/// </summary>
	public abstract class ChangeEvent : Event
	{
		internal ChangeEvent(XmlTextReader reader, string elementName)
		{
			Parse(reader, elementName);
		}

		/// <summary>
		/// Reads child elements until the event's end tag; the watermark goes to the field
		/// inherited from Event.
		/// </summary>
		private void Parse(XmlTextReader reader, string elementName)
		{										
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "Watermark" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					watermark = reader.ReadString();
				}

				if(reader.LocalName == elementName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
	}
}
