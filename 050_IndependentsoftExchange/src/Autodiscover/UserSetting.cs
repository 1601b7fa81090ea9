/*
 * Reads one Autodiscover UserSetting element: its xsi:type attribute, its Name and Value text, and
 * any WebClientUrl and ProtocolConnection children, each built by its own reader-based
 * constructor. UserResponse.Parse creates it when the shared reader is on a UserSetting start tag.
 * Parse then walks forward and returns on that element's closing or self-closing tag, leaving the
 * next Read to the caller.
 */
using System;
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
	public class UserSetting
	{
		/// <summary>
		/// UserSettingList's indexer finds a setting by comparing this name with the string form of
		/// a UserSettingName.
		/// </summary>
		private string name;
        private string value;
        private string type;
		
		/// <summary>
		/// Filled in document order; a setting with no URL or connection children leaves these
		/// lists empty, never null.
		/// </summary>
		private IList<WebClientUrl> webClientUrls           = new List<WebClientUrl>();		
		private IList<ProtocolConnection> protocolConnections = new List<ProtocolConnection>();

		/// <summary>
		/// Creates a new UserSetting object.
		/// </summary>
		public UserSetting()
		{

		}

        internal UserSetting (XmlTextReader reader)
		{
            Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
             // GetAttribute reads only the current element, so the type must be taken before any
             // Read moves the reader; it stays null when the attribute is absent.
             this.type  = reader.GetAttribute("type", "http://www.w3.org/2001/XMLSchema-instance");

			bool end = false;

			while(!end)
			{
				if(reader.IsStartElement() && reader.LocalName == "Name" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					// A repeated Name or Value element overwrites the text read earlier.
					name = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Value" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					value = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "WebClientUrls" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					// The nested loop stops on the WebClientUrls end tag, or at once on an empty
					// WebClientUrls element, without passing it, so the outer loop's own Read
					// steps beyond the collection.
					bool endFunctionalOperations = false;
					
					while(!endFunctionalOperations)
					{
						if(reader.IsStartElement() && reader.LocalName == "WebClientUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
						{
							// WebClientUrl's constructor returns on its own closing tag, so the
							// Read that follows moves to the next sibling.
							WebClientUrl tmp = new WebClientUrl(reader);
							webClientUrls.Add(tmp);
						}

						if(reader.LocalName == "WebClientUrls" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							endFunctionalOperations = true;
						}
						else
						{
							reader.Read();
						}
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ProtocolConnections" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					bool endFunctionalOperations = false;
					
					while(!endFunctionalOperations)
					{
						if(reader.IsStartElement() && reader.LocalName == "ProtocolConnection" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
						{
							ProtocolConnection tmp = new ProtocolConnection(reader);
							protocolConnections.Add(tmp);
						}

						if(reader.LocalName == "ProtocolConnections" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							endFunctionalOperations = true;
						}
						else
						{
							reader.Read();
						}
					}
				}

				// Returning before the Read below keeps the reader on this tag, where
				// UserResponse's inner loop expects it.
				if(reader.LocalName == "UserSetting" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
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
        /// Gets the name of the setting.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the value of the setting.
        /// </summary>
        public string Value
        {
            get { return value; }
        }

        /// <summary>
        /// Gets the type of the setting.
        /// </summary>
        public string Type
        {
            get { return type; }
        }
	
		/// <summary>
		/// Gets a collection of WebClientUrl objects.
		/// </summary>
		public IList<WebClientUrl> WebClientUrls
		{
			get{return webClientUrls;}
		}
        
		/// <summary>
		/// Gets a collection of ProtocolConnection objects.
		/// </summary>
		public IList<ProtocolConnection> ProtocolConnections
		{
			get{return protocolConnections;}
		}	
	}
}
