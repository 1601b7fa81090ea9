/*
 * Parses a GetUserOofSettings reply stream into the inherited Response fields, plus the user's
 * OofSettings and the AllowExternalOof value. The outer loop reads every node to the end of the
 * stream and picks out ServerVersionInfo and the GetUserOofSettingsResponse element. An inner loop
 * then walks that element's children until its end tag. OutOfOffice parses the OofSettings element
 * on the same reader.
 */
namespace Independentsoft.Exchange
{
	using System.IO;
	using System.Xml;

	public class OutOfOfficeResponse : Response
	{
        private OutOfOffice outOfOffice;
		private ExternalAudience externalAudience;
	
		/// <summary>
		/// Private, so the internal Stream constructor is the only way to obtain an instance.
		/// </summary>
		private OutOfOfficeResponse()
		{
		}
		
		internal OutOfOfficeResponse(Stream stream)
		{
			Parse(stream);
		}

		private void Parse(Stream stream)
		{
			XmlTextReader reader = new XmlTextReader(stream);			
			// A null XmlResolver stops the reader from fetching external DTDs or entities
			// referenced in the stream.
			reader.XmlResolver = null;
		
			while(reader.Read())
			{			
				if(reader.IsStartElement() && reader.LocalName == "ServerVersionInfo" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					serverVersionInfo = new ServerVersionInfo(reader);
				}
				else if(reader.IsStartElement() && reader.LocalName == "GetUserOofSettingsResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string responseClassAttributeValue = reader.GetAttribute("ResponseClass");
					
					if(responseClassAttributeValue != null && responseClassAttributeValue.Length > 0)
					{
						// A missing or empty ResponseClass attribute leaves responseClass as it
						// was.
						responseClass = EnumUtil.ParseResponseClass(responseClassAttributeValue);
					}
					
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							message = reader.ReadString();
						}
						else if(reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							string responseCodeVal = reader.ReadString();
							responseCode = EnumUtil.ParseResponseCode(responseCodeVal);
						}
						else if(reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							descriptiveLinkKey = reader.ReadString();
						}
						else if(reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							// ReadInnerXml keeps the child markup as a string and leaves the
							// reader on the node after the MessageXml end tag.
							xmlMessage = reader.ReadInnerXml();
						}
                        else if(reader.IsStartElement() && reader.LocalName == "OofSettings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            outOfOffice = new OutOfOffice(reader);
                        }
                        else if(reader.IsStartElement() && reader.LocalName == "AllowExternalOof" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
						{
							string val = reader.ReadString();
							
							if(val != null && val.Length > 0)
							{
								// The AllowExternalOof text goes through the same ExternalAudience
								// parser that OutOfOffice uses.
								externalAudience = EnumUtil.ParseExternalAudience(val);
							}
						}
						
						// The IsEmptyElement case ends the inner loop at once for a self-closing
						// response element; the outer loop then keeps reading the stream.
						if(reader.LocalName == "GetUserOofSettingsResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}

						reader.Read();
					}
				}
			}
		}
        
        public OutOfOffice OutOfOffice
		{						
			get 
			{	
				return outOfOffice;			
			}
		}

        /// <summary>
        /// Holds the enum's default value when AllowExternalOof was absent or empty.
        /// </summary>
        public ExternalAudience ExternalAudience
		{						
			get 
			{	
				return externalAudience;			
			}
		}
    }           
}
