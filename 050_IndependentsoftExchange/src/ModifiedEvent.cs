/*
 * Represents a modification notification for a folder or item, parsed from an XML response. Parse
 * fills the inherited watermark, the timestamp, the changed object's id, its parent folder id and
 * an unread count, and stops on the closing ModifiedEvent tag.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class ModifiedEvent : Event
	{
		private DateTime timeStamp;
		/// <summary>
		/// Typed as Id so it can hold either a FolderId or an ItemId. If both elements appear, the
		/// one read later wins.
		/// </summary>
		private Id id;
		private FolderId parentFolderId;		
		private int unreadCount;

		public ModifiedEvent()
		{		
		}

		internal ModifiedEvent(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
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
				else if(reader.IsStartElement() && reader.LocalName == "UnreadCount" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// An empty or missing UnreadCount leaves 0. Non-numeric text makes Int32.Parse
					// throw FormatException, and a value outside the Int32 range throws
					// OverflowException.
					string item = reader.ReadString();

					if (item != null && item.Length > 0)
					{
						unreadCount = Int32.Parse(item);
					}					
				}

				// When the reader starts on an empty ModifiedEvent element, Parse returns at once
				// and every field keeps its default.
				if(reader.LocalName == "ModifiedEvent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

		public int UnreadCount
		{
			get
			{
				return unreadCount;
			}		
		}
	}
}
