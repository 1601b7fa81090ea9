using System;
using System.Xml;
using System.Xml.XPath;

namespace Independentsoft.Exchange.UnifiedMessaging
{
	/// <summary>
	/// Represents a UnifiedMessagingProperties object returned in response to a GetUnifiedMessagingStatus request.  
	/// </summary>
	public class UnifiedMessagingProperties
	{	
		private bool outOfOfficeEnabled;
		private bool missedCallNotificationEnabled;
		private string playOnPhoneDialString;
		private string telephoneAccessNumbers;
		private string telephoneAccessFolderEmail;

		public UnifiedMessagingProperties()
		{

		}

		internal UnifiedMessagingProperties(XmlTextReader reader)
		{			
			Parse(reader);
		}

		/// <summary>
		/// The loop stops only at the GetUMPropertiesResponse end tag, even though this class
		/// describes properties for GetUnifiedMessagingStatus. A reply with a differently named
		/// wrapper would read past its end.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{			
			while(true)
			{				
				// The OofStatus element is mapped to the OutOfOfficeEnabled flag. Its text must
				// parse as a boolean, or bool.Parse throws.
				if(reader.IsStartElement() && reader.LocalName == "OofStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					string value = reader.ReadString();
					if(value != null && value.Length > 0)
					{
						outOfOfficeEnabled = bool.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "MissedCallNotificationEnabled" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// An empty value leaves the flag false. Text that is not a boolean makes
					// bool.Parse throw.
					string value = reader.ReadString();
					if(value != null && value.Length > 0)
					{
						missedCallNotificationEnabled = bool.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "PlayOnPhoneDialString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					playOnPhoneDialString = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "TelephoneAccessNumbers" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// The access numbers are kept as one raw string and are not split into
					// separate numbers.
					telephoneAccessNumbers = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "TelephoneAccessFolderEmail" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
				{
					// For the three string fields, a missing element leaves null and an empty
					// element gives an empty string.
					telephoneAccessFolderEmail = reader.ReadString();
				}
				
				if(reader.LocalName == "GetUMPropertiesResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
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
		/// Boolean value representing whether Out of Office is enabled or not. 
		/// </summary>
		public bool OutOfOfficeEnabled
		{
			get
			{
				return outOfOfficeEnabled;
			}						
		}

		/// <summary>
		/// Boolean value representing whether Missed Call Notification is enabled or not. 
		/// </summary>
		public bool MissedCallNotificationEnabled
		{
			get
			{
				return missedCallNotificationEnabled;
			}						
		}

		/// <summary>
		/// Unique Dial String used by the client applications to dial on the phone and listen to the email messages. 
		/// </summary>
		public string PlayOnPhoneDialString
		{
			get
			{
				return playOnPhoneDialString;
			}						
		}

		/// <summary>
		/// Access phone numbers. 
		/// </summary>
		public string TelephoneAccessNumbers
		{
			get
			{
				return telephoneAccessNumbers;
			}						
		}

		/// <summary>
		/// SMTP address of the folder configured for Voice Mail preview. 
		/// </summary>
		public string TelephoneAccessFolderEmail
		{
			get
			{
				return telephoneAccessFolderEmail;
			}						
		}                      
	}
}
