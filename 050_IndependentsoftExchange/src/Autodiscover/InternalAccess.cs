/*
 * Reads one Internal element of an Autodiscover Outlook response from a shared XmlTextReader into
 * a list of OWA URLs and at most one protocol object of each kind. Parse walks the reader forward
 * node by node and hands each OWAUrl element to OutlookWebAccessUrl. For each Protocol element it
 * gathers the children into locals, then copies them into an ExchangeProtocol,
 * ExchangeProxyProtocol or WebProtocol, chosen by the protocol Type. A nested Internal inside a
 * Protocol is parsed by a new InternalAccess on the same reader, and External by ExternalAccess,
 * so each nested parser must leave the reader on its own closing tag. The getters only expose what
 * Parse stored.
 */
using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange.Autodiscover
{
	public class InternalAccess
	{
		/// <summary>
		/// Set when a Protocol's Type maps to ProtocolType.Exchange, or when it has no Type. A
		/// later such Protocol replaces an earlier one, and the field stays null if none appears.
		/// </summary>
		private ExchangeProtocol exchangeProtocol;
		/// <summary>
		/// Set from a Protocol whose Type maps to ExchangeProxy; null if there is none, and the
		/// last one read wins.
		/// </summary>
		private ExchangeProxyProtocol exchangeProxyProtocol;
		/// <summary>
		/// Set from a Protocol whose Type is neither Exchange nor ExchangeProxy, and holds only
		/// that Protocol's nested Internal and External parts.
		/// </summary>
		private WebProtocol webProtocol;
		/// <summary>
		/// Filled in document order with one entry per OWAUrl element; it is empty, not null, when
		/// none appear.
		/// </summary>
		private IList<OutlookWebAccessUrl> outlookWebAccessUrls = new List<OutlookWebAccessUrl>();

		public InternalAccess()
		{
		}

		/// <summary>
		/// Expects the reader on the Internal start element. On return the reader sits on the
		/// matching Internal end tag, or still on the Internal element if it was empty, so the
		/// caller's next Read moves past it.
		/// </summary>
		internal InternalAccess(System.Xml.XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(System.Xml.XmlTextReader reader)
		{
			// No Read happens before the first pass, so the first node tested is the Internal
			// element itself; that is how an empty Internal element is caught at once.
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "OWAUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					// OutlookWebAccessUrl consumes the reader up to the OWAUrl end tag, so the
					// end-of-Internal check below sees that tag rather than the next element.
					OutlookWebAccessUrl url = new OutlookWebAccessUrl(reader);
					outlookWebAccessUrls.Add(url);
				}
                else if (reader.IsStartElement() && reader.LocalName == "Protocol" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					// Defaults for missing children: with no Type element the protocol counts as
					// Exchange, with no AuthPackage it is None, and absent strings stay null.
					ProtocolType protocolType = ProtocolType.Exchange;
					AuthenticationPackage authenticationPackage = AuthenticationPackage.None;
					string server = null;
					string serverDN = null;
					string serverVersion = null;
					string activeDirectory = null;
					string mailboxDatabaseLegacyDN = null;
                    string availabilityServiceUrl = null;
					string exchangeWebServiceUrl = null;
					string unifiedMessagingServiceUrl = null;
					string outOfOfficeUrl = null;
					string offlineAddressBookUrl = null;
					// SSL counts as on unless an SSL child explicitly turns it off.
					bool sslEnabled = true;

    string exchangeControlPanelUrl = null;
    string exchangeControlPanelUnifiedMessagingUrl = null;
    string exchangeControlPanelEmailAggregationUrl = null;
    string exchangeControlPanelTextMessagingUrl = null;
    string exchangeControlPanelMessageTrackingUrl = null;
    string exchangeControlPanelRetentionTagsUrl = null;
    string publicFolderServer = null;

					InternalAccess internalAccess = null;
					ExternalAccess externalAccess = null;

					// Reads the Protocol's children. Each ReadString leaves the reader on that
					// child's end tag, and the Read at the bottom steps to the next node.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "Type" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							string val = reader.ReadString();
                            // An empty Type keeps the Exchange default instead of handing an empty
                            // string to the enum parser.
                            if (val != null && val.Length > 0)
							{
								protocolType = EnumUtil.ParseProtocolType(val);
							}
						}
						else if (reader.IsStartElement() && reader.LocalName == "AuthPackage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							string val = reader.ReadString();
                            if (val != null && val.Length > 0)
							{
								authenticationPackage = EnumUtil.ParseAuthenticationPackage(val);
							}
						}
						else if (reader.IsStartElement() && reader.LocalName == "Server" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							server = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "ServerDN" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							serverDN = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "ServerVersion" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							serverVersion = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "AD" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							activeDirectory = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "MdbDN" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							mailboxDatabaseLegacyDN = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "ASUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
                            availabilityServiceUrl = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "EwsUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							exchangeWebServiceUrl = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "UMUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							unifiedMessagingServiceUrl = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "OOFUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							outOfOfficeUrl = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "OABUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							offlineAddressBookUrl = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "SSL" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							string val = reader.ReadString();
							// Compared in lower case, so "OFF" or "False" turn SSL off; any other
							// text, such as "on" or "1", leaves it true.
							val = val.ToLower();

							if (val == "off" || val == "false")
							{
								sslEnabled = false;
							}
						}
						else if (reader.IsStartElement() && reader.LocalName == "EcpUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
                             exchangeControlPanelUrl = reader.ReadString();
						}

			else if (reader.IsStartElement() && reader.LocalName == "EcpUrl-um" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
			{
                             exchangeControlPanelUnifiedMessagingUrl = reader.ReadString();
						}

			else if (reader.IsStartElement() && reader.LocalName == "EcpUrl-aggr" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
			{
                             exchangeControlPanelEmailAggregationUrl = reader.ReadString();
						}

			else if (reader.IsStartElement() && reader.LocalName == "EcpUrl-sms" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
			{
                             exchangeControlPanelTextMessagingUrl = reader.ReadString();
						}

			else if (reader.IsStartElement() && reader.LocalName == "EcpUrl-mt" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
			{
                             exchangeControlPanelMessageTrackingUrl = reader.ReadString();
						}

			else if (reader.IsStartElement() && reader.LocalName == "EcpUrl-ret" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
			{
                             exchangeControlPanelRetentionTagsUrl = reader.ReadString();
						}

			else if (reader.IsStartElement() && reader.LocalName == "PublicFolderServer" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
			{
                             publicFolderServer = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "Internal" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							// The nested parser advances the shared reader to the nested Internal
							// end tag. That tag is not named Protocol, so the loop keeps going.
							internalAccess = new InternalAccess(reader);
						}
						else if (reader.IsStartElement() && reader.LocalName == "External" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							externalAccess = new ExternalAccess(reader);
						}

						// Ends at the Protocol end tag, or at once if Protocol is an empty
						// element. In that case every local keeps its default and an
						// ExchangeProtocol is still built.
						if (reader.LocalName == "Protocol" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}

					// Only the two Exchange types receive the server and URL values; for any other
					// type the collected strings are dropped.
					if (protocolType == ProtocolType.Exchange)
					{
						exchangeProtocol = new ExchangeProtocol();

						exchangeProtocol.AuthenticationPackage = authenticationPackage;
						exchangeProtocol.Server = server;
						exchangeProtocol.ServerDN = serverDN;
						exchangeProtocol.ServerVersion = serverVersion;
						exchangeProtocol.ActiveDirectory = activeDirectory;
						exchangeProtocol.MailboxDatabaseLegacyDN = mailboxDatabaseLegacyDN;
						exchangeProtocol.AvailabilityServiceUrl = availabilityServiceUrl;
						exchangeProtocol.ExchangeWebServiceUrl = exchangeWebServiceUrl;
						exchangeProtocol.UnifiedMessagingServiceUrl = unifiedMessagingServiceUrl;
						exchangeProtocol.OutOfOfficeUrl = outOfOfficeUrl;
						exchangeProtocol.OfflineAddressBookUrl = offlineAddressBookUrl;
						exchangeProtocol.SslEnabled = sslEnabled;

						exchangeProtocol.ExchangeControlPanelUrl = exchangeControlPanelUrl;
						exchangeProtocol.ExchangeControlPanelUnifiedMessagingUrl = exchangeControlPanelUnifiedMessagingUrl;
						exchangeProtocol.ExchangeControlPanelEmailAggregationUrl = exchangeControlPanelEmailAggregationUrl;
						exchangeProtocol.ExchangeControlPanelTextMessagingUrl = exchangeControlPanelTextMessagingUrl;
						exchangeProtocol.ExchangeControlPanelMessageTrackingUrl = exchangeControlPanelMessageTrackingUrl;
						exchangeProtocol.ExchangeControlPanelRetentionTagsUrl = exchangeControlPanelRetentionTagsUrl;
						exchangeProtocol.PublicFolderServer = publicFolderServer;
					}
					else if (protocolType == ProtocolType.ExchangeProxy)
					{
						exchangeProxyProtocol = new ExchangeProxyProtocol();

						exchangeProxyProtocol.AuthenticationPackage = authenticationPackage;
						exchangeProxyProtocol.Server = server;
						exchangeProxyProtocol.ServerDN = serverDN;
						exchangeProxyProtocol.ServerVersion = serverVersion;
						exchangeProxyProtocol.ActiveDirectory = activeDirectory;
						exchangeProxyProtocol.MailboxDatabaseLegacyDN = mailboxDatabaseLegacyDN;
						exchangeProxyProtocol.AvailabilityServiceUrl = availabilityServiceUrl;
						exchangeProxyProtocol.ExchangeWebServiceUrl = exchangeWebServiceUrl;
						exchangeProxyProtocol.UnifiedMessagingServiceUrl = unifiedMessagingServiceUrl;
						exchangeProxyProtocol.OutOfOfficeUrl = outOfOfficeUrl;
						exchangeProxyProtocol.OfflineAddressBookUrl = offlineAddressBookUrl;
						exchangeProxyProtocol.SslEnabled = sslEnabled;

						exchangeProxyProtocol.ExchangeControlPanelUrl = exchangeControlPanelUrl;
						exchangeProxyProtocol.ExchangeControlPanelUnifiedMessagingUrl = exchangeControlPanelUnifiedMessagingUrl;
						exchangeProxyProtocol.ExchangeControlPanelEmailAggregationUrl = exchangeControlPanelEmailAggregationUrl;
						exchangeProxyProtocol.ExchangeControlPanelTextMessagingUrl = exchangeControlPanelTextMessagingUrl;
						exchangeProxyProtocol.ExchangeControlPanelMessageTrackingUrl = exchangeControlPanelMessageTrackingUrl;
						exchangeProxyProtocol.ExchangeControlPanelRetentionTagsUrl = exchangeControlPanelRetentionTagsUrl;
						exchangeProxyProtocol.PublicFolderServer = publicFolderServer;
					}
					else
					{
						// Other protocol types keep only the nested Internal and External objects.
						webProtocol = new WebProtocol();
						webProtocol.InternalAccess = internalAccess;
						webProtocol.ExternalAccess = externalAccess;
					}
				}

				// Checked on every node, including the starting one. The Internal end tag ends
				// parsing with the reader left on it, and an empty Internal element returns before
				// any Read.
				if (reader.LocalName == "Internal" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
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

				// Advances one node. The branches above have already moved the reader to the end
				// of whatever they consumed.
				reader.Read();
			}
		}

		/// <summary>
		/// Returns the same list instance, so changes made by callers show up in this object.
		/// </summary>
		public IList<OutlookWebAccessUrl> OutlookWebAccessUrls
		{
			get
			{
				return outlookWebAccessUrls;
			}
		}

		/// <summary>
		/// Null unless an Exchange-type Protocol was parsed.
		/// </summary>
		public ExchangeProtocol ExchangeProtocol
		{
			get
			{
				return exchangeProtocol;
			}
		}

		public ExchangeProxyProtocol ExchangeProxyProtocol
		{
			get
			{
				return exchangeProxyProtocol;
			}
		}

		public WebProtocol WebProtocol
		{
			get
			{
				return webProtocol;
			}
		}
	}
}
