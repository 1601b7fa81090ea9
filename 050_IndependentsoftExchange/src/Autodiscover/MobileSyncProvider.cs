/*
 * Parses the Culture, User and Action content of a mobile sync response from a shared
 * XmlTextReader. User, Server and Error elements are handed to their own parsers, which advance
 * the same reader to their closing tags. Server and Error are only looked for inside an Action
 * element, and the outer loop runs until the reader has no more nodes.
 */
using System;

namespace Independentsoft.Exchange.Autodiscover
{
	public class MobileSyncProvider
	{
		private string culture;
		private MobileSyncUser user;
		private MobileSyncServer server;
		private MobileSyncError error;

		/// <summary>
		/// Private, so code outside this class cannot create an empty instance; instances come from
		/// the reader constructor.
		/// </summary>
		private MobileSyncProvider()
		{
		}

		internal MobileSyncProvider(System.Xml.XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(System.Xml.XmlTextReader reader)
		{
			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "Culture" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
				{
					culture = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "User" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
				{
					user = new MobileSyncUser(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "Action" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
				{
					// Starts on the Action start tag itself and stops at its end tag, at once if
					// Action is empty, or at the end of input. A second Server or Error inside the
					// same Action replaces the first.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "Server" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
						{
							server = new MobileSyncServer(reader);
						}
						else if (reader.IsStartElement() && reader.LocalName == "Error" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006")
						{
							error = new MobileSyncError(reader);
						}

						if (reader.LocalName == "Action" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						if (!reader.Read())
						{
							break;
						}
					}
				}
			}
		}

		public string Culture
		{
			get
			{
				return culture;
			}
		}

		public MobileSyncUser User
		{
			get
			{
				return user;
			}
		}

		public MobileSyncServer Server
		{
			get
			{
				return server;
			}
		}

		/// <summary>
		/// Internal, so only code in this assembly can read the parsed error.
		/// </summary>
		internal MobileSyncError Error
		{
			get
			{
				return error;
			}
		}
	}
}
