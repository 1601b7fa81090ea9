/*
 * Reads one ExportItemsResponseMessage element from a reader positioned on it, filling the
 * response class, code, text, link key and message XML inherited from Response, plus the exported
 * item's id and its Data text. The parsing constructor reads everything at once and leaves the
 * reader on the message's closing tag for the caller.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represent a response containing the results of an ExportItems operation.
	/// </summary>
	public class ExportItemsResponse : Response
	{
		private ItemId itemId = null;
		private string data = null;

		private ExportItemsResponse()
		{
		}

		/// <summary>
		/// The reader must already sit on the message's start tag, because ResponseClass is read
		/// from the current node before any Read call.
		/// </summary>
		internal ExportItemsResponse(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			string responseClassString = reader.GetAttribute("ResponseClass");

			if(responseClassString != null && responseClassString.Length > 0)
			{
				responseClass = EnumUtil.ParseResponseClass(responseClassString);
			}
						
			// Each pass checks the current node against the known child names, then advances one
			// node, so unknown children are skipped.
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					message = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string responseCodeString = reader.ReadString();
					responseCode = EnumUtil.ParseResponseCode(responseCodeString);
				}
                else if(reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					descriptiveLinkKey = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					xmlMessage = reader.ReadInnerXml();
				}
				else if(reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// Id and ChangeKey come from attributes; if an attribute is absent, that field
					// stays null.
					itemId = new ItemId();
					itemId.id = reader.GetAttribute("Id");
					itemId.changeKey = reader.GetAttribute("ChangeKey");
				}
				else if(reader.IsStartElement() && reader.LocalName == "Data" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					data = reader.ReadString();
				}

				// A message with content ends on its end tag. A self-closing message returns at
				// once, leaving itemId and data null.
				if(reader.LocalName == "ExportItemsResponseMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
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

		/// <summary>
		/// The item Id of the newly created item.
		/// </summary>
		public ItemId ItemId 
		{ 
			get
			{
				return itemId;
			}
		}

		/// <summary>
		/// The item content.
		/// </summary>
		public string Data 
		{
			get
			{
				return data;
			}
		}
	}
}
