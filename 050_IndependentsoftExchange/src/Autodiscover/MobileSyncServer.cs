/*
 * Reads the Type, Url and Name text of a mobile sync Server element from a shared XmlTextReader,
 * leaving the reader on the Server end tag for the caller.
 */
using System;

namespace Independentsoft.Exchange.Autodiscover
{
	public class MobileSyncServer
	{
		/// <summary>
		/// Each field stays null if its element is absent; a repeated element keeps the last value.
		/// </summary>
		private string type;
		private string url;
		private string name;

		public MobileSyncServer()
		{
		}

		internal MobileSyncServer(System.Xml.XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(System.Xml.XmlTextReader reader)
		{
			// Read comes before the tests, so the Server start element is skipped and parsing
			// begins at its first child. It ends on the Server end tag, or when input runs out.
			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "Type" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
				{
					type = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "Url" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
				{
					url = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "Name" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
				{
					name = reader.ReadString();
				}

				if (reader.LocalName == "Server" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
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

			}
		}

		public string Type
		{
			get
			{
				return type;
			}
		}

		public string Url
		{
			get
			{
				return url;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
		}
	}
}
