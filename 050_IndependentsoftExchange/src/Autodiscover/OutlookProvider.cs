/*
 * Parses an Outlook Autodiscover response into User, Account and Error objects by handing each
 * matching element to its own parser on the shared XmlTextReader, reading until input ends. Error
 * is matched in the general Autodiscover response namespace, not the Outlook one used for User and
 * Account.
 */
namespace Independentsoft.Exchange.Autodiscover
{
	public class OutlookProvider
	{
		private User user;
		private Account account;
		private Error error;

		/// <summary>
		/// Private, so only the reader constructor creates instances.
		/// </summary>
		private OutlookProvider()
		{
		}

		internal OutlookProvider(System.Xml.XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(System.Xml.XmlTextReader reader)
		{
			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.LocalName == "User" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					user = new User(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "Account" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")
				{
					account = new Account(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == "Error" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006")
				{
					error = new Error(reader);
				}
			}
		}

		public User User
		{
			get
			{
				return user;
			}
		}

		public Account Account
		{
			get
			{
				return account;
			}
		}

		internal Error Error
		{
			get
			{
				return error;
			}
		}
	}
}
