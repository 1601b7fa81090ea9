/*
 * Pairs one user mailbox with its keyword statistics, both read from an XmlTextReader by their own
 * classes' constructors. Parse keeps reading nodes until it reaches the end tag of
 * MailboxStatisticsSearchResult, or that element written empty.
 */
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents search result for one mailbox.
	/// </summary>
	public class MailboxStatisticsSearchResult
	{
		private UserMailbox userMailbox;
		private KeywordStatisticsSearchResult keywordStatisticsSearchResult;

		/// <summary>
		/// Constructs a new MailboxStatisticsSearchResult.
		/// </summary>
		public MailboxStatisticsSearchResult()
		{
		}

		internal MailboxStatisticsSearchResult(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "UserMailbox" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					userMailbox = new UserMailbox(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "KeywordStatisticsSearchResult" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					keywordStatisticsSearchResult = new KeywordStatisticsSearchResult(reader);                    
				}

				// Both an end tag and an empty element leave the loop without another Read. The
				// reader is left on that node for the caller.
				if ((reader.LocalName == "MailboxStatisticsSearchResult" && reader.NamespaceURI == Constants.TypesNamespace) && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
				{
					break;
				}

				reader.Read();
			}
		}
	
		/// <summary>
		/// Gets the user mailbox.
		/// </summary>
		public UserMailbox UserMailbox 
		{
			get{return userMailbox;}
		}

		/// <summary>
		/// Gets statistic for keyword search results.
		/// </summary>
		public KeywordStatisticsSearchResult KeywordStatisticsSearchResult 
		{
			get{return keywordStatisticsSearchResult;}
		}
	}
}
