using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// The body shared by the created, deleted, free/busy-changed and status notifications: watermark, time
	/// stamp, the item or folder id and its parent folder.
	/// </summary>
	public abstract class ChangeEvent : Event
	{
		private DateTime timeStamp;
		private Id id;
		private FolderId parentFolderId;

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
				else if(reader.IsStartElement() && reader.LocalName == "TimeStamp" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string dateTimeString = reader.ReadString();
					timeStamp = Util.ParseDateTime(dateTimeString);
				}
				else if(reader.IsStartElement() && reader.LocalName == "FolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Id is a folder or an item id depending on which element arrives; a later one
					// replaces an earlier one.
					id = new FolderId(reader, "FolderId");
				}
				else if(reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					id = new ItemId(reader, "ItemId");
				}
				else if(reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					parentFolderId = new FolderId(reader, "ParentFolderId");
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

		public DateTime TimeStamp
		{
			get
			{
				return timeStamp;
			}		
		}

		public Id Id
		{
			get
			{
				return id;
			}		
		}

		public FolderId ParentFolderId
		{
			get
			{
				return parentFolderId;
			}		
		}
	}
}
