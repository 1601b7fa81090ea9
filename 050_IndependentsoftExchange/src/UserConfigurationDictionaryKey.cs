/*
 * Represents a dictionary key as a type tag plus a list of string values and converts it to and
 * from a DictionaryKey element. The type defaults to String and is replaced only when a non-empty
 * Type element is read, and each Value element appends one string. ToXml always writes the Type,
 * then one escaped Value element for each non-null string.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Independentsoft.Exchange.Exceptions;

namespace Independentsoft.Exchange
{
	public class UserConfigurationDictionaryKey
	{
		private UserConfigurationDictionaryObjectType type = UserConfigurationDictionaryObjectType.String;
		private IList<String> valueList = new List<string>();

		public UserConfigurationDictionaryKey()
		{
		}

		public UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType type, String value)
		{
			this.type = type;
			// A null value is stored, but ToXml later skips it.
			valueList.Add(value);
		}

		/// <summary>
		/// Copies the given strings into the internal list, so later changes to the caller's list
		/// are not seen here; a null list leaves the key with no values.
		/// </summary>
		public UserConfigurationDictionaryKey(UserConfigurationDictionaryObjectType type, IList<String> values)
		{
			this.type = type;

			if (values != null)
			{
				for (int i = 0; i < values.Count; i++)
				{
					valueList.Add(values[i]);
				}
			}
		}

		internal UserConfigurationDictionaryKey(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Stops on the DictionaryKey end tag. Type and Value children are matched in any order,
		/// and several Value elements give several entries in the list.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "Type" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string typeString = reader.ReadString();

					if (typeString != null && typeString.Length > 0)
					{
                        this.type = EnumUtil.ParseUserConfigurationDictionaryObjectType(typeString);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Value" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string value = reader.ReadString();
					valueList.Add(value);
				}

				if (reader.LocalName == "DictionaryKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if (reader.NodeType == XmlNodeType.EndElement)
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

		internal string ToXml()
		{
			string xml = "<t:DictionaryKey>";

			xml += "<t:Type>" + EnumUtil.ParseUserConfigurationDictionaryObjectType(type) + "</t:Type>";

			for (int i = 0; i < valueList.Count; i++)
			{
				if (valueList[i] != null)
				{
					xml += "<t:Value>" + Util.EncodeEscapeCharacters(valueList[i]) + "</t:Value>";
				}
			}

			xml += "</t:DictionaryKey>";
			return xml;
		}

		public UserConfigurationDictionaryObjectType Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		public IList<String> Values
		{
			get
			{
				return valueList;
			}
		}
	}
}
