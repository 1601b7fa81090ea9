/*
 * Holds an attachment id plus the id and change key of its root item. Values are set through the
 * constructors and properties, or read from an XML reader positioned on an AttachmentId element.
 */
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents id of attachment.
	/// </summary>
	public class AttachmentId
	{
		private string id;
		private string rootItemId;
		private string rootItemChangeKey;

		public AttachmentId()
		{
		}

		public AttachmentId(string id)
		{
			this.id = id;
		}

		public AttachmentId(string id, string rootItemId)
		{
			this.id = id;
			this.rootItemId = rootItemId;
		}

		public AttachmentId(string id, string rootItemId, string rootItemChangeKey)
		{
			this.id = id;
			this.rootItemId = rootItemId;
			this.rootItemChangeKey = rootItemChangeKey;
		}

		internal AttachmentId(System.Xml.XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(System.Xml.XmlTextReader reader)
		{
			// Attributes must be read while the reader still stands on the start tag; once Read
			// moves on, they can no longer be reached.
			id = reader.GetAttribute("Id");
			rootItemId = reader.GetAttribute("RootItemId");
			rootItemChangeKey = reader.GetAttribute("RootItemChangeKey");

			while(true)
			{
				// Exits on the end tag, or at once for an empty element, so the reader is left on
				// the AttachmentId element for the caller.
				if(reader.LocalName == "AttachmentId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == System.Xml.XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						break;
					}
				}

				reader.Read();
			}
		}		

		public override string ToString()
		{
			if(id != null)
			{
				return id;
			}

			return base.ToString();
		}

		public string Id
		{
			get{return id;}
			set{id = value;}
		}

		public string RootItemId
		{
			get{return rootItemId;}
			set{rootItemId = value;}
		}

		public string RootItemChangeKey
		{
			get{return rootItemChangeKey;}
			set{rootItemChangeKey = value;}
		}		
	}
}
