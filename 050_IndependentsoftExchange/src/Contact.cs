using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a contact item (t:Contact) with the common item fields.
	/// </summary>
	public class Contact : Item
	{
		internal Contact(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Reads the child elements in the types namespace until the Contact end tag, or stops at once on an
		/// empty Contact element. Elements it does not know are passed over one node at a time.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			string types = "http://schemas.microsoft.com/exchange/services/2006/types";

			while (true)
			{
				if (reader.IsStartElement() && reader.NamespaceURI == types && reader.LocalName != "Contact")
				{
					switch (reader.LocalName)
					{
						case "ItemId": itemId = new ItemId(reader, "ItemId"); break;
						case "ParentFolderId": parentId = new FolderId(reader, "ParentFolderId"); break;
						case "ItemClass": itemClass = reader.ReadString(); break;
						case "Subject": subject = reader.ReadString(); break;
						case "Body": body = new Body(reader); break;
						case "DateTimeCreated": createdTime = Util.ParseDateTime(reader.ReadString()); break;
						case "LastModifiedTime": lastModifiedTime = Util.ParseDateTime(reader.ReadString()); break;
						case "DisplayName": displayName = reader.ReadString(); break;
						case "ExtendedProperty": extendedProperties.Add(new ExtendedProperty(reader)); break;
					}
				}

				if (reader.LocalName == "Contact" && reader.NamespaceURI == types && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
				{
					break;
				}

				reader.Read();
			}
		}
	}
}
