/*
 * Represents an attachment that carries a whole item rather than file content. It is either read
 * from a service response or built by the caller for sending. Parsing fills the attachment fields
 * inherited from Attachment and picks a concrete item type from the element name. ToXml writes the
 * descriptive fields followed by the item's creation markup.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class ItemAttachment : Attachment
	{
		private Item item;

		public ItemAttachment() : base()
		{
		}

		public ItemAttachment(string name) : base()
		{
			this.name = name;
		}

		/// <summary>
		/// Throws ArgumentNullException for a null item and takes the attachment name from the
		/// item's Subject. The two-argument constructor below accepts a null item without checking.
		/// </summary>
		public ItemAttachment(Item item) : base()
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			this.name = item.Subject;
			this.item = item;
		}

		public ItemAttachment(string name, Item item) : base()
		{
			this.name = name;
			this.item = item;
		}

		internal ItemAttachment(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Advances node by node and handles each recognised start element. It stops at the closing
		/// ItemAttachment tag or at an empty ItemAttachment element, and leaves the reader on that
		/// node for the caller.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "AttachmentId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					attachmentId = new AttachmentId(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "Name" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					name = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ContentType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					contentType = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ContentId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					contentId = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ContentLocation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					contentLocation = reader.ReadString();			
				}
				else if (reader.IsStartElement() && reader.LocalName == "Size" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Size text must be an integer, because int.Parse throws on anything else.
					// Empty text leaves the field unchanged.
					string value = reader.ReadString();

					if (value != null && value.Length > 0)
					{
						size = int.Parse(value);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "LastModifiedTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Unlike Size and IsInline, this text is passed on even when it is empty.
					string val = reader.ReadString();
					lastModifiedTime = Util.ParseDateTime(val);
				}
				else if (reader.IsStartElement() && reader.LocalName == "IsInline" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// bool.Parse accepts only true or false, in any letter case, and throws on
					// other text.
					string value = reader.ReadString();

					if (value != null && value.Length > 0)
					{
						isInline = bool.Parse(value);
					}
				}
					
				else if (reader.IsStartElement() && reader.LocalName == "Item" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// A generic Item is parsed first. It is then replaced by a Journal or a Note
					// built from it when its ItemClass is IPM.Activity or IPM.StickyNote; other
					// classes stay a plain Item.
					item = new Item(reader);
					
					if (item.ItemClass == "IPM.Activity")
					{
						item = new Journal(item);
					}
					else if (item.ItemClass == "IPM.StickyNote")
					{
						item = new Note(item);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Message" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The same ItemClass check applies to a Message element, so a message with
					// class IPM.StickyNote becomes a Note rather than a Message.
					item = new Message(reader);
					
					if (item.ItemClass == "IPM.Activity")
					{
						item = new Journal(item);
					}
					else if (item.ItemClass == "IPM.StickyNote")
					{
						item = new Note(item);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "CalendarItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The remaining item elements map one to one onto their own types, with no
					// ItemClass check.
					item = new Appointment(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "Contact" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					item = new Contact(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "MeetingMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					item = new MeetingMessage(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "MeetingRequest" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					item = new MeetingRequest(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "MeetingResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					item = new MeetingResponse(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "MeetingCancellation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					item = new MeetingCancellation(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "Task" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					item = new Task(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "PostItem" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					item = new Post(reader);
				}

				if (reader.LocalName == "ItemAttachment" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement)
					{
						break;
					}
				}

				reader.Read();
			}
		}

		/// <summary>
		/// Writes Name, ContentType, ContentId and ContentLocation in that order, each escaped and
		/// each skipped when null, then appends the item's ToCreateXml output. The attachment id,
		/// size, inline flag and modification time that Parse reads are not written here.
		/// </summary>
		protected internal override string ToXml()
		{
			string xml = "<t:ItemAttachment>";

			if (name != null)
			{
				xml += "<t:Name>" + Util.EncodeEscapeCharacters(name) + "</t:Name>";
			}

			if (contentType != null)
			{
				xml += "<t:ContentType>" + Util.EncodeEscapeCharacters(contentType) + "</t:ContentType>";
			}

			if (contentId != null)
			{
				xml += "<t:ContentId>" + Util.EncodeEscapeCharacters(contentId) + "</t:ContentId>";
			}

			if (contentLocation != null)
			{
				xml += "<t:ContentLocation>" + Util.EncodeEscapeCharacters(contentLocation) + "</t:ContentLocation>";
			}
			
			if (item != null)
			{
				xml += item.ToCreateXml();
			}

			xml += "</t:ItemAttachment>";
			return xml;
		}

		/// <summary>
		/// Falls back to the base class text when no name is set.
		/// </summary>
		public override string ToString()
		{
			if (name != null)
			{
				return name;
			}

			return base.ToString ();
		}

		public Item Item
		{
			get { return item; }
			set { item = value; }
		}
	}
}
