/*
 * Reads DisplayName, LegacyDN and DeploymentId from an Outlook response User element on a shared
 * XmlTextReader into read-only strings.
 */
namespace Independentsoft.Exchange.Autodiscover
{
	public class User
	{
		private string displayName;
		private string legacyDN;
		/// <summary>
		/// Each field is null when its element is absent; a repeated element keeps the last value.
		/// </summary>
		private string deploymentId;

		public User()
		{
		}

		internal User(System.Xml.XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(System.Xml.XmlTextReader reader)
		{
			// Starts by testing the User start element itself, so an empty User returns at once.
			// Otherwise it reads until the User end tag and leaves the reader there for the
			// caller's next Read.
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					displayName = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "LegacyDN" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					legacyDN = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "DeploymentId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					deploymentId = reader.ReadString();
				}

				if (reader.LocalName == "User" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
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

		public string LegacyDN
		{
			get
			{
				return legacyDN;
			}
		}

		public string DeploymentId
		{
			get
			{
				return deploymentId;
			}
		}
	}
}
