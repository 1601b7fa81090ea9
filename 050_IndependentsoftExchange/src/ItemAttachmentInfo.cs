/*
 * Reads summary information about an item attachment from a forward-only XML reader: its id, its
 * name and its content fields. The attached item itself is not loaded.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	public class ItemAttachmentInfo : AttachmentInfo
	{
		public ItemAttachmentInfo()
		{
		}

		internal ItemAttachmentInfo(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Stops at the closing ItemAttachment tag or at an empty ItemAttachment element, so the
		/// reader is expected to be positioned within that element. The id comes from the Id
		/// attribute of AttachmentId, which GetAttribute returns as null when it is absent. All
		/// other nodes are passed over one Read at a time.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "AttachmentId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					id = reader.GetAttribute("Id");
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
		/// Returns the attachment name when one is set, otherwise the base class text.
		/// </summary>
		public override string ToString()
		{
			if (name != null)
			{
				return name;
			}

			return base.ToString ();
		}
	}
}
