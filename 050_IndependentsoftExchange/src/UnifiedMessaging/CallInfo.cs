/*
 * Reads the call state and event cause from a GetCallInfo response in the EWS messages namespace.
 * Parse scans forward from the reader's position and fills each field from its matching element.
 * It stops at the GetCallInfoResponse end tag, and the properties only return what was read.
 */
using System.Xml;
using System.Xml.XPath;

namespace Independentsoft.Exchange.UnifiedMessaging
{
	/// <summary>
	/// Gets information about the telephone entity that the user is currently using. 
	/// </summary>
	public class CallInfo
	{	
		private CallState state;
		private EventCause eventCause;

		public CallInfo()
		{

		}

		internal CallInfo(XmlTextReader reader)
		{			
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{			
			while(true)
			{				
				// ReadString consumes the element's text. An empty value leaves the field at its
				// enum default and skips the EnumUtil call.
				if(reader.IsStartElement() && reader.LocalName == "CallState" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string value = reader.ReadString();
					if(value != null && value.Length > 0)
					{
						state = EnumUtil.ParseCallState(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "EventCause" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string value = reader.ReadString();
					if(value != null && value.Length > 0)
					{
						eventCause = EnumUtil.ParseEventCause(value);
					}
				}

				// The reader must be inside a GetCallInfoResponse element, because only its end
				// tag or its self-closing start tag ends the loop.
				if(reader.LocalName == "GetCallInfoResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" )
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						return;
					}
				}
				
				reader.Read();
			}
		}		

		/// <summary>
		/// State of the call. 
		/// </summary>
		public CallState State
		{
			get
			{
				return state;
			}						
		}

		/// <summary>
		/// The cause for the call state. 
		/// </summary>
		public EventCause EventCause
		{
			get
			{
				return eventCause;
			}						
		}        
	}
}
