/*
 * Reads one Account element of an Autodiscover response into fields: account type, action,
 * redirect targets, image and service-home paths, an error, and protocol settings. Parse walks the
 * reader forward and copies the text of known child elements. Each Protocol child is gathered into
 * local values and then turned into an Exchange, ExchangeProxy or Web protocol object, depending
 * on its Type. A default-constructed Account keeps every field null. The reader is left on the
 * Account end tag, or on the element itself if it is empty.
 */
namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// Represents a contain information for an Account.
	/// </summary>
	public class Account
	{
		/// <summary>
		/// The string fields hold raw element text, or null when the element was absent.
		/// </summary>
		private string type;
		private string action;
		private string redirectUrl;
		private string redirectEmailAddress;
		private string imagePath;
		private string serviceHomeUrl;
		/// <summary>
		/// Only one object of each protocol kind is kept; a later Protocol of the same kind
		/// replaces the earlier one.
		/// </summary>
		private ExchangeProtocol exchangeProtocol;
		private ExchangeProxyProtocol exchangeProxyProtocol;
		private WebProtocol webProtocol;
		/// <summary>
		/// Set from an Error child; null when the response had none.
		/// </summary>
		private Error error;

		public Account()
		{
		}

		/// <summary>
		/// Expects the reader on the Account start tag or inside it, since parsing stops at the
		/// first Account end tag it meets.
		/// </summary>
		internal Account(System.Xml.XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(System.Xml.XmlTextReader reader)
		{
			// Each pass tests the current node against the known children; ReadString takes an
			// element's text, and the Read at the bottom advances one node. Matching uses both the
			// local name and the 2006a Outlook response namespace, so the same names in another
			// namespace are ignored.
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "AccountType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
                    // AccountType text is stored as it is, with no check against expected values.
                    type = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Action" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					action = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "RedirectURL" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					// Redirect URL and address are only stored here; nothing in Parse follows a
					// redirect.
					redirectUrl = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "RedirectAddr" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					redirectEmailAddress = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Image" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					imagePath = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "ServiceHome" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					serviceHomeUrl = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Error" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					// Error is built from the same reader, so parsing resumes wherever its
					// constructor leaves the reader.
					error = new Error(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "Protocol" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					// These locals start fresh for every Protocol element, so values from one
					// Protocol never carry into the next. A Protocol with no Type child is treated
					// as Exchange.
					ProtocolType protocolType = ProtocolType.Exchange;
					AuthenticationPackage authenticationPackage = AuthenticationPackage.None;

					// Each value stays null when its child element is absent, and that null is
					// copied through to the protocol object.
					string server = null;
					string serverDn = null;
					string serverVersion = null;
					string activeDirectory = null;
					string mdbdn = null;
					string asUrl = null;
					string ewsUrl = null;
					string umUrl = null;
					string oofUrl = null;
					string oabUrl = null;
					// SSL counts as on unless the element explicitly says off or false.
					bool sslEnabled = true;
					string ecpUrl = null;
					string ecpUrlUm = null;
					string ecpUrlAggr = null;
					string ecpUrlSms = null;
					string ecpUrlMt = null;
					string ecpUrlRet = null;
					string publicFolderServer = null;

					InternalAccess internalAccess = null;
					ExternalAccess externalAccess = null;
					
					// Inner loop that gathers this Protocol's children until its end tag or an
					// empty Protocol element.
					while(true)
					{
                        if (reader.IsStartElement() && reader.LocalName == "Type" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							string pt= reader.ReadString();
								
							// An empty Type keeps the Exchange default; the same check guards
							// AuthPackage below, which then keeps None.
							if(pt != null && pt.Length > 0)
							{
								protocolType = EnumUtil.ParseProtocolType(pt);
							}
						}
                        else if (reader.IsStartElement() && reader.LocalName == "AuthPackage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							string ap= reader.ReadString();
								
							if(ap != null && ap.Length > 0)
							{
								authenticationPackage = EnumUtil.ParseAuthenticationPackage(ap);
							}
						}
                        else if (reader.IsStartElement() && reader.LocalName == "Server" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							server= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "ServerDN" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							serverDn= reader.ReadString();	
						}
						else if(reader.IsStartElement() && reader.LocalName == "ServerVersion" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							serverVersion = reader.ReadString();
						}
                        else if (reader.IsStartElement() && reader.LocalName == "AD" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							activeDirectory= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "MdbDN" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							mdbdn= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "ASUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							asUrl= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "EwsUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							ewsUrl= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "UMUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							umUrl= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "OOFUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							oofUrl= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "OABUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							oabUrl= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "SSL" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							// An empty SSL element yields an empty string, which is neither off
							// nor false, so SSL stays enabled.
							string sslString = reader.ReadString();
							// Lowercasing first makes the comparison case-insensitive: "Off",
							// "FALSE" and "false" all disable SSL, while "On", "true" or any other
							// text keeps it enabled.
							sslString = sslString.ToLower();

							if(sslString == "off" || sslString == "false")
							{
								sslEnabled = false;
							}
						}
                        else if (reader.IsStartElement() && reader.LocalName == "EcpUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							ecpUrl= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "EcpUrl-um" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							ecpUrlUm= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "EcpUrl-aggr" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							ecpUrlAggr= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "EcpUrl-sms" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							ecpUrlSms= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "EcpUrl-mt" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							ecpUrlMt= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "EcpUrl-ret" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							ecpUrlRet= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "PublicFolderServer" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							publicFolderServer= reader.ReadString();	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "Internal" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							// Internal and External are handed to their own parsers. Their results
							// are used only when the protocol turns out to be neither Exchange nor
							// ExchangeProxy.
							internalAccess = new InternalAccess(reader);	
						}
                        else if (reader.IsStartElement() && reader.LocalName == "External" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							externalAccess = new ExternalAccess(reader);
						}

                        // Stop on the Protocol end tag, or right away when the Protocol element
                        // was empty and has nothing inside to read.
                        if (reader.LocalName == "Protocol" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
						{
							if(reader.NodeType == System.Xml.XmlNodeType.EndElement)
							{
								break;
							}
							else if(reader.IsEmptyElement)
							{
								break;
							}
						}

						reader.Read();
					}

					// Building waits until the inner loop is done, so the Type decides the class
					// whatever order the children came in. For example, a Type parsed as
					// ExchangeProxy with Server and EwsUrl yields an ExchangeProxyProtocol
					// carrying those two values, while any Internal or External children are
					// dropped.
					if(protocolType == ProtocolType.Exchange)
					{
						// Exchange receives every gathered setting except the internal and
						// external access blocks.
						exchangeProtocol = new ExchangeProtocol();
						exchangeProtocol.AuthenticationPackage = authenticationPackage;
						exchangeProtocol.Server = server;
						exchangeProtocol.ServerDN = serverDn;
						exchangeProtocol.ServerVersion = serverVersion;
						exchangeProtocol.ActiveDirectory = activeDirectory;
						exchangeProtocol.MailboxDatabaseLegacyDN = mdbdn;
						exchangeProtocol.AvailabilityServiceUrl = asUrl;
						exchangeProtocol.ExchangeWebServiceUrl = ewsUrl;
						exchangeProtocol.UnifiedMessagingServiceUrl = umUrl;
						exchangeProtocol.OutOfOfficeUrl = oofUrl;
						exchangeProtocol.OfflineAddressBookUrl = oabUrl;
						exchangeProtocol.SslEnabled = sslEnabled;
						exchangeProtocol.ExchangeControlPanelUrl = ecpUrl;
						exchangeProtocol.ExchangeControlPanelUnifiedMessagingUrl = ecpUrlUm;
						exchangeProtocol.ExchangeControlPanelEmailAggregationUrl= ecpUrlAggr;
						exchangeProtocol.ExchangeControlPanelTextMessagingUrl = ecpUrlSms;
						exchangeProtocol.ExchangeControlPanelMessageTrackingUrl = ecpUrlMt;
						exchangeProtocol.ExchangeControlPanelRetentionTagsUrl = ecpUrlRet;
						exchangeProtocol.PublicFolderServer = publicFolderServer;
					}
					else if(protocolType == ProtocolType.ExchangeProxy)
					{
						// Same field copy as the Exchange branch, into the proxy protocol type.
						exchangeProxyProtocol = new ExchangeProxyProtocol();
						exchangeProxyProtocol.AuthenticationPackage = authenticationPackage;
						exchangeProxyProtocol.Server = server;
						exchangeProxyProtocol.ServerDN = serverDn;
						exchangeProxyProtocol.ServerVersion = serverVersion;
						exchangeProxyProtocol.ActiveDirectory = activeDirectory;
						exchangeProxyProtocol.MailboxDatabaseLegacyDN = mdbdn;
						exchangeProxyProtocol.AvailabilityServiceUrl = asUrl;
						exchangeProxyProtocol.ExchangeWebServiceUrl = ewsUrl;
						exchangeProxyProtocol.UnifiedMessagingServiceUrl = umUrl;
						exchangeProxyProtocol.OutOfOfficeUrl = oofUrl;
						exchangeProxyProtocol.OfflineAddressBookUrl = oabUrl;
						exchangeProxyProtocol.SslEnabled = sslEnabled;
						exchangeProxyProtocol.ExchangeControlPanelUrl = ecpUrl;
						exchangeProxyProtocol.ExchangeControlPanelUnifiedMessagingUrl = ecpUrlUm;
						exchangeProxyProtocol.ExchangeControlPanelEmailAggregationUrl= ecpUrlAggr;
						exchangeProxyProtocol.ExchangeControlPanelTextMessagingUrl = ecpUrlSms;
						exchangeProxyProtocol.ExchangeControlPanelMessageTrackingUrl = ecpUrlMt;
						exchangeProxyProtocol.ExchangeControlPanelRetentionTagsUrl = ecpUrlRet;
						exchangeProxyProtocol.PublicFolderServer = publicFolderServer;
					}
					else
					{
						// Every other protocol type becomes a WebProtocol that holds just the
						// access blocks; the server, URL, SSL and authentication values read for
						// it are discarded.
						webProtocol = new WebProtocol();
						webProtocol.InternalAccess = internalAccess;
						webProtocol.ExternalAccess = externalAccess;
					}
				}

                // After a Protocol is handled, the reader sits on the Protocol end tag, which does
                // not match Account, so the outer loop moves on. The outer loop ends on the
                // Account end tag, or immediately for an empty Account element.
                if (reader.LocalName == "Account" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					if(reader.NodeType == System.Xml.XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						break;
					}
				}

				reader.Read();
			}
		}

		/// <summary>
		/// Gets the account type. This value is "Email" for all responses.
		/// </summary>
		public string Type
		{
			get{return type;}
		}

		/// <summary>
		/// Gets the action for this account.
		/// </summary>
		public string Action
		{
			get{return action;}
		}

		/// <summary>
		/// Gets the URL for any redirect.
		/// </summary>
		public string RedirectUrl
		{
			get{return redirectUrl;}
		}

		/// <summary>
		/// Gets the alternative e-mail address for any redirect.
		/// </summary>
		public string RedirectEmailAddress
		{
			get{return redirectEmailAddress;}
		}

		/// <summary>
		/// Gets the path to an image for the organization.
		/// </summary>
		public string ImagePath
		{
			get{return imagePath;}
		}

		/// <summary>
		/// Gets the Web site that describes the service in further detail.
		/// </summary>
		public string ServiceHomeUrl
		{
			get{return serviceHomeUrl;}
		}

		/// <summary>
		/// Gets the information that is required to configure a Microsoft Outlook client profile.
		/// </summary>
		public ExchangeProtocol ExchangeProtocol
		{
			// Null unless a Protocol of the Exchange type was parsed.
			get{return exchangeProtocol;}
		}

		/// <summary>
		/// Gets the information that is required to configure a Microsoft Outlook client profile.
		/// </summary>
		public ExchangeProxyProtocol ExchangeProxyProtocol
		{
			// Null unless a Protocol of the ExchangeProxy type was parsed.
			get{return exchangeProxyProtocol;}
		}

		/// <summary>
		/// Gets the internal and external web access information.
		/// </summary>
		public WebProtocol WebProtocol
		{
			// Set for any Protocol whose type is neither Exchange nor ExchangeProxy; null
			// otherwise.
			get{return webProtocol;}
		}

		/// <summary>
		/// Gets the error that the client can display to the user.
		/// </summary>
		public Error Error
		{
			// Null unless the Account contained an Error element.
			get{return error;}
		}
	}
}
