/*
 * Holds the identity to act as and writes it as an ExchangeImpersonation header fragment wrapping
 * a ConnectingSID element.
 */
namespace Independentsoft.Exchange
{
	public class Identity
	{
		private string principalName;
		private string sid;
		private string primarySmtpAddress;
		private string smtpAddress;

		public Identity()
		{
		}

		/// <summary>
		/// Sets only the primary SMTP address; the other fields stay null.
		/// </summary>
		public Identity(string primarySmtpAddress)
		{
			this.primarySmtpAddress = primarySmtpAddress;
		}

		/// <summary>
		/// Each non-null field becomes one child element, in a fixed order, with its text passed
		/// through Util.EncodeEscapeCharacters. With every field null, the result holds an empty
		/// ConnectingSID. The t: prefix must be bound by the document this fragment is placed in.
		/// </summary>
		internal string ToXml()
		{
			string xml = "<t:ExchangeImpersonation>"; 
			xml += "<t:ConnectingSID>";

			if(principalName != null)
			{
				xml += "<t:PrincipalName>" + Util.EncodeEscapeCharacters(principalName) + "</t:PrincipalName>";
			}

			if(sid != null)
			{
				xml += "<t:SID>" +  Util.EncodeEscapeCharacters(sid) + "</t:SID>";
			}

			if(primarySmtpAddress != null)
			{
				xml += "<t:PrimarySmtpAddress>" + Util.EncodeEscapeCharacters(primarySmtpAddress) + "</t:PrimarySmtpAddress>";
			}

			if(smtpAddress != null)
			{
				xml += "<t:SmtpAddress>" + Util.EncodeEscapeCharacters(smtpAddress) + "</t:SmtpAddress>";
			}

			xml += "</t:ConnectingSID>"; 
			xml += "</t:ExchangeImpersonation>";
		
			return xml;
		}

		public string PrincipalName
		{
			get
			{
				return principalName;
			}
			set
			{
				principalName = value;
			}
		}

		public string Sid
		{
			get
			{
				return sid;
			}
			set
			{
				sid = value;
			}
		}

		public string PrimarySmtpAddress
		{
			get
			{
				return primarySmtpAddress;
			}
			set
			{
				primarySmtpAddress = value;
			}
		}

		public string SmtpAddress
		{
			get
			{
				return smtpAddress;
			}
			set
			{
				smtpAddress = value;
			}
		}
	}
}
