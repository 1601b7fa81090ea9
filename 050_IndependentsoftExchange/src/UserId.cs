/*
 * Describes a user by any mix of security identifier, primary SMTP address, display name and
 * distinguished user kind, and maps that to a UserId element. Parsing collects whichever of these
 * children appear. ToXml writes back only the ones that are set, so several identifiers can go out
 * together. StandardUser.None marks that there is no distinguished user, rather than being a value
 * to send.
 */
using System;
using System.Xml;
using Independentsoft.Exchange.Exceptions;

namespace Independentsoft.Exchange
{
    public class UserId
    {
        private string sid;
        private string primarySmtpAddress;
        private string displayName;
		/// <summary>
		/// While this holds None, ToXml leaves out the DistinguishedUser element.
		/// </summary>
		private StandardUser standardUser = StandardUser.None;

        public UserId()
        {
        }

        public UserId(string primarySmtpAddress)
        {
            this.primarySmtpAddress = primarySmtpAddress;
        }

        public UserId(string primarySmtpAddress, string displayName)
        {
            this.primarySmtpAddress = primarySmtpAddress;
            this.displayName = displayName;
        }

        /// <summary>
        /// Sets only the distinguished user; the other fields stay null and are not written.
        /// </summary>
        public UserId(StandardUser standardUser)
        {
            this.standardUser = standardUser;
        }

		internal UserId(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Children are matched in any order, and a repeated one overwrites the previous value. An
		/// empty UserId element returns with every field at its default; otherwise the loop stops
		/// on the UserId end tag, which here is in the types namespace.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "SID" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					this.sid = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "PrimarySmtpAddress" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					this.primarySmtpAddress = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					this.displayName = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "DistinguishedUser" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string standardUserString = reader.ReadString();
				
					// A blank DistinguishedUser element keeps None instead of passing an empty
					// string to the enum parser.
					if(standardUserString != null && standardUserString.Length > 0)	
					{
						this.standardUser = EnumUtil.ParseStandardUser(standardUserString);	
					}
				}

				if(reader.LocalName == "UserId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
			string xml = "<t:UserId>";

			if(sid != null)
			{
				xml += "<t:SID>" + Util.EncodeEscapeCharacters(sid) + "</t:SID>";
			}

			if(primarySmtpAddress != null)
			{
				xml += "<t:PrimarySmtpAddress>" + Util.EncodeEscapeCharacters(primarySmtpAddress) + "</t:PrimarySmtpAddress>";
			}

			if(displayName != null)
			{
				xml += "<t:DisplayName>" + Util.EncodeEscapeCharacters(displayName) + "</t:DisplayName>";
			}

			// Every other value is escaped before insertion, but the distinguished user text comes
			// straight from the enum converter.
			if(standardUser != StandardUser.None)
			{
				xml += "<t:DistinguishedUser>" + EnumUtil.ParseStandardUser(standardUser) + "</t:DistinguishedUser>";
			}

			xml += "</t:UserId>";
			return xml;
		}

		/// <summary>
		/// With no display name, falls back to the default Object text, which is the type's full
		/// name.
		/// </summary>
		public override String ToString()
		{
			if (displayName != null)
			{
				return displayName;
			}
			else
			{
				return base.ToString();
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

        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }
        }

        public StandardUser StandardUser
        {
            get
            {
                return standardUser;
            }
            set
            {
                standardUser = value;
            }
        }
    }
}
