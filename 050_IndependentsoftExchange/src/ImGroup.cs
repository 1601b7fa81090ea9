/*
 * Represents an instant messaging group read from the shared XML reader: its store id, display
 * name, type, SMTP address and member correlation keys. Parse walks the reader and ends at the
 * ImGroup element in the namespace the caller gives, because that element can sit in more than one
 * namespace. The properties have no setters, so an instance made with a public constructor carries
 * at most a display name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class ImGroup
	{
		/// <summary>
		/// Set from an ExchangeStoreId element, not from an element named GroupId.
		/// </summary>
		private ItemId                 groupId;
		private string                 displayName;
		private string                 groupType;
		private string                 smtpAddress;
		/// <summary>
		/// Filled in document order from the ItemId children of MemberCorrelationKey; the getter
		/// returns this same list.
		/// </summary>
		private IList<ItemId>          memberCorrelationKey       = new List<ItemId>();
		private ExtendedPropertyList   extendedProperties         = new ExtendedPropertyList();

		public ImGroup()
		{

		}

		public ImGroup(string displayName)
		{
			this.displayName = displayName;
		}

		/// <summary>
		/// startNamespace must match the namespace of the enclosing ImGroup element. Otherwise the
		/// end check never matches and parsing runs on past the group.
		/// </summary>
		internal ImGroup(XmlTextReader reader, string startNamespace)
		{
			Parse(reader, startNamespace);
		}

		private void Parse(XmlTextReader reader, string startNamespace)
		{
			while(true)
			{
                if (reader.IsStartElement() && reader.LocalName == "ExchangeStoreId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    groupId = new ItemId(reader, "ExchangeStoreId");
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    displayName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "GroupType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    groupType = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "SmtpAddress" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    smtpAddress = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MemberCorrelationKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Collects every ItemId until the closing or empty MemberCorrelationKey
                    // element; other children are skipped.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "ItemId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ItemId itemId = new ItemId(reader, "ItemId");
                            memberCorrelationKey.Add(itemId);
                        }

                        if (reader.LocalName == "MemberCorrelationKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ExtendedProperty" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                }

				// Only an ImGroup element in startNamespace ends parsing. Its closing tag breaks
				// out of the loop, and an empty ImGroup element returns at once.
				if(reader.LocalName == "ImGroup" && reader.NamespaceURI == startNamespace)
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					
					if(reader.IsEmptyElement)
					{
						return;
					}
				}

				reader.Read();
			}
		}

		/// <summary>
		/// Falls back to the default object text when no display name is set.
		/// </summary>
		public override string ToString()
		{
			if(displayName != null)
			{
				return displayName;
			}
			else
			{
				return base.ToString();
			}
		}

		public ItemId GroupId 
		{
			get
			{
				return groupId;
			}
		}

		public string DisplayName 
		{
			get
			{
				return displayName;
			}
		}

		public string GroupType 
		{
			get
			{
				return groupType;
			}
		}

		public IList<ItemId> MemberCorrelationKey 
		{
			get
			{
				return memberCorrelationKey;
			}
		}

		public string SmtpAddress 
		{
			get
			{
				return smtpAddress;
			}
		}

		public ExtendedPropertyList ExtendedProperties
		{
			get
			{
				return extendedProperties;
			}
		}
	}
}
