/*
 * Reads an Autodiscover DomainSetting element, and separately a DomainSettingError element, from
 * an XmlTextReader into read-only fields. Each Parse walks forward one node at a time. It copies
 * the text of known child elements and collects WebClientUrl and ProtocolConnection children into
 * lists. It stops on the closing tag of its own element and leaves the reader there for the
 * caller. The public parameterless constructors give empty objects whose strings stay null, since
 * no setters exist.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Exchange.Autodiscover;
using System.Xml;

namespace Independentsoft.Exchange.Autodiscover
{
	public class DomainSetting
	{
		private string name;
		private string value;
		private string type;
		/// <summary>
		/// Both lists are created up front, so their getters return an empty list rather than null
		/// when no such children appear; callers get the live list and can change it.
		/// </summary>
		private IList<WebClientUrl> webClientUrls = new List<WebClientUrl>();
		private IList<ProtocolConnection> protocolConnections = new List<ProtocolConnection>();

		public DomainSetting()
		{

		}

		internal DomainSetting(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			// Read before the loop while the reader still sits on the DomainSetting start element;
			// only xsi:type in the XML Schema instance namespace matches, and a missing attribute
			// leaves type null.
			type = reader.GetAttribute("type", "http://www.w3.org/2001/XMLSchema-instance");
		
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "Name" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					// ReadString leaves the reader on the Name end tag, so no later branch matches
					// in this pass and the outer Read moves on.
					name = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Value" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					value = reader.ReadString();
				}

				else if(reader.IsStartElement() && reader.LocalName == "WebClientUrls" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{				 
					// Each WebClientUrl start element is handed to WebClientUrl's constructor, and
					// scanning resumes from wherever that leaves the reader.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "WebClientUrl" && reader.NamespaceURI =="http://schemas.microsoft.com/exchange/2010/Autodiscover")
						{
							WebClientUrl webClientUrl = new WebClientUrl(reader);
							webClientUrls.Add(webClientUrl);
						}	
						
						// Stops on the WebClientUrls end tag, or at once for an empty
						// <WebClientUrls/>, which leaves the list empty.
						if(reader.LocalName == "WebClientUrls" && reader.NamespaceURI =="http://schemas.microsoft.com/exchange/2010/Autodiscover" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}			
			
						reader.Read();
					}				
				}

				else if(reader.IsStartElement() && reader.LocalName == "ProtocolConnections" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{				 
					// Same pattern as the WebClientUrls loop, filling protocolConnections instead.
					while(true)
					{
						if(reader.IsStartElement() && reader.LocalName == "ProtocolConnection" && reader.NamespaceURI =="http://schemas.microsoft.com/exchange/2010/Autodiscover")
						{
							ProtocolConnection protocolConnection = new ProtocolConnection(reader);
							protocolConnections.Add(protocolConnection);
						}	
						
						if(reader.LocalName == "ProtocolConnections" && reader.NamespaceURI =="http://schemas.microsoft.com/exchange/2010/Autodiscover" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}			
			
						reader.Read();
					}				
				}
			
				// Checked after the child branches, so the loop ends on the DomainSetting end tag
				// or on a self-closing DomainSetting, with the reader left on that node, not past
				// it.
				if(reader.LocalName == "DomainSetting" && reader.NamespaceURI =="http://schemas.microsoft.com/exchange/2010/Autodiscover" )
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}

					if(reader.IsEmptyElement)
					{
						break;
					}
				}				

				reader.Read();
			}
		}

		public string Name
		{
			get{return name;}
		}

		public string Value
		{
			get{return value;}
		}

		public string Type
		{
			get{return type;}
		}

		public IList<WebClientUrl> WebClientUrls
		{
			get{return webClientUrls;}
		}

		public IList<ProtocolConnection> ProtocolConnections
		{
			get{return protocolConnections;}
		}
	}

	public class DomainSettingError
	{
		private ErrorCode errorCode;
		private string errorMessage;
		private string settingName;
	

		public DomainSettingError()
		{

		}

		internal DomainSettingError(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{			
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "ErrorCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					string content = reader.ReadString();

					// Empty or missing ErrorCode text keeps errorCode at the enum's default value
					// instead of parsing an empty string.
					if(content != null && content.Length > 0)
					{
						errorCode = EnumUtil.ParseErrorCode(content);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ErrorMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					errorMessage = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "SettingName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					settingName = reader.ReadString();
				}
			
				// Same stop rule as DomainSetting.Parse, applied to the DomainSettingError
				// element.
				if(reader.LocalName == "DomainSettingError" && reader.NamespaceURI =="http://schemas.microsoft.com/exchange/2010/Autodiscover" )
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}

					if(reader.IsEmptyElement)
					{
						break;
					}
				}				

				reader.Read();
			}
		}

		public ErrorCode ErrorCode
		{
			get{return errorCode;}
		}

		public string ErrorMessage
		{
			get{return errorMessage;}
		}

		public string SettingName
		{
			get{return settingName;}
		}
	}
}
