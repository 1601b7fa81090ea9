/*
 * Holds one key/value pair of a user configuration dictionary, read from and written to a
 * DictionaryEntry element. Parsing passes the DictionaryKey and DictionaryValue subtrees to their
 * own constructors. ToXml wraps their output and skips either part when it is null.
 */
using System.Xml;
using Independentsoft.Exchange.Exceptions;

namespace Independentsoft.Exchange
{
	public class UserConfigurationDictionaryEntry
	{
		private UserConfigurationDictionaryKey key;
		private UserConfigurationDictionaryValue value;

		public UserConfigurationDictionaryEntry()
		{
		}

		public UserConfigurationDictionaryEntry(UserConfigurationDictionaryKey key, UserConfigurationDictionaryValue value)
		{
			this.key = key;
			this.value = value;
		}

		internal UserConfigurationDictionaryEntry(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Scans from the DictionaryEntry start tag to its end tag and leaves the reader there for
		/// the enclosing dictionary loop. An empty element returns immediately with both parts
		/// null.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "DictionaryKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					this.key = new UserConfigurationDictionaryKey(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "DictionaryValue" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					this.value = new UserConfigurationDictionaryValue(reader);
				}

				if (reader.LocalName == "DictionaryEntry" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
			// The key is always written before the value, whatever order they were parsed in.
			string xml = "<t:DictionaryEntry>";

			if (key != null)
			{
				xml += key.ToXml();
			}

			if (value != null)
			{
				xml += value.ToXml();
			}

			xml += "</t:DictionaryEntry>";
			return xml;
		}

		public UserConfigurationDictionaryKey Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}

		public UserConfigurationDictionaryValue Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}
	}
}
