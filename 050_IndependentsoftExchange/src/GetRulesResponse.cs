/*
 * Parses the reply to an inbox rules request; the element names are GetInboxRulesResponse and
 * InboxRules, not the class name. The outer loop scans the stream for ServerVersionInfo and the
 * response element. A loop bounded by the response element reads the status fields and the
 * OutlookRuleBlobExists flag. A third loop inside InboxRules builds one Rule per Rule element. The
 * results are exposed through OutlookRuleBlobExists and Rules.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	public class GetRulesResponse : Response
	{
		/// <summary>
		/// Stays false when the reply omits OutlookRuleBlobExists or leaves it empty.
		/// </summary>
		bool outlookRuleBlobExists = false;
		/// <summary>
		/// Gets one Rule per Rule element under InboxRules, kept in reply order.
		/// </summary>
		private IList<Rule> rules = new List<Rule>();

		/// <summary>
		/// Private, so outside code can't create a response without a stream.
		/// </summary>
		private GetRulesResponse()
		{
			
		}

		/// <summary>
		/// Everything is parsed here, and parse failures such as XmlException or FormatException
		/// propagate from the constructor.
		/// </summary>
		internal GetRulesResponse(Stream stream)
		{
			Parse(stream);
		}

		private void Parse(Stream stream)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			// The reply's external DTDs or entities are never fetched.
			reader.XmlResolver = null;

			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "GetInboxRulesResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					String response = reader.GetAttribute("ResponseClass");

					// The inherited response class only changes when the attribute carries text.
					if (response != null && response.Length > 0)
					{
                        responseClass = EnumUtil.ParseResponseClass(response);
					}

					// The first pass sits on the response start tag, which matches no branch. A
					// self-closed response element breaks at once; otherwise Read moves into its
					// children.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							message = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							string reminderResponse = reader.ReadString();
							// The code text is passed to ParseResponseCode even if it is empty.
							responseCode = EnumUtil.ParseResponseCode(reminderResponse);
						}
						else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							descriptiveLinkKey = reader.ReadString();
						}
						else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							xmlMessage = reader.ReadInnerXml();
						}
						else if (reader.IsStartElement() && reader.LocalName == "OutlookRuleBlobExists" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							string blobExists = reader.ReadString();

							// An empty element gives an empty string from ReadString, which is
							// skipped so the flag keeps its false default.
							if (blobExists != null && blobExists.Length > 0)
							{
								// Boolean.Parse ignores case and surrounding white space, so
								// "True" gives true, while "1" throws FormatException out of the
								// constructor.
								outlookRuleBlobExists = Boolean.Parse(blobExists);
							}
						}
						else if (reader.IsStartElement() && reader.LocalName == "InboxRules" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							// Entered on the InboxRules start tag, so a self-closed <InboxRules/>
							// ends the loop before any rule is read.
							while (true)
							{
								if (reader.IsStartElement() && reader.LocalName == "Rule" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
								{
									// Rule reads its element from the same reader, and the end
									// check then runs wherever Rule left it.
									Rule rule = new Rule(reader);
									rules.Add(rule);
								}

								// The break leaves the reader on the InboxRules closing tag; the
								// end check below doesn't match it, and Read moves on.
								if (reader.LocalName == "InboxRules" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
								{
									break;
								}

								reader.Read();
							}
						}

						// Leaving at the response's closing tag returns control to the outer loop,
						// which reads on to the end of the stream.
						if (reader.LocalName == "GetInboxRulesResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
			}
		}

		public bool OutlookRuleBlobExists
		{
			get
			{
				return outlookRuleBlobExists;
			}
		}

		/// <summary>
		/// The list is returned directly, so caller edits change this response.
		/// </summary>
		public IList<Rule> Rules
		{
			get
			{
				return rules;
			}
		}
	}				
}
