/*
 * Captures one rejected recipient from a service response: its address, a response code and a
 * message text. Instances come only from parsing, because both constructors are internal and the
 * properties have no setters.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	public class InvalidRecipient
	{
		private string smtpAddress;
		private InvalidRecipientResponseCode responseCode;
		private string messageText;


		internal InvalidRecipient()
		{
		}

		internal InvalidRecipient(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Walks the reader forward and fills whichever of the three child elements it meets. It
		/// stops on the closing InvalidRecipient tag or on an empty InvalidRecipient element.
		/// Absent children leave their string fields null, and an absent or empty ResponseCode
		/// leaves the enum at its default value.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "SmtpAddress" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					smtpAddress = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string value = reader.ReadString();

					if (value != null && value.Length > 0)
					{
						responseCode = EnumUtil.ParseInvalidRecipientResponseCode(value);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					messageText = reader.ReadString();
				}

				if (reader.LocalName == "InvalidRecipient" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement)
					{
						break;
					}
				}

				reader.Read();
			}
		}

		public string SmtpAddress
		{
			get { return smtpAddress; }
		}

		public InvalidRecipientResponseCode ResponseCode
		{
			get { return responseCode; }
		}

		public string MessageText
		{
			get { return messageText; }
		}
	}
}
