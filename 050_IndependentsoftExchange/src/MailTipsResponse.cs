/*
 * Reads one MailTips response message from XML. It takes the ResponseClass attribute first, then
 * scans forward filling the status fields inherited from Response and a MailTips object, stopping
 * at the closing or empty MailTipsResponseMessageType element of the message namespace.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Specifies get MailTips response.
	/// </summary>
	public class MailTipsResponse : Response
	{
		#region Member Variables

		private MailTips mailTips;
		
		#endregion

		private MailTipsResponse()
		{
		}

		internal MailTipsResponse(XmlTextReader reader)
		{
			Parse(reader);
		}

		#region Parse

		private void Parse(XmlTextReader reader)
		{
			// GetAttribute reads from the node the reader is on when the constructor is called, so
			// this must run before the loop moves the reader; a missing or empty attribute leaves
			// responseClass unchanged.
			string responseClassString = reader.GetAttribute("ResponseClass");

			if (responseClassString != null && responseClassString.Length > 0)
			{
				responseClass = EnumUtil.ParseResponseClass(responseClassString);
			}

			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == NamespaceUtil.MESSAGE)
				{
					message = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == NamespaceUtil.MESSAGE)
				{
					string val = reader.ReadString();
					responseCode = EnumUtil.ParseResponseCode(val);
				}
				else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == NamespaceUtil.MESSAGE)
				{
					descriptiveLinkKey = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == NamespaceUtil.MESSAGE)
				{
					xmlMessage = reader.ReadInnerXml();
				}
				else if (reader.IsStartElement() && reader.LocalName == "MailTips" && reader.NamespaceURI == NamespaceUtil.MESSAGE)
				{
					// Parsing of the nested MailTips element is handed to the MailTips constructor
					// with the same reader; if the element never appears the property stays null.
					mailTips = new MailTips(reader);
				}

				if (reader.LocalName == "MailTipsResponseMessageType" && reader.NamespaceURI == NamespaceUtil.MESSAGE)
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

		#endregion

		/// <summary>
		/// Gets the array of MailTips that are returned by the server for each recipient in the original GetMailTips request.
		/// </summary>
		public MailTips MailTips
		{
			get { return mailTips; }
		}
	}
}
