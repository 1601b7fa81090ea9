/*
 * Builds a hold-on-mailboxes response by reading a whole response stream with its own XML reader.
 * Parse fills the status fields inherited from Response and the MailboxHoldResult from the
 * elements it meets. It reads until the stream ends rather than stopping at a closing tag.
 */
using System.IO;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class HoldOnMailboxesInfo : Response
	{
		private MailboxHoldResult mailboxHoldResult;

		private HoldOnMailboxesInfo() {}

		/// <summary>
		/// localName names the response element whose ResponseClass attribute is read, so one
		/// parser can serve more than one response element name.
		/// </summary>
		internal HoldOnMailboxesInfo(Stream stream, string localName)
		{
			Parse(stream, localName);
		}

		private void Parse(Stream stream, string localName)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			// With no resolver set, the reader does not fetch external resources that the document
			// refers to.
			reader.XmlResolver = null;

			// Every node of the stream is visited, and a repeated element overwrites what an
			// earlier one set.
			while(reader.Read())
			{
				if(reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == localName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string responseClassValue = reader.GetAttribute("ResponseClass");

					// A missing or empty ResponseClass attribute leaves the inherited value
					// unchanged.
					if(responseClassValue != null && responseClassValue.Length > 0)
					{
						responseClass = EnumUtil.ParseResponseClass(responseClassValue);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					message = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string responseCodeValue = reader.ReadString();
					responseCode = EnumUtil.ParseResponseCode(responseCodeValue);
				}
				else if(reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					descriptiveLinkKey = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					xmlMessage = reader.ReadInnerXml();
				}
				else if(reader.IsStartElement() && reader.LocalName == "MailboxHoldResult" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					mailboxHoldResult = new MailboxHoldResult(reader);
				}
			}
		}

		public MailboxHoldResult MailboxHoldResult 
		{
			get
			{
				return mailboxHoldResult;
			}
		}

	}
}
