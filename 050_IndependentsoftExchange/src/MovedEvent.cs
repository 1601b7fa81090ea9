/*
 * Represents a move notification parsed from an XML response: the object's new id and parent
 * folder, and its old id and old parent folder. Parse reads forward from the reader's position,
 * sets the inherited watermark and each field from elements in the types namespace, and stops on
 * the closing MovedEvent tag.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class MovedEvent : Event
	{
		private DateTime timeStamp;
		/// <summary>
		/// Holds a FolderId or an ItemId, depending on which element arrives. The last one read
		/// wins.
		/// </summary>
		private Id id;
		private FolderId parentFolderId;
		/// <summary>
		/// The old id follows the same rule: OldFolderId is read as a FolderId and OldItemId as an
		/// ItemId.
		/// </summary>
		private Id oldId;
		private FolderId oldParentFolderId;

		public MovedEvent()
		{		
		}

		internal MovedEvent(XmlTextReader reader)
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
				else if(reader.IsStartElement() && reader.LocalName == "OldFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					oldId = new FolderId(reader, "OldFolderId");
				}	
				else if(reader.IsStartElement() && reader.LocalName == "OldItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					oldId = new ItemId(reader, "OldItemId");
				}
				else if(reader.IsStartElement() && reader.LocalName == "OldParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					oldParentFolderId = new FolderId(reader, "OldParentFolderId");
				}

				// When the reader starts on an empty MovedEvent element, Parse returns at once.
				// Otherwise the loop breaks on the end tag and leaves the reader there for the
				// caller.
				if(reader.LocalName == "MovedEvent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
				
				// Unmatched nodes are stepped over one at a time, so unknown children do not stop
				// parsing.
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

		public Id OldId
		{
			get
			{
				return oldId;
			}		
		}

		public FolderId OldParentFolderId
		{
			get
			{
				return oldParentFolderId;
			}		
		}
	}
}
