#region Using directives

using System;
using System.Xml;

#endregion

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a rule operation validation error that occurs when updating the Inbox rule.
	/// </summary>
	public class RuleValidationError
	{			   
		/// <summary>
		/// The enum fields keep their default values when the reply has no matching element or the
		/// element is empty.
		/// </summary>
		private RuleFieldUri fieldUri;
		private RuleValidationErrorCode errorCode;
		private string errorMessage;
		private string fieldValue;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public RuleValidationError()
        {
            
        }

		internal RuleValidationError(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while(true)
            {
                if (reader.IsStartElement() && reader.LocalName == "FieldUri" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					string fieldUriString =  reader.ReadString();
					// An empty FieldUri or ErrorCode is skipped, because it cannot be parsed into
					// an enum value.
					if(fieldUriString != null && fieldUriString.Length > 0)
					{
						fieldUri = EnumUtil.ParseRuleFieldUri(fieldUriString);
					}
                }
                else if (reader.IsStartElement() && reader.LocalName == "ErrorCode" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					string errorCodeString =  reader.ReadString();
					if(errorCodeString != null && errorCodeString.Length > 0)
					{
						errorCode = EnumUtil.ParseRuleValidationErrorCode(errorCodeString);
					}
                }
                else if (reader.IsStartElement() && reader.LocalName == "ErrorMessage" && reader.NamespaceURI == Constants.TypesNamespace)
                {
                    // ErrorMessage and FieldValue are stored as given, so an empty element leaves
                    // an empty string, not null.
                    errorMessage = reader.ReadString();		      
                }
                else if (reader.IsStartElement() && reader.LocalName == "FieldValue" && reader.NamespaceURI == Constants.TypesNamespace)
                {
                    fieldValue = reader.ReadString();		      
                }

                // Parsing stops at the Error end tag, which leaves the caller's reader there; the
                // caller's next Read moves past it.
                if (reader.LocalName == "Error" && reader.NamespaceURI == Constants.TypesNamespace)
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else
                    {
                        // A self-closing Error has no end tag, so parsing stops at once and every
                        // field keeps its default.
                        if (reader.IsEmptyElement)
                        {
                            return;
                        }
                    }
                }

                reader.Read();
			}
		}

        /// <summary>
        /// Gets the field Uri value.
        /// </summary>
        public RuleFieldUri FieldUri
        {
            get { return fieldUri; }            
        }

        /// <summary>
        /// Gets the error code information for the server's validation error.
        /// </summary>
        public RuleValidationErrorCode ErrorCode
        {
            get { return errorCode; }            
        }

        /// <summary>
        /// Gets the error message text that is returned by the server's validation error.
        /// </summary>
        public string ErrorMessage
		{
			get{return errorMessage;}			
		}

        /// <summary>
        /// Gets the field value that failed validation.
		/// </summary>
		public string FieldValue
		{
			get{return fieldValue;}			
		}
	}
}
