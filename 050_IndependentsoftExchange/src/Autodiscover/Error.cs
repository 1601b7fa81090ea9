/*
 * Reads an Autodiscover Error element from an XmlTextReader into read-only fields. Id and Time
 * come from attributes, and ErrorCode, Message and DebugData come from child elements in the 2006
 * response schema namespace. The parameterless constructor leaves every field unset.
 */
using System;
using System.Xml;
using Independentsoft.Exchange.Autodiscover;

namespace Independentsoft.Exchange.Autodiscover
{
	public class Error
	{
		private DateTime time;
		private string id;
		private string code;
		private string message;
		private string debugData;

		public Error()
		{

		}

		internal Error(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{			
			// Attributes are read first because the loop's first Read moves the reader off the
			// Error start element, after which GetAttribute would look at a different node.
			id = reader.GetAttribute("Id");
			string timeAsText = reader.GetAttribute("Time");
			time = Util.ParseDateTime(timeAsText);

			// Ends on the Error end tag, on an empty Error element, or when Read returns false at
			// the end of the stream.
			while(reader.Read())
			{
				if(reader.IsStartElement() && reader.LocalName == "ErrorCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006")
				{
					code = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Message" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006")
				{
					message = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "DebugData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006")
				{
					debugData = reader.ReadString();
				}
			
				if(reader.LocalName == "Error" && reader.NamespaceURI =="http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006" )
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
			}
		}

		public DateTime Time
		{
			get{return time;}
		}

		public string Id
		{
			get{return id;}
		}

		public string Code
		{
			get{return code;}
		}

		public string Message
		{
			get{return message;}
		}

		public string DebugData
		{
			get{return debugData;}
		}
	}
}
