/*
 * Builds a mailbox description from a Mailbox element by walking an XmlTextReader forward and
 * keeping the MailboxId and PrimarySmtpAddress text. It leaves the reader on the Mailbox end tag,
 * or on an empty Mailbox element, so the caller's own loop can read past it.
 */
using System.Xml;


namespace Independentsoft.Exchange
{
	public class PreviewItemMailbox
	{
		private string mailboxId;
		/// <summary>
		/// The mailbox identifier.
		/// </summary>
		public string MailboxId
		{
			get{return mailboxId;}
		}


		private string primarySmtpAddress;
		/// <summary>
		/// The email address for the mailbox.
		/// </summary>
		public string PrimarySmtpAddress
		{
			get{return primarySmtpAddress;}
		}

        public PreviewItemMailbox()
        {
        }


        internal PreviewItemMailbox(XmlTextReader reader)
		{
			Parse(reader);
		}


		private void Parse(XmlTextReader reader)
		{
			while (true)
			{                
				if(reader.IsStartElement("MailboxId","http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					mailboxId = reader.ReadString();
				}
				else if(reader.IsStartElement("PrimarySmtpAddress","http://schemas.microsoft.com/exchange/services/2006/types"))
				{					
					primarySmtpAddress = reader.ReadString();
				}

				// A closing Mailbox tag ends the walk. A self-closing Mailbox has no end tag to
				// wait for, so it returns at once with both fields still null.
				if(reader.LocalName == "Mailbox" && reader.NamespaceURI =="http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType ==  XmlNodeType.EndElement)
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


		public override string ToString()
		{
			if(primarySmtpAddress != null)
			{
				return primarySmtpAddress;
			}
			else
			{
				return base.ToString ();
			}
		}
	}
}
