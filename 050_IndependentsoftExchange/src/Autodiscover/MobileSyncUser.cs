/*
 * Reads DisplayName and EMailAddress from a mobile sync User element on a shared XmlTextReader
 * into read-only strings.
 */
namespace Independentsoft.Exchange.Autodiscover
{
	public class MobileSyncUser
	{
		private string displayName;
		private string emailAddress;

		public MobileSyncUser()
		{
		}

		internal MobileSyncUser(System.Xml.XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(System.Xml.XmlTextReader reader)
		{
			// The current node is tested before any Read, so an empty User element returns at
			// once. A full one ends with the reader on the User end tag, ready for the caller's
			// next Read.
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
				{
					displayName = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "EMailAddress" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
				{
					emailAddress = reader.ReadString();
				}

				if (reader.LocalName == "User" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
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

		public string DisplayName
		{
			get
			{
				return displayName;
			}
		}

		public string EmailAddress
		{
			get
			{
				return emailAddress;
			}
		}
	}
}
