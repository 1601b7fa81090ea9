/*
 * Holds a search query and its list of mailbox scopes. These are either set by the caller for a
 * request or filled in from a response reader. Parse reads the Query text and gives each
 * MailboxSearchScope element to that class's parser. ToXml writes the same shape back with the t:
 * prefix, escaping the query and letting each scope write its own XML.
 */
using System.Xml;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents an  mailbox query.
	/// </summary>
	public class MailboxQuery
	{
		private string query;
		private IList<MailboxSearchScope> mailboxSearchScopes = new List<MailboxSearchScope>();

		/// <summary>
		/// Constructs a new MailboxQuery.
		/// </summary>
		public MailboxQuery()
		{
		}

		/// <summary>
		/// Constructs a new MailboxQuery,
		/// </summary>
		/// <param name="query">search query</param>
		/// <param name="mailboxSearchScope">search scope</param>
		public MailboxQuery(string query, MailboxSearchScope mailboxSearchScope)
		{
			this.query = query;
			this.mailboxSearchScopes.Add(mailboxSearchScope);
		}

		/// <summary>
		/// Constructs a new MailboxQuery,
		/// </summary>
		/// <param name="query">search query</param>
		/// <param name="mailboxSearchScopes">search scopes</param>
		public MailboxQuery(string query, IList<MailboxSearchScope> mailboxSearchScopes)
		{
			this.query = query;
			// The caller's list is stored as given, not copied, so later changes to it show
			// through MailboxSearchScopes.
			this.mailboxSearchScopes = mailboxSearchScopes;
		}

		internal MailboxQuery(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "Query" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					query = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "MailboxSearchScopes" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					// Reads scope children until the MailboxSearchScopes end tag, or stops at once
					// if that element is empty. Each scope's parser moves the reader past its own
					// end tag, and this loop then reads on from there.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == "MailboxSearchScope" && reader.NamespaceURI == Constants.TypesNamespace)
						{
							MailboxSearchScope mailboxSearchScope = new MailboxSearchScope(reader);
							mailboxSearchScopes.Add(mailboxSearchScope);
						}

						if ((reader.LocalName == "MailboxSearchScopes" && reader.NamespaceURI == Constants.TypesNamespace) && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
				
				// Both MailboxQuery and its children are matched in the types namespace. An empty
				// MailboxQuery returns without reading further.
				if((reader.LocalName == "MailboxQuery") && (reader.NamespaceURI == Constants.TypesNamespace))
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
			string returnValue = "<t:MailboxQuery>";
			
			// A null query leaves out the Query element entirely.
			if(query != null)
			{
				returnValue += "<t:Query>" + Util.EncodeEscapeCharacters(query) + "</t:Query>";
			}

			// The scopes wrapper is always written, even with zero scopes, giving
			// "<t:MailboxSearchScopes></t:MailboxSearchScopes>".
			returnValue += "<t:MailboxSearchScopes>";
			for(int i = 0; i < mailboxSearchScopes.Count; i++)
			{
				returnValue += mailboxSearchScopes[i].ToXml();
			}
			returnValue += "</t:MailboxSearchScopes>";
			
			returnValue += "</t:MailboxQuery>";
			
			return returnValue;
		}

		/// <summary>
		/// Keyword-based search query written in KeyQL or Advanced Query Syntax 
		/// </summary>
		public string Query 
		{
			get{return query;}
			set{query = value;}
		}

		/// <summary>
		/// List of MailboxSearchScope. objects
		/// </summary>
		public IList<MailboxSearchScope> MailboxSearchScopes 
		{
			get{return mailboxSearchScopes;}
		}
	}
}
