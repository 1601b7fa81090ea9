/*
 * Carries the lobby bypass, access level and presenters options of an online meeting, reading them
 * from an EWS OnlineMeetingSettings element and writing them back as one. Parse first takes the
 * three values from attributes on the start tag, then from child elements, so a child element
 * overrides a matching attribute. ToXml emits only the values that differ from None, which acts as
 * the unset marker for all three fields.
 */
namespace Independentsoft.Exchange
{
	using System.Xml;
	
	/// <summary>
	/// Represents an online meeting settings.
	/// </summary>
	public class OnlineMeetingSettings
	{
		/// <summary>
		/// None means not set: Parse keeps it when the value is absent or empty, and ToXml omits
		/// the element for it; the same holds for the two fields below.
		/// </summary>
		private LobbyBypass lobbyBypass = LobbyBypass.None;
		private OnlineMeetingAccessLevel accessLevel = OnlineMeetingAccessLevel.None;
		private Presenters presenters = Presenters.None;	
	
		/// <summary>
		/// Inititializes a new instance of the OnlineMeetingSettings class.
		/// </summary>
		public OnlineMeetingSettings()
		{
		}

		internal OnlineMeetingSettings(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			string lobbyBypassAttributeValue = reader.GetAttribute("LobbyBypass");
			string accessLevelAttributeValue = reader.GetAttribute("AccessLevel");
			string presentersAttributeValue = reader.GetAttribute("Presenters");
										
			// Empty attribute strings are skipped, so the field keeps None rather than going
			// through the enum parser.
			if(lobbyBypassAttributeValue != null && lobbyBypassAttributeValue.Length > 0)
			{
				lobbyBypass = EnumUtil.ParseLobbyBypass(lobbyBypassAttributeValue);
			}
			if(accessLevelAttributeValue != null && accessLevelAttributeValue.Length > 0)
			{
				accessLevel = EnumUtil.ParseOnlineMeetingAccessLevel(accessLevelAttributeValue);
			}
			if(presentersAttributeValue != null && presentersAttributeValue.Length > 0)
			{
				presenters = EnumUtil.ParsePresenters(presentersAttributeValue);
			}
			
			// For an empty OnlineMeetingSettings element only the attributes above are read,
			// because the first pass of this loop returns on IsEmptyElement.
			while(true)
			{                
				if(reader.IsStartElement() && reader.LocalName == "LobbyBypass" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// A value parsed here replaces whatever the LobbyBypass attribute set, since
					// the attributes were read first.
					string val = reader.ReadString();					
					
					if(val != null && val.Length > 0)
					{
						lobbyBypass = EnumUtil.ParseLobbyBypass(val);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "AccessLevel" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();					
					
					if(val != null && val.Length > 0)
					{
						accessLevel = EnumUtil.ParseOnlineMeetingAccessLevel(val);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Presenters" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();					
					
					if(val != null && val.Length > 0)
					{
						presenters = EnumUtil.ParsePresenters(val);
					}
				}
                
				if(reader.LocalName == "OnlineMeetingSettings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
		
		internal string ToXml()
		{
			// The wrapper is always written, so with all three values at None the result is an
			// empty t:OnlineMeetingSettings start and end tag pair.
			string xml = "<t:OnlineMeetingSettings>";
			
			if(lobbyBypass != LobbyBypass.None)
			{
				// Uses the enum-taking overload of EnumUtil.ParseLobbyBypass to get the element
				// text, the reverse of the string overload used in Parse.
				xml += "<t:LobbyBypass>" + EnumUtil.ParseLobbyBypass(lobbyBypass) + "</t:LobbyBypass>";
			}
			
			if(accessLevel != OnlineMeetingAccessLevel.None)
			{
				xml += "<t:AccessLevel>" + EnumUtil.ParseOnlineMeetingAccessLevel(accessLevel) + "</t:AccessLevel>";
			}
			
			if(presenters != Presenters.None)
			{
				xml += "<t:Presenters>" + EnumUtil.ParsePresenters(presenters) + "</t:Presenters>";
			}
            
			xml += "</t:OnlineMeetingSettings>";

			return xml;
		}

		/// <summary>
		/// Gets or sets the lobby bypass.
		/// </summary>
		public LobbyBypass LobbyBypass
		{						
			get 
			{	
				return lobbyBypass;			
			}
			set 
			{	
				lobbyBypass = value;			
			}
		}

		/// <summary>
		/// Gets or sets the access level.
		/// </summary>
		public OnlineMeetingAccessLevel AccessLevel
		{						
			get 
			{	
				return accessLevel;			
			}
			set 
			{	
				accessLevel = value;			
			}
		}

		/// <summary>
		/// Gets or sets the presenters.
		/// </summary>
		public Presenters Presenters
		{						
			get 
			{	
				return presenters;			
			}
			set 
			{	
				presenters = value;			
			}
		}
	}
}
