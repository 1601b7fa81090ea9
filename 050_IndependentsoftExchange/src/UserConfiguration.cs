/*
 * Models a user configuration object from the Exchange Web Services types namespace. It holds a
 * name, an item id, a key/value dictionary, free XML text and raw bytes. The internal reader
 * constructor walks the XML node by node and hands the Name, ItemId and DictionaryEntry subtrees
 * to the constructors of those types, which leave the reader on their own end tags so this loop
 * can continue. ToXml builds the request fragment by string concatenation, writes each part only
 * when it is set, and takes the nested markup from each part's own ToXml.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Independentsoft.Exchange.Exceptions;

namespace Independentsoft.Exchange
{
    public class UserConfiguration
    {
		private UserConfigurationName name;
		private ItemId itemId;
		/// <summary>
		/// Entries returns this list itself, so callers fill the dictionary by adding to it, and
		/// Parse appends parsed entries to the same list.
		/// </summary>
		private IList<UserConfigurationDictionaryEntry> entries = new List<UserConfigurationDictionaryEntry>();
		private string xmlData;
		private byte[] binaryData;

        public UserConfiguration()
        {

        }

        public UserConfiguration(UserConfigurationName name)
        {
			this.name = name;
        }

		internal UserConfiguration(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Expects the reader on the opening UserConfiguration element of the messages namespace.
		/// Children may come in any order, and a repeated child overwrites the earlier one, except
		/// dictionary entries, which accumulate. Returns at once on an empty element; otherwise it
		/// stops on the matching end tag.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "Name" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					this.name = new UserConfigurationName(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					this.itemId = new ItemId(reader, "ItemId");
				}
				else if(reader.IsStartElement() && reader.LocalName == "Dictionary" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Inner scan over the dictionary: each DictionaryEntry is parsed by its own
					// constructor, which stops on the entry's end tag. The loop ends on the
					// Dictionary end tag or on an empty Dictionary element, and the outer loop
					// then steps past it.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "DictionaryEntry" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							UserConfigurationDictionaryEntry entry = new UserConfigurationDictionaryEntry(reader);
							entries.Add(entry);
						}

						if (reader.LocalName == "Dictionary" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}
						else
						{
							reader.Read();
						}
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "XmlData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ReadString takes the element's text content as is; escaping happens only on
					// the way out in ToXml.
					this.xmlData = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "BinaryData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					String binaryDataString = reader.ReadString();
					
					// An empty BinaryData element leaves binaryData null rather than a zero-length
					// array.
					if (binaryDataString != null && binaryDataString.Length > 0)
					{
						this.binaryData = Convert.FromBase64String(binaryDataString);	
					}
				}

				// This end check runs after the child checks on every pass, so the node that a
				// child parser stopped on is tested before the next Read.
				if(reader.LocalName == "UserConfiguration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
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

		internal string ToXml()
		{
			string xml = "<UserConfiguration>";

			if(name != null)
			{
				xml += name.ToXml();
			}

			if(itemId != null)
			{
				xml += itemId.ToXml();			
			}

			// An empty list writes no Dictionary element at all, and null slots in the list are
			// skipped.
			if(entries != null && entries.Count > 0)
			{
				xml += "<t:Dictionary>";
				for (int i = 0; i < entries.Count; i++)
				{
					if (entries[i] != null)
					{
						xml += entries[i].ToXml();
					}
				}
				xml += "</t:Dictionary>";
			}

			if(xmlData != null)
			{
				xml += "<t:XmlData>" + Util.EncodeEscapeCharacters(xmlData) + "</t:XmlData>";
			}

			if(binaryData != null && binaryData.Length > 0)
			{
				// Standard base64, e.g. bytes 1, 2, 3 become AQID; a zero-length array is left
				// out, which matches how Parse treats an empty element.
				string binaryDataValue = Convert.ToBase64String(binaryData, 0, binaryData.Length);
				xml += "<t:BinaryData>" + binaryDataValue + "</t:BinaryData>";
			}
			
			xml += "</UserConfiguration>";
			return xml;
		}

        public UserConfigurationName Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public ItemId ItemId
        {
            get
            {
                return itemId;
            }
            set
            {
                itemId = value;
            }
        }

        public IList<UserConfigurationDictionaryEntry> Entries
        {
            get
            {
                return entries;
            }
        }

        public string XmlData
        {
            get
            {
                return xmlData;
            }
            set
            {
                xmlData = value;
            }
        }

        public byte[] BinaryData
        {
            get
            {
                return binaryData;
            }
            set
            {
                binaryData = value;
            }
        }
    }
}
