/*
 * Reads the XML reply to a password expiration request, parsed once by the internal constructor.
 * Unlike the flat dispatch used for lists, the status elements and the date are read inside a
 * nested loop. That loop starts on the response element and stops at its end, so these values are
 * only taken from its descendants. ServerVersionInfo is still matched anywhere by the outer loop,
 * and the parsed date is exposed through PasswordExpirationDate.
 */
using System;
using System.IO;
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{
	public class GetPasswordExpirationDateResponse : Response
	{
		/// <summary>
		/// DateTime.MaxValue marks that no date was read: the element was absent or its text was
		/// empty.
		/// </summary>
		private DateTime passwordExpirationDate = DateTime.MaxValue;

		/// <summary>
		/// Private, so instances only come from the stream constructor.
		/// </summary>
		private GetPasswordExpirationDateResponse()
		{
			
		}

		/// <summary>
		/// All parsing happens here; bad XML or an unreadable date throws out of the constructor.
		/// </summary>
		internal GetPasswordExpirationDateResponse(Stream stream)
		{
			Parse(stream);
		}

		private void Parse(Stream stream)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			// Leaving the resolver null stops external DTDs or entities in the reply from being
			// fetched.
			reader.XmlResolver = null;

			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "GetPasswordExpirationDateResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					String responseClass = reader.GetAttribute("ResponseClass");

					// A missing or empty attribute leaves the inherited response class unchanged.
					if (responseClass != null && responseClass.Length > 0)
					{
                        this.responseClass = EnumUtil.ParseResponseClass(responseClass);
					}

                    // The first pass sits on the response start tag, which no branch matches. If
                    // that tag is self-closed, the end check breaks at once; otherwise Read moves
                    // into its children.
                    while (true)
                    {
                        if(reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
					    {
						    message = reader.ReadString();
					    }
					    else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
					    {
						    string responseCode = reader.ReadString();
                            // Unlike the date, an empty ResponseCode is still passed on to
                            // ParseResponseCode.
                            this.responseCode = EnumUtil.ParseResponseCode(responseCode);
					    }
					    else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
					    {
						    descriptiveLinkKey = reader.ReadString();
					    }
					    else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
					    {
						    xmlMessage = reader.ReadInnerXml();
					    }
				    
					    else if (reader.IsStartElement() && reader.LocalName == "PasswordExpirationDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
					    {
						    string date = reader.ReadString();

						    // ReadString yields an empty string for an empty element, and this
						    // check skips it so the MaxValue default stays.
						    if (date != null && date.Length > 0)
						    {
							    // The invariant culture makes the result independent of the
							    // machine's locale; text that DateTime.Parse can't read throws
							    // FormatException.
							    passwordExpirationDate = DateTime.Parse(date, CultureInfo.InvariantCulture);
						    }
					    }

					    // Stopping here leaves the reader on the response's end tag, and the outer
					    // loop then carries on to the end of the stream.
					    if (reader.LocalName == "GetPasswordExpirationDateResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
					    {
						    break;
					    }

					    reader.Read();
				    }
				}				
			}
		}

		/// <summary>
		/// Holds DateTime.MaxValue unless a non-empty date was parsed.
		/// </summary>
		public DateTime PasswordExpirationDate
		{
			get
			{
				return passwordExpirationDate;
			}
		}
	}		
}
