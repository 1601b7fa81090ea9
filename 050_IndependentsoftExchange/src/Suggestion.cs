/*
 * Holds one suggested meeting time read from XML: its start time, whether it falls in work time,
 * its quality and the attendee conflicts. Parse works from the reader's current position up to the
 * end of the Suggestion element. SuggestionDay drives this parse while walking a SuggestionArray.
 * The conflict list holds one entry per conflict element, typed by which of four element kinds it
 * was.
 */
namespace Independentsoft.Exchange
{
	public class Suggestion
	{
        #region Member Variables
        
        /// <summary>
        /// Stays at DateTime.MinValue, the default, if no MeetingTime element is read.
        /// </summary>
        private System.DateTime meetingTime;
        private bool isWorkTime;
        /// <summary>
        /// Remains None when SuggestionQuality is absent or empty.
        /// </summary>
        private Independentsoft.Exchange.SuggestionQuality quality = Independentsoft.Exchange.SuggestionQuality.None;

        private System.Collections.Generic.IList<Independentsoft.Exchange.AttendeeConflict> attendeeConflicts = new System.Collections.Generic.List<Independentsoft.Exchange.AttendeeConflict>();
        
        #endregion

		public Suggestion()
		{
		
		}

		internal Suggestion(System.Xml.XmlTextReader reader)  
		{
			Parse(reader);
		}

        /// <exclude/>
        public Suggestion(Crestron.SimplSharp.CrestronXml.XmlTextReader reader)
        {
            // The Crestron reader is unwrapped to its _reader field so both constructors share one
            // Parse.
            Parse(reader._reader);
        }

		private void Parse(System.Xml.XmlTextReader reader)  
		{            
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "MeetingTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string temp = reader.ReadString();
					// The text is converted by the shared Util.ParseDateTime helper.
					this.meetingTime = Independentsoft.Exchange.Util.ParseDateTime(temp);
				}
				else if(reader.IsStartElement() && reader.LocalName == "IsWorkTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string tmp = reader.ReadString();

					if(tmp != null && tmp.Length > 0)
					{	
						// Boolean.Parse accepts only "true" or "false", in any letter case; other
						// text such as "1" throws a FormatException. An empty element leaves
						// isWorkTime false.
						this.isWorkTime = System.Boolean.Parse(tmp);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "SuggestionQuality" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string tmp = reader.ReadString();

					if (tmp != null && tmp.Length > 0)
					{
						this.quality = EnumUtil.ParseSuggestionQuality(tmp);
					}
				}
				else if(reader.IsStartElement() && reader.LocalName == "AttendeeConflictDataArray" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Conflicts are added in document order, mixing the four conflict kinds in one
					// list.
					while(true)
					{
						if (reader.IsStartElement() && reader.LocalName == "IndividualAttendeeConflictData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
							// Individual and group conflicts receive the reader and parse their
							// own content.
							Independentsoft.Exchange.IndividualAttendeeConflict individualAttendeeConflict = new Independentsoft.Exchange.IndividualAttendeeConflict(reader);
							attendeeConflicts.Add(individualAttendeeConflict);
						}
						else if (reader.IsStartElement() && reader.LocalName == "GroupAttendeeConflictData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
                            Independentsoft.Exchange.GroupAttendeeConflict groupAttendeeConflict = new Independentsoft.Exchange.GroupAttendeeConflict(reader);
                            attendeeConflicts.Add(groupAttendeeConflict);
						}
						else if (reader.IsStartElement() && reader.LocalName == "TooBigGroupAttendeeConflictData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
                            // Too-big and unknown conflicts are created without the reader. Their
                            // child nodes are then stepped over by the Read at the end of this
                            // loop.
                            Independentsoft.Exchange.TooBigGroupAttendeeConflict tooBigGroupAttendeeConflict = new Independentsoft.Exchange.TooBigGroupAttendeeConflict();
                            attendeeConflicts.Add(tooBigGroupAttendeeConflict);
						}
						else if (reader.IsStartElement() && reader.LocalName == "UnknownAttendeeConflictData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
						{
                            Independentsoft.Exchange.UnknownAttendeeConflict unknownAttendeeConflict = new Independentsoft.Exchange.UnknownAttendeeConflict();
                            attendeeConflicts.Add(unknownAttendeeConflict);
						}
						
						// An empty AttendeeConflictDataArray ends the loop with no conflicts
						// added.
						if(reader.LocalName == "AttendeeConflictDataArray" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement))
						{
							break;
						}
                    
						reader.Read();
					}
				}
				
                // The exact local-name match means children such as SuggestionQuality do not end
                // the parse; only the Suggestion end tag or an empty Suggestion element does.
                if(reader.LocalName == "Suggestion" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == System.Xml.XmlNodeType.EndElement)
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

		public System.DateTime MeetingTime
		{
			get { return meetingTime; }
		}

        public bool IsWorkTime
        {
            get { return isWorkTime; }
        }

        public Independentsoft.Exchange.SuggestionQuality Quality
        {
            get { return quality; }
        }

        public System.Collections.Generic.IList<Independentsoft.Exchange.AttendeeConflict> AttendeeConflicts
        {
            get { return attendeeConflicts; }
        }
	}
}
