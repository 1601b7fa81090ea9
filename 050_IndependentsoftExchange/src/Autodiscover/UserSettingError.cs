using System.Xml;
using System.Xml.Schema;
using System.Security;

namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// Contains information about the results of the AutoDiscover request.
	/// </summary>
	public class UserSettingError
	{        
        private ErrorCode errorCode;
		private string errorMessage;
		private string settingName;

		/// <summary>
		/// Creates a new UserSettingError object.
		/// </summary>
		public UserSettingError()
		{

		}

		internal UserSettingError (XmlTextReader reader)
		{
			Parse(reader);
		}

        /// <summary>
        /// Expects the reader to be on the UserSettingError start element. It stops on the matching
        /// end tag, which the caller's list loop then moves past.
        /// </summary>
        private void Parse(XmlTextReader reader)
		{
			bool end = false;

			while(!end)
			{
				if(reader.IsStartElement() && reader.LocalName == "ErrorCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
                    string tmp  = reader.ReadString();

                    // An empty ErrorCode keeps the enum's default instead of being passed to the
                    // parser.
                    if (tmp != null && tmp.Length > 0)
                    {                        
                        errorCode = EnumUtil.ParseErrorCode(tmp);
                    }
				}
				else if(reader.IsStartElement() && reader.LocalName == "ErrorMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					errorMessage = reader.ReadString();
				}
                else if (reader.IsStartElement() && reader.LocalName == "SettingName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
                {
                    settingName = reader.ReadString();
                }

				// A self-closing element returns at once; otherwise the loop stops on the end tag
				// without reading past it.
				if(reader.LocalName == "UserSettingError" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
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
            get { return errorCode; }
        }

        /// <summary>
        /// Gets a descriptive error message for the AutoDiscover request.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
        }

        /// <summary>
        /// Gets name of the setting that generated the error.
        /// </summary>
        public string SettingName
        {
            get { return settingName; }
        }
	}
}
