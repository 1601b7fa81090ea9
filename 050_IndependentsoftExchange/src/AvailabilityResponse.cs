/*
 * Parses a whole GetUserAvailability reply stream into free/busy responses, an optional
 * suggestions response and server version info. Parse owns the XmlTextReader and reads to the end
 * of the stream. It hands each recognised element to its type's reader-based constructor, which
 * advances the same reader through it. ServerVersionInfo is matched in the types namespace, and
 * the other elements in the messages namespace.
 */
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Security;
using System.Collections;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Contains information about the results of the GetUserAvailabilityResponse request.
	/// </summary>
	public class AvailabilityResponse
	{   	
        /// <summary>
        /// Filled in document order; the list is never null, while the two fields below stay null
        /// unless their elements appear.
        /// </summary>
        private IList<FreeBusyResponse> freeBusyResponses = new List<FreeBusyResponse>();
        private SuggestionsResponse suggestionsResponse;
        private ServerVersionInfo   serverVersionInfo;

		/// <summary>
		/// Creates a new AvailabilityResponse object.
		/// </summary>
		public AvailabilityResponse()
		{

		}
		
		internal AvailabilityResponse(Stream stream)
		{
		    Parse(stream);
		}

		private void Parse(Stream stream)
		{		
			XmlTextReader reader = new XmlTextReader(stream);
			// With no resolver, the reader fetches no external resources, such as DTDs, that the
			// stream refers to.
			reader.XmlResolver = null;

			while(reader.Read())
			{ 
				if(reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
                    // A later ServerVersionInfo element replaces an earlier one.
                    serverVersionInfo  = new ServerVersionInfo(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "GetUserAvailabilityResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					bool end = false;

					// Walks the body of GetUserAvailabilityResponse and stops on its end tag, or
					// at once on an empty element; the outer reader.Read() then continues to the
					// end of the stream.
					while(!end)
					{
						if(reader.IsStartElement() && reader.LocalName == "FreeBusyResponseArray" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							bool end2 = false;

							while(!end2)
							{
								if(reader.IsStartElement() && reader.LocalName == "FreeBusyResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
								{
									FreeBusyResponse freeBusyResponse = new FreeBusyResponse(reader);
									freeBusyResponses.Add(freeBusyResponse);
								}

								// Stopping on the array's end tag without reading lets the
								// enclosing loop check it and step past it.
								if(reader.LocalName == "FreeBusyResponseArray" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
								{
									end2 = true;
								}
								else
								{
									reader.Read();
								}
							}
						}
						else if(reader.IsStartElement() && reader.LocalName == "SuggestionsResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							suggestionsResponse = new SuggestionsResponse(reader);	
						}

						if(reader.LocalName == "GetUserAvailabilityResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							end = true;
						}
						else
						{
							reader.Read();
						}
					}
				}
			}	
		}

        /// <summary>
        /// Gets a collection of free/busy responses for the participants specified in the request.
        /// </summary>
        public IList<FreeBusyResponse> FreeBusyResponses
        {
            get { return freeBusyResponses; }
        }

        /// <summary>
        /// Gets the suggestion response returned from EWS.
        /// </summary>
        public SuggestionsResponse SuggestionsResponse
        {
            get { return suggestionsResponse; }
        }

        /// <summary>
        /// Gets server version information.
        /// </summary>
        public ServerVersionInfo ServerVersionInfo
        {
            get { return serverVersionInfo; }
        }
	}
}
