using System.Xml;
using System.Xml.XPath;

namespace Independentsoft.Exchange
{
	/// <summary> 
	/// An instance of the UnifiedMessagingConfiguration class for the user. 
	/// </summary> 
	public class UnifiedMessagingConfiguration
	{
		private bool isUnifiedMessagingEnabled;
		private string playOnPhoneDialString;
		private bool isPlayOnPhoneEnabled;

		private UnifiedMessagingConfiguration()
		{
		}

		internal UnifiedMessagingConfiguration(XmlTextReader reader)
		{			
			Parse(reader);
		}

		/// <summary>
		/// Child values are read in the types namespace, but the stop condition uses the messages
		/// namespace for the wrapper. Changing either namespace prevents the matching.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{			
			while(true)
			{					
				if(reader.IsStartElement() && reader.LocalName == "UmEnabled" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ReadString leaves the reader on the child's end tag, so the Read below moves
					// past it.
					string value = reader.ReadString();
					if(value != null && value.Length > 0)
					{
						// An empty value leaves the flag false. A value other than "True" or
						// "False" in any letter case makes bool.Parse throw, which ends the parse.
						isUnifiedMessagingEnabled = bool.Parse(value);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "PlayOnPhoneDialString" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// An empty element gives an empty string here, while a missing element leaves
					// the field null.
					playOnPhoneDialString = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "PlayOnPhoneEnabled" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string value = reader.ReadString();
					if(value != null && value.Length > 0)
					{
						isPlayOnPhoneEnabled = bool.Parse(value);
					}
				}

				if(reader.LocalName == "UnifiedMessagingConfiguration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" )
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
		/// Returns a value that indicates whether Unified Messaging is enabled for the user account. 
		/// </summary> 
		public bool IsUnifiedMessagingEnabled
		{
			get
			{
				return isUnifiedMessagingEnabled;
			}
		}

		/// <summary> 
		/// Returns the Unified Messaging dial string used by the text messaging clients for playback of messages on the phone. 
		/// </summary> 
		public string PlayOnPhoneDialString
		{
			get
			{
				return playOnPhoneDialString;
			}
		}

		/// <summary> 
		/// Returns a value that indicates whether Play on Phone is enabled. 
		/// </summary> 
		public bool IsPlayOnPhoneEnabled
		{
			get
			{
				return isPlayOnPhoneEnabled;
			}
		}
	}
}
