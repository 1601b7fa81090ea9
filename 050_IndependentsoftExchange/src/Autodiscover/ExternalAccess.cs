/*
 * Reads one External element of an Outlook Autodiscover response from an XmlTextReader, collecting
 * OWAUrl entries into a list and turning each Protocol child into a settings object. For each
 * Protocol, the text of its child elements is first gathered into local variables. When the
 * Protocol closes, its Type value decides whether those values fill an ExchangeProtocol, an
 * ExchangeProxyProtocol or a WebProtocol. Parsing moves forward on the caller's reader and stops
 * on this element's own External end tag, where the caller resumes. An External nested inside a
 * Protocol is parsed by a recursive instance of this class and attached to the WebProtocol.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange.Autodiscover
{
	public class ExternalAccess
	{
		/// <summary>
		/// Filled in document order, one entry per OWAUrl element met at this level. It starts as
		/// an empty list and stays empty if there are none, so callers never see null here.
		/// </summary>
		private IList<OutlookWebAccessUrl> outlookWebAccessUrls = new List<OutlookWebAccessUrl>();
		/// <summary>
		/// Each of the three protocol fields stays null unless a Protocol of that kind is parsed. A
		/// second Protocol of the same kind replaces the object built from the first.
		/// </summary>
		private ExchangeProtocol exchangeProtocol;
		private ExchangeProxyProtocol exchangeProxyProtocol;
		private WebProtocol webProtocol;
		public IList<OutlookWebAccessUrl> OutlookWebAccessUrls
		{
			get
			{
				return this.outlookWebAccessUrls;
			}
		}

		public ExchangeProtocol ExchangeProtocol
		{
			get
			{
				return this.exchangeProtocol;
			}
		}

		public ExchangeProxyProtocol ExchangeProxyProtocol
		{
			get
			{
				return this.exchangeProxyProtocol;
			}
		}

		public WebProtocol WebProtocol
		{
			get
			{
				return this.webProtocol;
			}
		}

		/// <summary>
		/// Leaves the URL list empty and all three protocol properties null, because they have no
		/// setters and only Parse assigns them.
		/// </summary>
		public ExternalAccess()
		{
		}
		/// <summary>
		/// Expects the reader on the External start tag. An empty &lt;External/&gt; returns at once
		/// with nothing parsed; otherwise reading continues up to the matching end tag, and the
		/// reader is left there.
		/// </summary>
		internal ExternalAccess(XmlTextReader reader)
		{
			this.Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			// Each pass looks at the current node, then advances one node at the bottom. Branches
			// that read content leave the reader on that content's last node, so the advance steps
			// past it.
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "OWAUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					// The OutlookWebAccessUrl constructor reads from the shared reader, so where
					// it leaves the reader decides which node this loop inspects next.
					OutlookWebAccessUrl outlookWebAccessUrl = new OutlookWebAccessUrl(reader);
					this.outlookWebAccessUrls.Add(outlookWebAccessUrl);
				}
				else
				{
					if (reader.IsStartElement() && reader.LocalName == "Protocol" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
					{
						// Defaults for children that are absent or empty: a Protocol without a
						// Type counts as Exchange, AuthPackage is None and SSL is on.
						ProtocolType type = ProtocolType.Exchange;
						AuthenticationPackage authenticationPackage = AuthenticationPackage.None;
						string server = null;
						string serverDN = null;
						string serverVersion = null;
						string active = null;
						string mDB = null;
						string aSUrl = null;
						string eWSUrl = null;
						string uMUrl = null;
						string oOFUrl = null;
						string offlineAddressBook = null;
						bool ssl = true;
						string eCPUrl = null;
						string eCPUnifiedMessagingUrl = null;
						string eCPEmailAggregationUrl = null;
						string eCPTextMessagingUrl = null;
						string eCPMessageTrackingUrl = null;
						string eCPRetentionTagsUrl = null;
						string publicFolder = null;
						InternalAccess internalAccess = null;
						ExternalAccess externalAccess = null;
						// Walks the Protocol's descendants, matching known children by local name
						// in the 2006a namespace and passing over anything else. A child that
						// appears twice keeps its last value.
						while (true)
						{
							if (reader.IsStartElement() && reader.LocalName == "Type" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
							{
								// ReadString leaves the reader on this element's end tag, and the
								// Read at the bottom of the loop moves past it. The same holds for
								// every text child below.
								string value = reader.ReadString();
								if (value != null && value.Length > 0)
								{
									// An empty Type skips the parse and keeps the Exchange
									// default.
									type = EnumUtil.ParseProtocolType(value);
								}
							}
							else
							{
								if (reader.IsStartElement() && reader.LocalName == "AuthPackage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
								{
									string value2 = reader.ReadString();
									if (value2 != null && value2.Length > 0)
									{
										authenticationPackage = EnumUtil.ParseAuthenticationPackage(value2);
									}
								}
								else
								{
									if (reader.IsStartElement() && reader.LocalName == "Server" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
									{
										server = reader.ReadString();
									}
									else
									{
										if (reader.IsStartElement() && reader.LocalName == "ServerDN" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
										{
											serverDN = reader.ReadString();
										}
										else
										{
											if (reader.IsStartElement() && reader.LocalName == "ServerVersion" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
											{
												serverVersion = reader.ReadString();
											}
											else
											{
												if (reader.IsStartElement() && reader.LocalName == "AD" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
												{
													active = reader.ReadString();
												}
												else
												{
													if (reader.IsStartElement() && reader.LocalName == "MdbDN" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
													{
														mDB = reader.ReadString();
													}
													else
													{
														if (reader.IsStartElement() && reader.LocalName == "ASUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
														{
															aSUrl = reader.ReadString();
														}
														else
														{
															if (reader.IsStartElement() && reader.LocalName == "EwsUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
															{
																eWSUrl = reader.ReadString();
															}
															else
															{
																if (reader.IsStartElement() && reader.LocalName == "UMUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
																{
																	uMUrl = reader.ReadString();
																}
																else
																{
																	if (reader.IsStartElement() && reader.LocalName == "OOFUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
																	{
																		oOFUrl = reader.ReadString();
																	}
																	else
																	{
																		if (reader.IsStartElement() && reader.LocalName == "OABUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
																		{
																			offlineAddressBook = reader.ReadString();
																		}
																		else
																		{
																			if (reader.IsStartElement() && reader.LocalName == "SSL" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
																			{
																				string sslText = reader.ReadString();
																				// Only "off" or "false", in any letter case, turns
																				// SSL off. "on", "true", an empty value or any other
																				// text leaves it true; for example, "FALSE" lowers
																				// to "false" and sets ssl to false.
																				sslText = sslText.ToLower();
																				if (sslText == "off" || sslText == "false")
																				{
																					ssl = false;
																				}
																			}
																			else
																			{
																				if (reader.IsStartElement() && reader.LocalName == "EcpUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
																				{
																					eCPUrl = reader.ReadString();
																				}
																				else
																				{
																					if (reader.IsStartElement() && reader.LocalName == "EcpUrl-um" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
																					{
																						eCPUnifiedMessagingUrl = reader.ReadString();
																					}
																					else
																					{
																						if (reader.IsStartElement() && reader.LocalName == "EcpUrl-aggr" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
																						{
																							eCPEmailAggregationUrl = reader.ReadString();
																						}
																						else
																						{
																							if (reader.IsStartElement() && reader.LocalName == "EcpUrl-sms" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
																							{
																								eCPTextMessagingUrl = reader.ReadString();
																							}
																							else
																							{
																								if (reader.IsStartElement() && reader.LocalName == "EcpUrl-mt" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
																								{
																									eCPMessageTrackingUrl = reader.ReadString();
																								}
																								else
																								{
																									if (reader.IsStartElement() && reader.LocalName == "EcpUrl-ret" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
																									{
																										eCPRetentionTagsUrl = reader.ReadString();
																									}
																									else
																									{
																										if (reader.IsStartElement() && reader.LocalName == "PublicFolderServer" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
																										{
																											publicFolder = reader.ReadString();
																										}
																										else
																										{
																											if (reader.IsStartElement() && reader.LocalName == "Internal" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
																											{
																												// InternalAccess parses from the shared reader. Its
																												// result is kept only if the Type is neither
																												// Exchange nor ExchangeProxy.
																												internalAccess = new InternalAccess(reader);
																											}
																											else
																											{
																												if (reader.IsStartElement() && reader.LocalName == "External" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
																												{
																													// Recursive parse of a nested External block. The
																													// inner instance stops on that block's own end tag,
																													// and this Protocol loop then reads past it, so the
																													// outer Parse never mistakes it for its own end.
																													externalAccess = new ExternalAccess(reader);
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
							// Ends the Protocol loop on </Protocol>, or at once on an empty
							// <Protocol/>. The empty case then yields an ExchangeProtocol built
							// entirely from the defaults above.
							if (reader.LocalName == "Protocol" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
							{
								break;
							}
							reader.Read();
						}
						// The Type is applied only after the whole Protocol has been read, so the
						// order of its children does not matter. Exchange and ExchangeProxy
						// receive the same text values and drop any Internal or External blocks.
						if (type == ProtocolType.Exchange)
						{
							this.exchangeProtocol = new ExchangeProtocol();
							this.exchangeProtocol.AuthenticationPackage = authenticationPackage;
							this.exchangeProtocol.Server = server;
							this.exchangeProtocol.ServerDN = serverDN;
							this.exchangeProtocol.ServerVersion = serverVersion;
							this.exchangeProtocol.ActiveDirectory = active;
							this.exchangeProtocol.MailboxDatabaseLegacyDN = mDB;
							this.exchangeProtocol.AvailabilityServiceUrl = aSUrl;
							this.exchangeProtocol.ExchangeWebServiceUrl = eWSUrl;
							this.exchangeProtocol.UnifiedMessagingServiceUrl = uMUrl;
							this.exchangeProtocol.OutOfOfficeUrl = oOFUrl;
							this.exchangeProtocol.OfflineAddressBookUrl = offlineAddressBook;
							this.exchangeProtocol.SslEnabled = ssl;
							this.exchangeProtocol.ExchangeControlPanelUrl = eCPUrl;
							this.exchangeProtocol.ExchangeControlPanelUnifiedMessagingUrl = eCPUnifiedMessagingUrl;
							this.exchangeProtocol.ExchangeControlPanelEmailAggregationUrl = eCPEmailAggregationUrl;
							this.exchangeProtocol.ExchangeControlPanelTextMessagingUrl = eCPTextMessagingUrl;
							this.exchangeProtocol.ExchangeControlPanelMessageTrackingUrl = eCPMessageTrackingUrl;
							this.exchangeProtocol.ExchangeControlPanelRetentionTagsUrl = eCPRetentionTagsUrl;
							this.exchangeProtocol.PublicFolderServer = publicFolder;
						}
						else
						{
							if (type == ProtocolType.ExchangeProxy)
							{
								this.exchangeProxyProtocol = new ExchangeProxyProtocol();
								this.exchangeProxyProtocol.AuthenticationPackage = authenticationPackage;
								this.exchangeProxyProtocol.Server = server;
								this.exchangeProxyProtocol.ServerDN = serverDN;
								this.exchangeProxyProtocol.ServerVersion = serverVersion;
								this.exchangeProxyProtocol.ActiveDirectory = active;
								this.exchangeProxyProtocol.MailboxDatabaseLegacyDN = mDB;
								this.exchangeProxyProtocol.AvailabilityServiceUrl = aSUrl;
								this.exchangeProxyProtocol.ExchangeWebServiceUrl = eWSUrl;
								this.exchangeProxyProtocol.UnifiedMessagingServiceUrl = uMUrl;
								this.exchangeProxyProtocol.OutOfOfficeUrl = oOFUrl;
								this.exchangeProxyProtocol.OfflineAddressBookUrl = offlineAddressBook;
								this.exchangeProxyProtocol.SslEnabled = ssl;
								this.exchangeProxyProtocol.ExchangeControlPanelUrl = eCPUrl;
								this.exchangeProxyProtocol.ExchangeControlPanelUnifiedMessagingUrl = eCPUnifiedMessagingUrl;
								this.exchangeProxyProtocol.ExchangeControlPanelEmailAggregationUrl = eCPEmailAggregationUrl;
								this.exchangeProxyProtocol.ExchangeControlPanelTextMessagingUrl = eCPTextMessagingUrl;
								this.exchangeProxyProtocol.ExchangeControlPanelMessageTrackingUrl = eCPMessageTrackingUrl;
								this.exchangeProxyProtocol.ExchangeControlPanelRetentionTagsUrl = eCPRetentionTagsUrl;
								this.exchangeProxyProtocol.PublicFolderServer = publicFolder;
							}
							else
							{
								// Any other type that EnumUtil returns becomes a WebProtocol
								// carrying only the Internal and External blocks, either of which
								// may be null. The server and URL strings gathered above are
								// discarded.
								this.webProtocol = new WebProtocol();
								this.webProtocol.InternalAccess = internalAccess;
								this.webProtocol.ExternalAccess = externalAccess;
							}
						}
					}
				}
				// Stop test for the whole element: an External end tag in this namespace ends
				// parsing. An empty External element, such as an empty start tag on the first
				// pass, returns with nothing collected.
				if (reader.LocalName == "External" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
					{
						break;
					}
					if (reader.IsEmptyElement)
					{
						return;
					}
				}
				// Runs after either branch as well as for unmatched nodes. After a Protocol, the
				// reader sits on </Protocol>, so this advance moves on to the next sibling.
				reader.Read();
			}
		}
	}
}
