/*
 * Reads one Autodiscover UserResponse element from a shared XmlTextReader into read-only fields:
 * the error code and message, the redirect target, per-setting errors and the returned settings.
 * The internal constructor hands the reader to Parse. Parse steps forward node by node, passes
 * each UserSettingError and UserSetting child to that type's reader-based constructor, and skips
 * elements it does not know. The reader must sit on the UserResponse start tag on entry, and it is
 * left on that element's closing or self-closing tag.
 */
using System.Xml;
using System.Xml.Schema;
using System.Security;
using System.Collections;
using System.Collections.Generic;

namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// Contains information about the results of the AutoDiscover request.
	/// </summary>
	public class UserResponse
	{
        
        /// <summary>
        /// Keeps the enum's default value unless a non-empty ErrorCode element is read.
        /// </summary>
        private ErrorCode errorCode;
		private string errorMessage;

		private string redirectTarget;

        /// <summary>
        /// Both collections exist from construction, so the getters never return null; a reply
        /// without these elements just leaves them empty.
        /// </summary>
        private IList<UserSettingError> userSettingErrors = new List<UserSettingError>();
        private UserSettingList userSettings              = new UserSettingList();

		/// <summary>
		/// Creates a new UserResponse object.
		/// </summary>
		public UserResponse()
		{

		}

        internal UserResponse (XmlTextReader reader)
		{
            Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			bool end = false;

			while(!end)
			{
				if(reader.IsStartElement() && reader.LocalName == "ErrorCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
                    string tmp  = reader.ReadString();

                    // ReadString gives an empty string for an empty element; skipping it keeps the
                    // default code rather than passing blank text to EnumUtil.ParseErrorCode.
                    if (tmp != null && tmp.Length > 0)
                    {     
                        errorCode = EnumUtil.ParseErrorCode(tmp);
                    }
				}
				else if(reader.IsStartElement() && reader.LocalName == "ErrorMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					errorMessage = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "RedirectTarget" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					redirectTarget = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "UserSettingErrors" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					// This loop halts on the UserSettingErrors end tag, or at once on an empty
					// UserSettingErrors element, without reading past it, so the Read at the
					// bottom of the outer loop moves on.
					bool endFunctionalOperations = false;
					
					while(!endFunctionalOperations)
					{
						if(reader.IsStartElement() && reader.LocalName == "UserSettingError" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
						{
							// UserSettingError's constructor returns while on its own closing tag,
							// so the Read below leaves that child behind.
							UserSettingError tmp = new UserSettingError(reader);
							userSettingErrors.Add(tmp);
						}

						if(reader.LocalName == "UserSettingErrors" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							endFunctionalOperations = true;
						}
						else
						{
							reader.Read();
						}
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "UserSettings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					bool endFunctionalOperations = false;
					
					while(!endFunctionalOperations)
					{
						if(reader.IsStartElement() && reader.LocalName == "UserSetting" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
						{
							UserSetting tmp = new UserSetting(reader);
							userSettings.Add(tmp);
				        }

						if(reader.LocalName == "UserSettings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							endFunctionalOperations = true;
						}
						else
						{
							reader.Read();
						}
					}
				}
			
				// Returning here, before the Read below, leaves the reader on the closing or
				// self-closing UserResponse tag for the caller to advance.
				if(reader.LocalName == "UserResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						end = true;
						return;
					}
					else if(reader.IsEmptyElement)
					{
						end = true;
						return;
					}
				}
				reader.Read();				
			}
		}

		/// <summary>
		/// Gets the status of the AutoDiscover request.
		/// </summary>
        public ErrorCode ErrorCode
		{
			get{return errorCode;}
		}
	
		/// <summary>
		/// Gets a descriptive error message for the AutoDiscover request.
		/// </summary>
		public string ErrorMessage
		{
			get{return errorMessage;}
		}

		/// <summary>
		/// Gets redirect information.
		/// </summary>
		public string RedirectTarget
		{
			get{return redirectTarget;}
		}

        public IList<UserSettingError> UserSettingErrors
        {
            get { return userSettingErrors; }
        }

        public UserSettingList UserSettings
        {
            get { return userSettings; }
        }
	}
}
