/*
 * Models a user's out-of-office settings: state, external audience, an optional time window, and
 * internal and external reply texts. Parse fills it from an EWS OofSettings element and passes
 * Duration, InternalReply and ExternalReply to TimeDuration and ReplyBody on the same reader.
 * ToXml builds the UserOofSettings fragment. Fields missing from the parsed XML keep their
 * defaults, so a response without OofState still reports Enabled.
 */
namespace Independentsoft.Exchange
{
	using System.Xml;	

	/// <summary>
	/// Represents an OOF settings.
	/// </summary>
	public class OutOfOffice
	{
        /// <summary>
        /// Null means no time window, and ToXml then leaves out the Duration element; the two reply
        /// fields follow the same rule.
        /// </summary>
        private TimeDuration duration;
        private ReplyBody internalReply;
        private ReplyBody externalReply;
        /// <summary>
        /// The defaults are Enabled and All. ToXml always writes both, so a new OutOfOffice() sends
        /// OofState Enabled and ExternalAudience All unless they are changed.
        /// </summary>
        private OutOfOfficeState state = OutOfOfficeState.Enabled;
        private ExternalAudience externalAudience = ExternalAudience.All;

		/// <summary>
		/// Inititializes a new instance of the OutOfOffice class.
		/// </summary>
		public OutOfOffice()
		{
		}

		/// <summary>
		/// Inititializes a new instance of the OutOfOffice class with the specified out of office state.
		/// </summary>
		/// <param name="state">The out of office state.</param>
		public OutOfOffice(OutOfOfficeState state)
		{
			this.state = state;
		}
		
		internal OutOfOffice(XmlTextReader reader)
		{        
            Parse(reader);
		}

		/// <summary>
		/// The loop ends on the OofSettings end tag, or returns at once for an empty OofSettings
		/// element; OutOfOfficeResponse looks for that wrapper name before handing over the reader.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while(true)
			{                
				if(reader.IsStartElement() && reader.LocalName == "OofState" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string oofStateVal = reader.ReadString();
					
					// An empty OofState text is ignored, leaving the current state, which is
					// Enabled for an instance built from a reader.
					if(oofStateVal != null && oofStateVal.Length > 0)
					{
						state = EnumUtil.ParseOutOfOfficeState(oofStateVal);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "ExternalAudience" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string val = reader.ReadString();
					
					if(val != null && val.Length > 0)
					{
						externalAudience = EnumUtil.ParseExternalAudience(val);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "Duration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The nested constructor advances the shared reader; the wrapper check and the
					// Read below then continue from wherever it stopped.
					duration = new TimeDuration(reader, "Duration");
				}
				else if(reader.IsStartElement() && reader.LocalName == "InternalReply" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					internalReply = new ReplyBody(reader, "InternalReply");
				}
				else if(reader.IsStartElement() && reader.LocalName == "ExternalReply" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					externalReply = new ReplyBody(reader, "ExternalReply");
				}
                
				if(reader.LocalName == "OofSettings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
			// Writes the UserOofSettings wrapper; Parse instead ends at an OofSettings element,
			// the name used inside a GetUserOofSettingsResponse.
			string xml = "<t:UserOofSettings>";
			
			xml += "<t:OofState>" + EnumUtil.ParseOutOfOfficeState(state) + "</t:OofState>";
			xml += "<t:ExternalAudience>" + EnumUtil.ParseExternalAudience(externalAudience) + "</t:ExternalAudience>";

            if(duration != null)
            {
                // Passes the element name and a true flag to TimeDuration.ToXml; the nested type
                // decides how the interval is written.
                xml += duration.ToXml("Duration", true);
            }

            if(internalReply != null)
            {
                // Each reply is written only when set; the element name is passed so the same
                // ReplyBody type serves both the internal and the external reply.
                xml += internalReply.ToXml("InternalReply");
            }

            if(externalReply != null)
            {
                xml += externalReply.ToXml("ExternalReply");
            }
            
            xml += "</t:UserOofSettings>";
			
			return xml;
		}
				        
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        public OutOfOfficeState State
        {
            get
            {
                return state;
            }
            // Changing the state does not clear Duration or the replies; ToXml still writes them
            // whenever they are non-null.
            set
            {
                state = value;
            }
        }

        /// <summary>
		/// Gets or sets the external audience.
		/// </summary>
		public ExternalAudience ExternalAudience
		{						
			get 
			{	
				return externalAudience;			
			}
			set 
			{	
				externalAudience = value;			
			}
		}

        /// <summary>
        /// Gets or sets the OOF time duration.
        /// </summary>
        public TimeDuration Duration
        {
            get
            {
                return duration;
            }
            set
            {
                duration = value;
            }
        }

        /// <summary>
        /// Gets or sets the internal reply.
        /// </summary>
        public ReplyBody InternalReply
        {
            get
            {
                return internalReply;
            }
            set
            {
                internalReply = value;
            }
        }

        /// <summary>
        /// Gets or sets the external reply.
        /// </summary>
        public ReplyBody ExternalReply
        {
            get
            {
                return externalReply;
            }
            set
            {
                externalReply = value;
            }
        }
    }
}
