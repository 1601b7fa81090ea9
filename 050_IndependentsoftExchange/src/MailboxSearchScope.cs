using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents an  mailbox search scope.
	/// </summary>
	public class MailboxSearchScope
	{
		private string mailbox;
		/// <summary>
		/// The default is All, so a scope built with only a mailbox searches every location.
		/// </summary>
		private MailboxSearchLocation searchScope = MailboxSearchLocation.All;

		/// <summary>
		/// Constructs a new MailboxSearchScope.
		/// </summary>
		public MailboxSearchScope()
		{
		}

		/// <summary>
		/// Constructs a new MailboxSearchScope.
		/// </summary>
		/// <param name="mailbox">mailbox</param>
		public MailboxSearchScope(string mailbox)
		{
			this.mailbox = mailbox;
		}

		/// <summary>
		/// Constructs a new MailboxSearchScope.
		/// </summary>
		/// <param name="mailbox">mailbox</param>
		/// <param name="searchScope">search scope</param>
		public MailboxSearchScope(string mailbox, MailboxSearchLocation searchScope)
		{
			this.mailbox = mailbox;
			this.searchScope = searchScope;
		}

		internal MailboxSearchScope(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "Mailbox" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					mailbox = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "SearchScope" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					string text = reader.ReadString();
					// An empty SearchScope element keeps the current value, which is All unless
					// set.
					if(text != null && text.Length > 0)
					{
						searchScope = EnumUtil.ParseMailboxSearchLocation(text);
					} 
				}
				
				// Parsing stops on this element's end tag or on a self-closing tag.
				if((reader.LocalName == "MailboxSearchScope") && (reader.NamespaceURI == Constants.TypesNamespace))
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

		internal string ToXml()
		{
			string returnValue = "<t:MailboxSearchScope>";
			
			// A null mailbox leaves out the Mailbox element, but SearchScope is always written.
			if(mailbox != null)
			{
				returnValue += "<t:Mailbox>" + Util.EncodeEscapeCharacters(mailbox) + "</t:Mailbox>";
			}
			returnValue += "<t:SearchScope>" + EnumUtil.ParseMailboxSearchLocation(searchScope) + "</t:SearchScope>";
			
			returnValue += "</t:MailboxSearchScope>";
			
			return returnValue;
		}

		/// <summary>
		/// Represents a mailbox object 
		/// </summary>
		public string Mailbox 
		{
			get{return mailbox;}
			set{mailbox = value;}
		}

		/// <summary>
		/// Represents a searchable portion of a mailbox.
		/// </summary>
		public MailboxSearchLocation SearchScope 
		{
			get{return searchScope;}
			set{searchScope = value;}
		}
	}
}
