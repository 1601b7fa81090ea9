/*
 * Parses the stream returned by an update-Inbox-rules call into one response object. The reader
 * ignores DTDs and has no resolver, so external resources are not loaded. It scans the whole
 * stream for server version info and the response element. Inside that element it reads the
 * response class attribute, the message text, the response code, the descriptive link key and the
 * message XML into fields of the Response base class. It also collects each RuleOperationError,
 * building each one from the same reader.
 */
#region Using directives

using System.IO;
using System.Collections.Generic;
using System.Xml;

#endregion

namespace Independentsoft.Exchange
{    
    /// <summary>
	/// Represents response from an update Inbox rule operation.
	/// </summary>
	public class RuleOperationResponse:Response
	{
		/// <summary>
		/// Stays empty when the response has no RuleOperationErrors element.
		/// </summary>
		private IList<RuleOperationError> errors = new List<RuleOperationError>();

        private RuleOperationResponse()
        {
            
        }

		internal RuleOperationResponse(Stream stream)
		{
			Parse(stream);
		}

		private void Parse(Stream stream)
		{
			XmlTextReader reader=new XmlTextReader(stream);
			reader.DtdProcessing = DtdProcessing.Ignore;
			reader.XmlResolver = null;

			// Runs to the end of the stream, so errors from a second response element would be
			// added to the same list.
			while(reader.Read())
			{	
				if(reader.IsStartElement() && reader.LocalName == Constants.ServerVersionInfoAttribute && reader.NamespaceURI == Constants.TypesNamespace)
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if (reader.IsStartElement() && reader.LocalName == Constants.UpdateInboxRulesResponseElement && reader.NamespaceURI == Constants.MessagesNamespace)
				{
					// Read while the reader is still on the response start element, before the
					// inner loop moves it.
					string responseClassString = reader.GetAttribute(Constants.ResponseClassAttribute);

					if (responseClassString != null && responseClassString.Length > 0)
					{
						responseClass = EnumUtil.ParseResponseClass(responseClassString);
					}
					
					// Starts on the response start element itself and walks its descendants one
					// node at a time.
					while (true)
					{
						if (reader.IsStartElement() && reader.LocalName == Constants.MessageTextElement && reader.NamespaceURI == Constants.MessagesNamespace)
						{
							message =  reader.ReadString();							   
						}
						else if (reader.IsStartElement() && reader.LocalName == Constants.ResponseCodeElement && reader.NamespaceURI == Constants.MessagesNamespace)
						{
							string responseCodeString =  reader.ReadString();
							responseCode = EnumUtil.ParseResponseCode(responseCodeString);
						}
						else if (reader.IsStartElement() && reader.LocalName == Constants.DescriptiveLinkKeyElement && reader.NamespaceURI == Constants.MessagesNamespace)
						{
							descriptiveLinkKey =  reader.ReadString();				
						}
						else if (reader.IsStartElement() && reader.LocalName == Constants.MessageXmlElement && reader.NamespaceURI == Constants.MessagesNamespace)
						{
							// ReadInnerXml already moves past the MessageXml element, so continue
							// re-checks the next node instead of skipping it with Read.
							xmlMessage = reader.ReadInnerXml();
							continue;
						}
						else if (reader.IsStartElement() && reader.LocalName == Constants.RuleOperationErrorsElement && reader.NamespaceURI == Constants.MessagesNamespace)
						{
                            // Each RuleOperationError reads up to its own end tag, and this loop
                            // then advances to the next sibling.
                            while (true)
                            {
                                if (reader.IsStartElement() && reader.LocalName == Constants.RuleOperationErrorElement && reader.NamespaceURI == Constants.TypesNamespace)
                                {
                                    RuleOperationError error = new RuleOperationError(reader);
                                    errors.Add(error);
                                }

                                // Also matches an empty RuleOperationErrors element, so a response
                                // with no errors does not loop past it.
                                if (reader.LocalName == Constants.RuleOperationErrorsElement && reader.NamespaceURI == Constants.MessagesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                                {
                                    break;
                                }

                                reader.Read();
                            }
						}				

						// Ends the inner loop at the response end tag, or on an empty response
						// element, and control goes back to the outer loop.
						if (reader.LocalName == Constants.UpdateInboxRulesResponseElement && reader.NamespaceURI == Constants.MessagesNamespace && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();												
					}
				}
			}
		}		

		/// <summary>
		/// Gets the collection of operation error details.
		/// </summary>
		public IList<RuleOperationError> Errors
		{
			get{return errors;}			
		}
	}
}
