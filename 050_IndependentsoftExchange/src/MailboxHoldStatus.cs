using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents an  mailbox hold status.
	/// </summary>
	public class MailboxHoldStatus
	{
		private string mailbox;
		private HoldStatusType status;
		private string additionalInfo;

		/// <summary>
		/// Constructs a new MailboxHoldStatus.
		/// </summary>
		public MailboxHoldStatus()
		{
		}

		internal MailboxHoldStatus(XmlTextReader reader)
		{
			Parse(reader);
		}


		/// <summary>
		/// Parsing ends on the MailboxHoldStatus end tag in the types namespace, leaving the reader
		/// there for the caller.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					mailbox = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "Status" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					string text = reader.ReadString();
					// An empty Status element keeps the enum default instead of passing empty text
					// to the parser.
					if(text != null && text.Length > 0)
					{
						status = EnumUtil.ParseHoldStatusType(text);
					} 
				}
				else if (reader.IsStartElement() && reader.LocalName == "AdditionalInfo" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					additionalInfo = reader.ReadString();
				}
				
				if((reader.LocalName == "MailboxHoldStatus") && (reader.NamespaceURI == Constants.TypesNamespace))
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						return;
					}
				}
				
				reader.Read();    
			}
		}

		/// <summary>
		/// Gets primary SMTP address of the mailbox
		/// </summary>
		public string Mailbox 
		{
			get{return mailbox;}
		}

		/// <summary>
		/// Hold status of the mailbox
		/// </summary>
		public HoldStatusType Status 
		{
			get{return status;}
		}

		/// <summary>
		/// Additional status information
		/// </summary>
		public string AdditionalInfo 
		{
			get{return additionalInfo;}
		}
	}
}
