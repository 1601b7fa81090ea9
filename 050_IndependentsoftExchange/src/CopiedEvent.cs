using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents information about copied objects. 
    /// </summary>
	public class CopiedEvent : Event
	{
		private DateTime timeStamp;
		private Id id;
		private FolderId parentFolderId;
		private Id oldId;
		private FolderId oldParentFolderId;

		public CopiedEvent()
		{
		}

		internal CopiedEvent(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Reads until the closing CopiedEvent tag, so the reader is left on that end tag for the
		/// caller. An empty CopiedEvent element returns at once and leaves every field at its
		/// default.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			// Child elements may come in any order; any element not matched below is stepped over
			// one node at a time.
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "Watermark" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					watermark = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "TimeStamp" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string value = reader.ReadString();
					// An absent TimeStamp leaves the field at DateTime.MinValue.
					timeStamp = Util.ParseDateTime(value);					
				}
				else if (reader.IsStartElement() && reader.LocalName == "FolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Id holds either a FolderId or an ItemId, whichever element appears; if both
					// appear, the later one wins.
					id = new FolderId(reader,"FolderId");					
				}
				else if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					id = new ItemId(reader,"ItemId");					
				}
				else if (reader.IsStartElement() && reader.LocalName == "ParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					parentFolderId = new FolderId(reader,"ParentFolderId");					
				}
				else if (reader.IsStartElement() && reader.LocalName == "OldFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// As with Id, OldId becomes a FolderId or an ItemId depending on which
					// old-identifier element is present.
					oldId = new FolderId(reader,"OldFolderId");					
				}
				else if (reader.IsStartElement() && reader.LocalName == "OldItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					oldId = new ItemId(reader,"OldItemId");					
				}
				else if (reader.IsStartElement() && reader.LocalName == "OldParentFolderId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					oldParentFolderId = new FolderId(reader,"OldParentFolderId");					
				}

				// The end check runs after the branches above so that a child parser leaving the
				// reader on a closing tag is still seen here.
				if (reader.LocalName == "CopiedEvent" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if (reader.NodeType == XmlNodeType.EndElement)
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

        /// <summary>
        /// Gets the time (in the Coordinated Universal Time [UTC] time zone) the event occurred.
        /// </summary>
        public DateTime TimeStamp
		{
			get{return timeStamp;}
		}

        /// <summary>
        /// Gets the identifier of the item or folder after the copy. 
        /// </summary>
        public Id Id
		{
			get{return id;}
		}

        /// <summary>
        /// Gets the identifier of the parent folder the item or folder was created in. 
        /// </summary>
        public FolderId ParentFolderId
		{
			get{return parentFolderId;}
		}

        /// <summary>
        /// Gets the identifier of the item or folder before the copy. 
        /// </summary>
        public Id OldId
		{
			get{return oldId;}
		}

        /// <summary>
        /// Gets the identifier of the parent folder the item or folder was created in before the copy occurred.
        /// </summary>
        public FolderId OldParentFolderId
		{
			get{return oldParentFolderId;}
		}
	}
}
