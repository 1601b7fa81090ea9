using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a e-mail address and information for an Active Directory contact.
	/// </summary>
	public class Resolution
	{
		private Mailbox mailbox;
		private Contact contact;

		/// <summary>
		/// Initializes an instance of Resolution object.
		/// </summary>
		public Resolution()
		{ 
		}

		internal Resolution(XmlTextReader reader)
		{			
			Parse(reader);
		}
		
		/// <summary>
		/// Reads one Resolution element until its end tag, or an empty Resolution element, and
		/// keeps the last Mailbox and Contact found. Either one can stay null when the server
		/// leaves it out.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while(true)
			{				
				if(reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					mailbox = new Mailbox(reader);					
				}	
				else if(reader.IsStartElement() && reader.LocalName == "Contact" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					contact = new Contact(reader);					
				}				
				
				if(reader.LocalName == "Resolution" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
				{
					break;
				}

				reader.Read();
			}
		}
		
		/// <summary>
		/// Gets a string that represents the current object.
		/// </summary>		
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{			
			// The mailbox text is shown when a mailbox is present. A resolution that has only a
			// contact falls back to the type name.
			if(mailbox != null)
			{
				return mailbox.ToString();
			}
			return base.ToString ();
		}

		/// <summary>
		/// Gets a Mailbox.
		/// </summary>
		public Mailbox Mailbox
		{
			get
			{
				return mailbox;
			}
		}

		/// <summary>
		/// Gets a Contact.
		/// </summary>
		public Contact Contact
		{
			get
			{
				return contact;
			}
		}		
	}
}
