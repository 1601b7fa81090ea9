#region Using directives

using System;
using System.Xml;

#endregion

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents an object that contains search eligibility information about a mailbox that is to be included or excluded
	/// from the eDiscovery mailbox search.
	/// </summary>
	
	public class SearchableMailbox
	{		
		/// <summary>
		/// The fields are filled only from a server reply; the public constructor leaves them null
		/// or false.
		/// </summary>
		private string		guid;
		private string		primarySmtpAddress;
		private bool		isExternalMailbox;
		private string		externalEmailAddress;
		private string		displayName;
		private bool		isMembershipGroup;
		private string		referenceId;
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SearchableMailbox()
        {
            
        }

		internal SearchableMailbox(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while(true)
			{				
				if (reader.IsStartElement() && reader.LocalName == "Guid" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					guid =  reader.ReadString();        
                }
                else if (reader.IsStartElement() && reader.LocalName == "PrimarySmtpAddress" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					primarySmtpAddress =  reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsExternalMailbox" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					// bool.Parse accepts only "True" or "False" in any letter case, with
					// surrounding white space, and throws on other text such as "1".
					string isExternalMailboxString =  reader.ReadString();

					if(isExternalMailboxString != null && isExternalMailboxString.Length > 0)
					{
						isExternalMailbox = bool.Parse(isExternalMailboxString);
					}
                }
               	else if (reader.IsStartElement() && reader.LocalName == "ExternalEmailAddress" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					externalEmailAddress =  reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					displayName =  reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsMembershipGroup" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					// An empty IsMembershipGroup element leaves the value false rather than
					// throwing.
					string isMembershipGroupString =  reader.ReadString();

					if(isMembershipGroupString != null && isMembershipGroupString.Length > 0)
					{
						isMembershipGroup = bool.Parse(isMembershipGroupString);
					}
                }
                else if (reader.IsStartElement() && reader.LocalName == "ReferenceId" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					referenceId =  reader.ReadString();
                }

				// Matching the element name and namespace keeps same-named child elements from
				// another namespace from ending the parse early.
				if (reader.LocalName == "SearchableMailbox" && reader.NamespaceURI == Constants.TypesNamespace)
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else
					{
						// A self-closing SearchableMailbox holds no fields, so the method returns
						// before reading further.
						if(reader.IsEmptyElement)
						{
							return;
						}
					}
				}

				reader.Read();
			}
		}

		/// <summary>
		/// The identifying hash value of the mailbox.
		/// </summary>
		public string Guid
		{
			get{return guid;}			
		}

        /// <summary>
        /// The primary SMTP address of the mailbox.
        /// </summary>
		public string PrimarySmtpAddress
		{
			get{return primarySmtpAddress;}			
		}

		/// <summary>
		/// Determines whether the mailbox is internal or external to the organization.
		/// </summary>
		public bool IsExternalMailbox
		{
			get{return isExternalMailbox;}			
		}

		/// <summary>
		/// The email address of external mailboxes.
		/// </summary>
		public string ExternalEmailAddress
		{
			get{return externalEmailAddress;}			
		}

		/// <summary>
		/// The display name of the email address.
		/// </summary>
		public string DisplayName
		{
			get{return displayName;}			
		}

		/// <summary>
		/// Determines whether the mailbox is an Office 365 group mailbox.
		/// </summary>
		public bool IsMembershipGroup
		{
			get{return isMembershipGroup;}			
		}

		/// <summary>
		/// The reference identifier of the mailbox.
		/// </summary>
        public string ReferenceId
		{
			get{return referenceId;}			
		}
	}
}
