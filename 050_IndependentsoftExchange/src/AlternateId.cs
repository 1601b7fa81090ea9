/*
 * Defines SourceId, the abstract base for ids that write themselves through ToXml. It also defines
 * AlternateId, an id in a given IdFormat, optionally within a mailbox. An AlternateId can be built
 * by hand and written as a self-closing t:AlternateId element. It can also be read from a response
 * element in the Exchange messages namespace, where Id, ItemId, FolderId and Format come from
 * attributes. Format defaults to EntryId.
 */
namespace Independentsoft.Exchange
{
	public abstract class SourceId
	{
		protected SourceId()
		{
		}

		internal abstract string ToXml();
	}

	public class AlternateId : SourceId
	{
		private string id;
		private string itemId;
		private string folderId;
		private string mailbox;
		private IdFormat format = IdFormat.EntryId;

		public AlternateId()
		{			
		}

		public AlternateId(IdFormat format, string id, string mailbox)
		{
			this.format = format;
			this.id = id;
			this.mailbox = mailbox;
		}

		internal AlternateId(System.Xml.XmlTextReader reader)
		{ 		
			Parse(reader);
		}

		private void Parse(System.Xml.XmlTextReader reader)
		{
			// Attributes are read before the loop while the reader is still on the start tag. A
			// Read first would move off that tag and lose them.
			id = reader.GetAttribute("Id");
			itemId = reader.GetAttribute("ItemId");
			folderId = reader.GetAttribute("FolderId");
			string item = reader.GetAttribute("Format");

			if (item != null && item.Length > 0)
			{
				format = EnumUtil.ParseIdFormat(item);
			}

			// Only skips to this element's end tag, or returns for an empty element, so child
			// content is ignored.
			while (true)
			{
				if (reader.LocalName =="AlternateId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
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
		/// Format is always written, while Id and Mailbox are written only when set. ItemId and
		/// FolderId read from a response are never written back.
		/// </summary>
		internal override string ToXml()
		{			
			string parameters = "";
			
			parameters = parameters + " Format=\""+ EnumUtil.ParseIdFormat(format) + "\"";

			if (id != null)
			{
				parameters = parameters + " Id=\""+ Util.EncodeEscapeCharacters(id) + "\"";
			}

			if (mailbox != null)
			{
				parameters = parameters + " Mailbox=\""+ Util.EncodeEscapeCharacters(mailbox) + "\"";
			}
			
			string xml = "<t:AlternateId" + parameters + "/>";
			return xml;
		}	
		
		public IdFormat Format
		{
			get
			{
				return format;
			}
			set
			{
				format = value;
			}
		}	

		public string Id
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

		public string ItemId
		{
			get
			{
				return itemId;
			}
		}

		public string FolderId
		{
			get
			{
				return folderId;
			}
		}	

		public string Mailbox
		{
			get
			{
				return mailbox;
			}
			set
			{
				mailbox = value;
			}
		}		
	}
}
