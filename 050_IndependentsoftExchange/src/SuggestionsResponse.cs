/*
 * Parses a Get Suggestions response from an XML reader positioned on its SuggestionsResponse
 * element. The status fields of the Response base class and one SuggestionDay per
 * SuggestionDayResult are filled in. Parsing walks forward node by node until the
 * SuggestionsResponse end tag, or stops at once if that element is self-closing. The parsed days
 * are exposed through SuggestionDays.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics.CodeAnalysis;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Contains information about a Get Suggestions operation.
    /// </summary>
    public class SuggestionsResponse : Response
    {
        /// <summary>
        /// Created eagerly, so SuggestionDays is never null; it stays empty when the response
        /// carries no day results.
        /// </summary>
        private IList<SuggestionDay> suggestionDays = new List<SuggestionDay>();

        /// <summary>
        /// Instances can only come from the reader constructor, so each one is built by parsing.
        /// </summary>
        private SuggestionsResponse()
        {
        }

        internal SuggestionsResponse(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            // The attribute is read before any Read call, while the reader still sits on the
            // SuggestionsResponse start tag. A missing or empty attribute leaves responseClass
            // unchanged.
            string responseClassString = reader.GetAttribute("ResponseClass");

            if (responseClassString != null && responseClassString.Length > 0)
            {
                responseClass = EnumUtil.ParseResponseClass(responseClassString);
            }

            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    message = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string response = reader.ReadString();
                    responseCode = EnumUtil.ParseResponseCode(response);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    descriptiveLinkKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // ReadInnerXml keeps the child markup as raw text, unlike the ReadString calls
                    // used for the other fields.
                    xmlMessage = reader.ReadInnerXml();
                }
                else if (reader.IsStartElement() && reader.LocalName == "SuggestionDayResultArray" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // Collects day results until the array's end tag, or until the array element
                    // itself if it is self-closing.
                    while (true)
                    {
                        // The result elements use the types namespace, while the array and
                        // response elements use the messages namespace.
                        if (reader.IsStartElement() && reader.LocalName == "SuggestionDayResult" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            SuggestionDay suggestionDay = new SuggestionDay(reader);
                            suggestionDays.Add(suggestionDay);
                        }

                        if (reader.LocalName == "SuggestionDayResultArray" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }                    
                }

                // This check runs after every branch, so reaching the end tag ends the loop
                // wherever the reader is.
                if (reader.LocalName == "SuggestionsResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }
                 
                reader.Read();
            }
        }

        /// <summary>
        /// The responses by day.
        /// </summary>
        public IList<SuggestionDay> SuggestionDays
        {
            // The live list is returned, so callers that change it change this response.
            get{ return suggestionDays; }
        }
    }
}
