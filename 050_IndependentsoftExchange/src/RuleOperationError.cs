/*
 * Reads one rule operation error from an XmlTextReader that the caller owns and has positioned at
 * the error's start element. It takes the operation index and passes each Error child of
 * ValidationErrors to RuleValidationError, which reads forward through the same reader. Parsing
 * stops once the reader reaches this element's end tag, or right away if the element is empty. The
 * caller then goes on reading from that position.
 */
#region Using directives

using System.Collections.Generic;
using System.Xml;
using System.Globalization;

#endregion

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents an operational error that occurs when updating the Inbox rule.
	/// </summary>
	public class RuleOperationError
	{			   
		/// <summary>
		/// Stays 0 when OperationIndex is missing or has no text.
		/// </summary>
		private int operationIndex;		
		private IList<RuleValidationError> validationErrors = new List<RuleValidationError>();

        /// <summary>
        /// Default constructor.
        /// </summary>
        public RuleOperationError()
        {
            
        }

		internal RuleOperationError(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while(true)
            {
                if (reader.IsStartElement() && reader.LocalName == "OperationIndex" && reader.NamespaceURI == Constants.TypesNamespace)
                {
					// ReadString leaves the reader on the OperationIndex end tag, so the end check
					// below does not match it.
					string operationIndexString =  reader.ReadString();
					if(operationIndexString != null && operationIndexString.Length > 0)
					{
						// Throws FormatException if the text is not a plain integer.
						operationIndex = int.Parse(operationIndexString, CultureInfo.InvariantCulture);
					}
                }
                else if (reader.IsStartElement() && reader.LocalName == "ValidationErrors" && reader.NamespaceURI == Constants.TypesNamespace)
                {
                    // Scans the nodes inside ValidationErrors. Each Error is read to its own end
                    // tag before this loop moves on.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Error" && reader.NamespaceURI == Constants.TypesNamespace)
                        {
                            RuleValidationError error = new RuleValidationError(reader);
                            validationErrors.Add(error);
                        }

                        // Also catches an empty ValidationErrors start element, so the loop ends
                        // without reading past it.
                        if (reader.LocalName == "ValidationErrors" && reader.NamespaceURI == Constants.TypesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }

                // Runs on every node, including the one a field branch just handled, and ends the
                // loop at the end tag or on an empty element.
                if (reader.LocalName == "RuleOperationError" && reader.NamespaceURI == Constants.TypesNamespace)
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else
                    {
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
        /// Gets the index of the operation that caused the error.
        /// </summary>
        public int OperationIndex
        {
            get { return operationIndex; }            
        }

        /// <summary>
        /// Gets validation error information.
        /// </summary>
        public IList<RuleValidationError> ValidationErrors
		{
			get{return validationErrors;}			
		}
	}
}
