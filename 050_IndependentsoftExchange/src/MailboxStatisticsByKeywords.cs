using System;
using System.Collections.Generic;
using System.Globalization;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represent filter that specify mailboxes and criteria to use in statistic/keyword search.
	/// </summary>
	public class MailboxStatisticsByKeywords
	{
		private string language;
		private DateTime fromDate;
		private DateTime toDate;
		private bool searchDumpster;
		private bool includePersonalArchive;
		private bool includeUnsearchableItems;
		private IList<UserMailbox> mailboxes = new List<UserMailbox>();
		private IList<string> keywords = new List<string>();
		private IList<string> senders = new List<string>();
		private IList<string> recipients = new List<string>();
		private IList<SearchItemKind> messageTypes = new List<SearchItemKind>();

		/// <summary>
		/// Constructs a new MailboxStatisticsByKeywords.
		/// </summary>
		public MailboxStatisticsByKeywords()
		{
		}

		/// <summary>
		/// This builds only the inner body with no wrapper element. Child elements use no prefix,
		/// while values use the t: prefix, so the caller supplies the surrounding element and
		/// namespaces.
		/// </summary>
		internal string ToXml()
		{
			string returnValue = "";
			
			// Mailboxes and Keywords are always written, even when empty; the optional lists below
			// are left out when empty.
			returnValue += "<Mailboxes>";
			for(int i = 0; i < mailboxes.Count; i++)
			{
				returnValue += mailboxes[i].ToXml();
			}
			returnValue += "</Mailboxes>";

			returnValue += "<Keywords>";
			for(int i = 0; i < keywords.Count; i++)
			{
				// Null keywords are skipped silently. A list of only nulls therefore yields an
				// empty Keywords element.
				if(keywords[i] != null)
				{
					returnValue += "<t:String>" + Util.EncodeEscapeCharacters(keywords[i]) + "</t:String>";
				}
			}
			returnValue += "</Keywords>";

			if(language != null)
			{
				returnValue += "<Language>" + Util.EncodeEscapeCharacters(language) + "</Language>";
			}
			
			// A Senders list that holds only nulls still writes an empty Senders element.
			if(senders != null && senders.Count > 0)
			{
				returnValue += "<Senders>";
				for(int i = 0; i < senders.Count; i++)
				{
					if(senders[i] != null)
					{
						returnValue += "<t:SmtpAddress>" + Util.EncodeEscapeCharacters(senders[i]) + "</t:SmtpAddress>";
					}
				}
				returnValue += "</Senders>";
			}

			if(recipients != null && recipients.Count > 0)
			{
				returnValue += "<Recipients>";
				for(int i = 0; i < recipients.Count; i++)
				{
					if(recipients[i] != null)
					{
						returnValue += "<t:SmtpAddress>" + Util.EncodeEscapeCharacters(recipients[i]) + "</t:SmtpAddress>";
					}
				}
				returnValue += "</Recipients>";
			}

			// DateTime.MinValue, the default, means no limit, so the element is left out.
			// ToUniversalTime treats an Unspecified Kind as local time, so a local 10:00 at UTC+2
			// goes out as 08:00:00.000Z.
			if(fromDate.CompareTo(DateTime.MinValue) > 0)
			{
				returnValue += "<FromDate>" + fromDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</FromDate>";
			}
			
			if(toDate.CompareTo(DateTime.MinValue) > 0)
			{
				returnValue += "<ToDate>" + toDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</ToDate>";
			}
			
			// Message types are written in list order; duplicates are not removed.
			if(messageTypes != null && messageTypes.Count > 0)
			{
				returnValue += "<MessageTypes>";
				for(int i = 0; i < messageTypes.Count; i++)
				{
					returnValue += "<t:SearchItemKind>" + EnumUtil.ParseSearchItemKind(messageTypes[i]) + "</t:SearchItemKind>";
				}
				returnValue += "</MessageTypes>";
			}

			// These flags are written only when true, so false and "not given" are the same.
			if(searchDumpster)
			{
				returnValue += "<SearchDumpster>true</SearchDumpster>";
			}

			if(includePersonalArchive)
			{
				returnValue += "<IncludePersonalArchive>true</IncludePersonalArchive>";
			}

			if(includeUnsearchableItems)
			{
				returnValue += "<IncludeUnsearchableItems>true</IncludeUnsearchableItems>";
			}
				
			return returnValue; 
		}

		/// <summary>
		/// Gets mailboxes.
		/// </summary>
		public IList<UserMailbox> Mailboxes
		{
			get{return mailboxes;}
		}

		/// <summary>
		/// Gets a set of keywords to use in the search, represented as Advanced Query Syntax expressions.
		/// </summary>		
		public IList<string> Keywords 
		{
			get{return keywords;}
		}

		/// <summary>
		/// Gets or sets the language of the query, such as "en-US".
		/// </summary>
		public string Language 
		{
			get{return language;}
			set{language = value;}
		}

		/// <summary>
		/// Gets the e-mail addresses of message senders. If this value is empty, all senders are included in search. 
		/// </summary>
		public IList<string> Senders 
		{
			get{return senders;}
		}

		/// <summary>
		/// Gets the e-mail addresses of message recipients. If this value is empty, all recipients are included in search. 
		/// </summary>
		public IList<string> Recipients 
		{
			get{return recipients;}
		}
	
		/// <summary>
		/// Gets or sets the start date of the search. Range of dates is not limited by default.
		/// </summary>
		public DateTime FromDate 
		{
			get{return fromDate;}
			set{fromDate = value;}
		}

		/// <summary>
		/// Gets or sets the end date of the search. Range of dates is not limited by default.
		/// </summary>
		public DateTime ToDate 
		{
			get{return toDate;}
			set{toDate = value;}
		}
		/// <summary>
		/// Gets the kind of message (email, appointment, and so on) to include in search.
		/// </summary>
		public IList<SearchItemKind> MessageTypes 
		{
			get{return messageTypes;}
		}

		/// <summary>
		/// Gets or sets flag that determines whether search includes discovery hold folder content of the mailboxes.
		/// </summary>
		public bool SearchDumpster 
		{
			get{return searchDumpster;}
			set{searchDumpster = value;}
		}

		/// <summary>
		/// Gets or sets flag that determines whether search includes archive mailboxes of the mailboxes.
		/// </summary>
		public bool IncludePersonalArchive 
		{
			get{return includePersonalArchive;}
			set{includePersonalArchive = value;}
		}

		/// <summary>
		/// Gets or sets flag that determines whether the search includes content that is unsearchable in the mailboxes.
		///</summary>
		public bool IncludeUnsearchableItems 
		{
			get{return includeUnsearchableItems;}
			set{includeUnsearchableItems = value;}
		}
	}
}
