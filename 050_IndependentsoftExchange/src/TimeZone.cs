/*
 * Models a meeting time zone as a name, a base offset and two optional transition rules, one for
 * standard time and one for daylight time. The fields can be set from explicit values, from a
 * StandardTimeZone preset, or by reading XML. The preset path fills them from a large switch
 * table. The XML path walks a reader positioned on a MeetingTimeZone element. ToString writes the
 * same four fields back out as a MeetingTimeZone fragment. Any field may be null, and a null field
 * is simply left out of the output.
 */
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Time zone description.
	/// </summary>
	public class TimeZone
	{
        /// <summary>
        /// Written out as the TimeZoneName attribute. For presets this is a group label rather than
        /// the requested zone, so a Paris or Prague preset reports "Berlin". It stays null after
        /// the parameterless constructor, the offset-only constructors, and parsing an element that
        /// lacks the attribute.
        /// </summary>
        private string name;
	    /// <summary>
	    /// Base offset of the zone. Presets labelled UTC+ in the case comments store it with
	    /// IsNegative set, and presets labelled UTC- leave it clear. The stored sign therefore runs
	    /// opposite to the label.
	    /// </summary>
	    private Duration offset;
        /// <summary>
        /// Rule for the switch back to standard time. The presets set it only for zones that
        /// observe daylight time; fixed-offset presets leave it null, so no Standard element is
        /// written.
        /// </summary>
        private TimeChange standardTime;
        /// <summary>
        /// Rule for the switch into daylight time. It is set and left null in exactly the same
        /// presets as standardTime, so the two are either both present or both absent after
        /// Convert.
        /// </summary>
        private TimeChange daylightTime;

        /// <summary>
        /// The public constructor.
        /// </summary>
        public TimeZone()
        {            
        }

        /// <summary>
        /// The public constructor.
        /// </summary>
        public TimeZone(StandardTimeZone standardTimeZone)
        {
            // The fields start null here, so every case in Convert that assigns only name and
            // offset leaves both transition rules null.
            Convert(standardTimeZone);
        }

        /// <summary>
	    /// The public constructor.
	    /// </summary>
	    /// <param name="offsetHours">Offset hours.</param>
	    public TimeZone(int offsetHours)
            : this(offsetHours, 0)
	    {	    
	    }

        /// <summary>
        /// The public constructor.
        /// </summary>
        /// <param name="offsetHours">Offset hours.</param>
        /// <param name="offsetMinutes">Offset minutes.</param>
        public TimeZone(int offsetHours, int offsetMinutes)
        {
            // A fresh Duration is built, so the sign and magnitude come only from the two
            // arguments and never from a shared instance.
            offset = new Duration();

            // The sign comes from the hours alone. For example, (-3, 30) and (-3, -30) both give
            // IsNegative true with 3 hours and 30 minutes, while (0, -30) gives 30 minutes with
            // IsNegative still false.
            if (offsetHours < 0)
            {
                offset.IsNegative = true;
            }

            // Once the sign is held in IsNegative, the magnitudes are stored as absolute values.
            // For example, (-5, 0) stores Hours 5 and never -5.
            offsetHours = System.Math.Abs(offsetHours);
            // The sign of the minutes is dropped without affecting IsNegative. A half-hour offset
            // west or east must therefore carry its sign on a nonzero hours value.
            offsetMinutes = System.Math.Abs(offsetMinutes);

            offset.Hours = offsetHours;
            offset.Minutes = offsetMinutes;
        }		

		/// <summary>
		/// The public constructor.
		/// </summary>
		/// <param name="offset">Time offset.</param>
		public TimeZone(Duration offset)
		{			
            // Duration is a reference type, since its Offset property is modified in place
            // elsewhere. The caller's object is therefore held directly, and later changes to it
            // show up here. A null argument just leaves BaseOffset out of ToString.
            this.offset = offset;
        }	
		
		/// <summary>
		/// The public constructor.
		/// </summary>
		/// <param name="offset">Time offset.</param>
		/// <param name="name">Time zone name.</param>
		public TimeZone(Duration offset, string name)
		{			
			// Either argument may be null. A null name omits the TimeZoneName attribute and a null
			// offset omits BaseOffset, while the rules stay null.
			this.offset = offset;
			this.name = name;
		}	

		/// <summary>
		/// The public constructor.
		/// </summary>
		/// <param name="offset">Time offset.</param>
		/// <param name="standardTime">Standard time.</param>
		/// <param name="daylightTime">Daylight time.</param>
		public TimeZone(Duration offset, TimeChange standardTime, TimeChange daylightTime)
		{			
			// Either rule may be null, and ToString skips a null rule. Nothing here checks that
			// both are present together, unlike the presets set by Convert.
			this.offset = offset;
            this.standardTime = standardTime;
            this.daylightTime = daylightTime;
		}

        /// <summary>
        /// The public constructor.
        /// </summary>
        /// <param name="offset">Time offset.</param>
        /// <param name="name">Time zone name.</param>
        /// <param name="standardTime">Standard time change.</param>
        /// <param name="daylightTime">Daylight time change.</param>
        public TimeZone(Duration offset, string name, TimeChange standardTime, TimeChange daylightTime)
		{			
			// All four fields are taken as given with no checks. This is the only public
			// constructor that sets everything a preset with daylight time would set.
			this.offset = offset;
            this.name = name;
            this.standardTime = standardTime;
            this.daylightTime = daylightTime;
        }

        /// <summary>
        /// The reader must already be positioned on the MeetingTimeZone start element. The
        /// attribute read and the loop's exit test both rely on that starting point.
        /// </summary>
        internal TimeZone(System.Xml.XmlTextReader reader)
        {
            Parse(reader);
        }
		
        private void Parse(System.Xml.XmlTextReader reader)
        {
            // GetAttribute reads the element the reader is on at entry and returns null when the
            // attribute is missing. Missing and absent names therefore both leave name null.
            name = reader.GetAttribute("TimeZoneName");

            // Each pass looks at the current node, possibly hands it to a child reader, checks
            // whether the enclosing element has ended, and only then advances with Read.
            while (true)
            {
                // Matching uses the local name together with the namespace URI. Any prefix bound
                // to the types namespace is accepted, and an element of the same name from another
                // namespace is ignored. Children may appear in any order, and a repeated child
                // overwrites the earlier value.
                if (reader.IsStartElement() && reader.LocalName == "BaseOffset" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // ReadString takes the text content of BaseOffset. The Read at the end of the
                    // pass then moves on from where it leaves the reader.
                    string localOffset = reader.ReadString();

                    // An empty or missing value leaves offset untouched, so it stays null unless
                    // an earlier BaseOffset in the same element set it.
                    if (localOffset != null && localOffset.Length > 0)
                    {
                        offset = Duration.Parse(localOffset);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Standard" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The reader and the element name are passed to TimeChange, which reads the
                    // Standard child's content from the current position.
                    standardTime = new TimeChange(reader, "Standard");
                }
                else if (reader.IsStartElement() && reader.LocalName == "Daylight" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Same hand-off as for Standard, with the element name "Daylight" so the child
                    // reader knows which end tag belongs to it.
                    daylightTime = new TimeChange(reader, "Daylight");
                }

                // The exit test runs on the node the branches above left the reader on. It runs
                // before Read, so a closing MeetingTimeZone tag is seen before the loop moves past
                // it.
                if (reader.LocalName == "MeetingTimeZone" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The normal exit: the reader has reached MeetingTimeZone's end tag after
                    // visiting its children.
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }

                    // A self-closing element such as <t:MeetingTimeZone TimeZoneName="X"/> has no
                    // end tag to wait for. It exits on the first pass with only name set and
                    // offset and both rules null.
                    if (reader.IsEmptyElement)
                    {
                        break;
                    }
                }

                // The loop advances one node at a time, so child elements it does not recognise
                // are stepped through and ignored.
                reader.Read();
            }
        }

        /// <summary>
        /// Each case assigns a name and base offset. Zones with daylight time also get two
        /// TimeChange objects, each with an offset, a switch Time and a
        /// RelativeYearlyRecurrencePattern built from a month, a one-day list and a DayOfWeekIndex.
        /// Grouped case labels fall through to share one body, so several presets produce identical
        /// objects.
        /// </summary>
        private void Convert(StandardTimeZone standardTimeZone)
        {
            // The three one-day lists are built anew on each call, so separate TimeZone objects
            // never receive the same list. Within a case, both patterns are given the same list
            // object, for example sunday for both Berlin rules.
            System.Collections.Generic.IList<DayOfWeek> sunday = new System.Collections.Generic.List<DayOfWeek>();
            sunday.Add(DayOfWeek.Sunday);

            System.Collections.Generic.IList<DayOfWeek> friday = new System.Collections.Generic.List<DayOfWeek>();
            friday.Add(DayOfWeek.Friday);

            System.Collections.Generic.IList<DayOfWeek> saturday = new System.Collections.Generic.List<DayOfWeek>();
            saturday.Add(DayOfWeek.Saturday);
            
            // Cases with daylight time follow one shape: the daylight rule has a one-hour offset
            // with IsNegative set, and the standard rule has a zero offset. They differ only in
            // switch hour, month, weekday list and index.
            switch (standardTimeZone)
            {
                //// (UTC+01:00) Belgrade, Bratislava, Budapest, Ljubljana, Prague
                //// (UTC+01:00) Brussels, Copenhagen, Madrid, Paris
                case StandardTimeZone.Berlin:
                case StandardTimeZone.Paris:                
                case StandardTimeZone.Prague:
                    // Berlin, Paris and Prague all get the name "Berlin", so the original preset
                    // cannot be told apart afterwards by Name.
                    name = "Berlin";
                    // The fourth Duration argument follows the hour figure in each case label, 1
                    // here for +01:00, and IsNegative marks the eastern side.
                    offset = new Duration(0, 0, 0, 1);
                    offset.IsNegative = true;

                    // Daylight time starts on the last Sunday of March with Time(2), and standard
                    // time returns on the last Sunday of October with Time(3). The same pairing
                    // recurs in most of the eastern cases below.
                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(3);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Last);
                    break;

                //// (UTC+01:00) West Central Africa
                case StandardTimeZone.WestCentralAfrica:            
                    // No transition rules are created, so ToString writes only the name and
                    // BaseOffset for this zone.
                    name = "WestCentralAfrica";
                    offset = new Duration(0, 0, 0, 1);
                    offset.IsNegative = true;
                    break;

                //// (UTC+02:00) Bucharest
                case StandardTimeZone.EasternEurope:
                //// (UTC+02:00) Athens
                case StandardTimeZone.Athens:
                //// (UTC+02:00) Helsinki
                case StandardTimeZone.Helsinki:            
                    // The base offset uses 2, and the rule uses the Berlin months with switch
                    // times one hour later, 3 and 4 instead of 2 and 3.
                    name = "EasternEurope";
                    offset = new Duration(0, 0, 0, 2);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(3);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(4);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Last);
                    break;                
                //// (UTC+02:00) Jerusalem
                case StandardTimeZone.Israel:            
                    // This case mixes weekday lists. Daylight starts on the last Friday of March,
                    // and standard returns on the first Sunday of October, both with Time(2).
                    name = "Israel";
                    offset = new Duration(0, 0, 0, 2);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, friday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(2);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.First);
                    break;    
                //// (UTC+02:00) Cairo
                case StandardTimeZone.Cairo:
                    // Both switches fall on Fridays, the last Friday of April and the last Friday
                    // of August, at Time(2).
                    name = "Cairo";
                    offset = new Duration(0, 0, 0, 2);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.April, friday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(2);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.August, friday, DayOfWeekIndex.Last);
                    break;            
                //// (UTC+02:00) Harare, Pretoria
                case StandardTimeZone.Harare:            
                    name = "Harare";
                    offset = new Duration(0, 0, 0, 2);
                    offset.IsNegative = true;
                    break;            
                //// (UTC+03:00) Nairobi
                case StandardTimeZone.EastAfrica:
                    name = "EastAfrica";
                    offset = new Duration(0, 0, 0, 3);
                    offset.IsNegative = true;
                    break;                
                //// (UTC+03:00) Moscow, St. Petersburg, Volgograd
                case StandardTimeZone.Moscow:            
                    // Same rule set as Berlin, last Sunday of March and October at 2 and 3, on a
                    // base that follows the +03:00 label.
                    name = "Moscow";
                    offset = new Duration(0, 0, 0, 3);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(3);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Last);                    
                    break;       
                        
                //// (UTC+03:00) Kuwait, Riyadh 
                case StandardTimeZone.Baghdad:
                case StandardTimeZone.Arab:
                    // Baghdad and Arab share the name "Baghdad" and a fixed offset with no rules.
                    name = "Baghdad";
                    offset = new Duration(0, 0, 0, 3);
                    offset.IsNegative = true;
                    break;

                //// (UTC+03:30) Tehran
                case StandardTimeZone.Tehran:
                    name = "Tehran";
                    // This Duration takes a fifth argument, 30, matching the half hour in the
                    // +03:30 label. The switches fall on the third Sunday of March and the third
                    // Sunday of September.
                    offset = new Duration(0, 0, 0, 3, 30);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Third);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(3);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.September, sunday, DayOfWeekIndex.Third);
                    break;    
                                
                //// (UTC+04:00) Yerevan
                case StandardTimeZone.Caucasus:            
                    // Same rule set as Berlin on a base that follows the +04:00 label.
                    name = "Caucasus";
                    offset = new Duration(0, 0, 0, 4);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(3);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Last);
                    break;    
                        
                //// (UTC+04:00) Abu Dhabi, Muscat
                case StandardTimeZone.AbuDhabi:           
                    name = "AbuDhabi";
                    offset = new Duration(0, 0, 0, 4);
                    offset.IsNegative = true;
                    break;

                //// (UTC+04:30) Kabul
                case StandardTimeZone.Kabul:            
                    name = "Kabul";
                    // Kabul uses a half-hour base like Tehran's but creates no rules.
                    offset = new Duration(0, 0, 0, 4, 30);
                    offset.IsNegative = true;
                    break;

                //// (UTC+05:00) Ekaterinburg
                case StandardTimeZone.Ekaterinburg:            
                    name = "Ekaterinburg";
                    offset = new Duration(0, 0, 0, 5);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(3);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Last);
                    break;               
            
                //// (UTC+05:00) Islamabad, Karachi
                case StandardTimeZone.Islamabad:            
                    // Unlike the other eastern cases, both switches use Time(0). Daylight begins
                    // on the first Sunday of June and ends on the last Sunday of August.
                    name = "Islamabad";
                    offset = new Duration(0, 0, 0, 5);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(0);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.June, sunday, DayOfWeekIndex.First);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(0);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.August, sunday, DayOfWeekIndex.Last);
                    break;       
                
	            //// (UTC+05:30) Chennai, Kolkata, Mumbai, New Delhi
                //// (UTC+05:30) Sri Jayawardenepura
                case StandardTimeZone.Bombay:
                case StandardTimeZone.SriLanka:            
                    // Bombay and SriLanka share the name "Bombay" and a 5 plus 30 base with no
                    // rules.
                    name = "Bombay";
                    offset = new Duration(0, 0, 0, 5, 30);
                    offset.IsNegative = true;
                    break;    

                //// (UTC+05:45) Kathmandu
                case StandardTimeZone.Nepal:            
                    name = "Nepal";
                    // Nepal is the only preset with 45 in the fifth Duration argument.
                    offset = new Duration(0, 0, 0, 5, 45);
                    offset.IsNegative = true;
                    break;    
                        
                //// (UTC+06:00) Astana
                case StandardTimeZone.Almaty:
                //// (UTC+06:00) Dhaka
                case StandardTimeZone.Dhaka:
                    // Almaty and Dhaka share the name "Almaty" and a fixed base.
                    name = "Almaty";
                    offset = new Duration(0, 0, 0, 6);
                    offset.IsNegative = true;
                    break;

                //// (UTC+06:30) Yangon
                case StandardTimeZone.Rangoon:            
                    name = "Rangoon";
                    offset = new Duration(0, 0, 0, 6, 30);
                    offset.IsNegative = true;
                    break;


                //// Krasnoyarsk
                case StandardTimeZone.Krasnoyarsk:
                    // The base offset written here is 7 hours. The daylight rule is the same
                    // last-Sunday March/October rule used for the other eastern groups.
                    name = "Krasnoyarsk";
                    offset = new Duration(0, 0, 0, 7);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(3);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Last);
                    break;       
                        
                // This case has no label comment. Its base uses 7 with IsNegative like
                // Krasnoyarsk, but it has no rules.
                case StandardTimeZone.Bangkok:
                    name = "Bangkok";
                    offset = new Duration(0, 0, 0, 7);
                    offset.IsNegative = true;
                    break;           
	            //// (UTC+08:00) Irkutsk, Ulaanbaatar
                case StandardTimeZone.Irkutsk:
                //// (UTC+08:00) Perth
                case StandardTimeZone.Perth:
                    // Irkutsk and Perth share this body, including the last-Sunday March and
                    // October rule set, and both report the name "Irkutsk".
                    name = "Irkutsk";
                    offset = new Duration(0, 0, 0, 8);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(3);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Last);
                    break;                   
	            //// (UTC+08:00) Kuala Lumpur, Singapore
                case StandardTimeZone.HongKong:
                //// (UTC+08:00) Beijing, Chongqing, Hong Kong SAR, Urumqi
                case StandardTimeZone.Beijing:
                //// (UTC+08:00) Taipei
                case StandardTimeZone.Taipei:
                    // HongKong, Beijing and Taipei all report the name "HongKong" with a fixed 8
                    // base.
                    name = "HongKong";
                    offset = new Duration(0, 0, 0, 8);
                    offset.IsNegative = true;
                    break;                    
                //// (UTC+09:00) Tokyo, Seoul
                case StandardTimeZone.Tokyo:
                case StandardTimeZone.Seoul:
                    // Tokyo and Seoul share the name "Tokyo" and have no rules.
                    name = "Tokyo";
                    offset = new Duration(0, 0, 0, 9);
                    offset.IsNegative = true;
                    break;                                  

                //// (UTC+09:00) Yakutsk
                case StandardTimeZone.Yakutsk:
                    // The same 9 base as Tokyo, but this case adds the last-Sunday March and
                    // October rule set.
                    name = "Yakutsk";
                    offset = new Duration(0, 0, 0, 9);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(3);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Last);
                    break;             
            
                //// (UTC+09:30) Adelaide
                case StandardTimeZone.Adelaide:            
                    name = "Adelaide";
                    // The base uses 9 and 30 like Darwin, but only this case adds rules.
                    offset = new Duration(0, 0, 0, 9, 30);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    // In the southern hemisphere daylight time starts in October and standard
                    // time returns in April, the reverse of the northern cases above.
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.First);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(3);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.April, sunday, DayOfWeekIndex.First);
                    break;             
            
                //// (UTC+09:30) Darwin
                case StandardTimeZone.Darwin:            
                    // Darwin has the same base as Adelaide but leaves both rules null.
                    name = "Darwin";
                    offset = new Duration(0, 0, 0, 9, 30);
                    offset.IsNegative = true;
                    break;                    
                //// (UTC+10:00) Brisbane
                case StandardTimeZone.Brisbane:
                //// (UTC+10:00) Guam, Port Moresby
                case StandardTimeZone.Guam:            
                    // Brisbane and Guam share the name "Brisbane" and have no rules, unlike Sydney
                    // and Hobart on the same base.
                    name = "Brisbane";
                    offset = new Duration(0, 0, 0, 10);
                    offset.IsNegative = true;
                    break;                    
                //// (UTC+10:00) Hobart
                case StandardTimeZone.Hobart:
                //// (UTC+10:00) Canberra, Melbourne, Sydney
                case StandardTimeZone.Sydney:            
                    // Hobart and Sydney share the name "Sydney". Both take the first-Sunday October
                    // and April switches.
                    name = "Sydney";
                    offset = new Duration(0, 0, 0, 10);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.First);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(3);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.April, sunday, DayOfWeekIndex.First);
                    break;   

                //// (UTC+11:00) Vladivostok 
                case StandardTimeZone.Vladivostok:                
                    // Vladivostok and Magadan build identical objects apart from the name.
                    name = "Vladivostok";
                    offset = new Duration(0, 0, 0, 11);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(3);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Last);
                    break;             

                //// (UTC+11:00) Magadan
                case StandardTimeZone.Magadan:
                    name = "Magadan";
                    offset = new Duration(0, 0, 0, 11);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(3);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Last);
                    break;             

                //// (UTC+12:00) Auckland, Wellington
                case StandardTimeZone.Wellington:
                    // Standard time returns on the first Sunday of April at Time(3), as in Sydney.
                    name = "Wellington";
                    offset = new Duration(0, 0, 0, 12);
                    offset.IsNegative = true;

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    // Daylight time starts on the last Sunday of September, not on a first-Sunday
                    // rule like the other southern presets.
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.September, sunday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(3);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.April, sunday, DayOfWeekIndex.First);
                    break;       
                        
                //// (UTC+12:00) Fiji, Marshall Is.
                case StandardTimeZone.Fiji:
                    // Fiji shares Wellington's base but has no rules.
                    name = "Fiji";
                    offset = new Duration(0, 0, 0, 12);
                    offset.IsNegative = true;
                    break;          
                //// (UTC+13:00) Nuku'alofa
                case StandardTimeZone.Tonga:
                    // With 13 in the fourth argument, Tonga has the largest base among the eastern
                    // presets.
                    name = "Tonga";
                    offset = new Duration(0, 0, 0, 13);
                    offset.IsNegative = true;
                    break;                 
                //// (UTC-01:00) Azores
                case StandardTimeZone.Azores:  
                    // The first western preset, so IsNegative is left at whatever a new Duration
                    // has. That is presumably clear, given the sign convention above.
                    name = "Azores";                  
                    offset = new Duration(0, 0, 0, 1);

                    // Standard is assigned before daylight here. The fields are independent, so
                    // the order changes nothing in the result or in ToString, which always writes
                    // Standard first.
                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(0);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Last);

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    // The switch times are Time(1) for daylight and Time(0) for standard, earlier
                    // than in the eastern Berlin-style cases.
                    daylightTime.Time = new Time(1);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Last);
                    break; 

                //// (UTC-02:00) Mid-Atlantic
                case StandardTimeZone.MidAtlantic:
                    // MidAtlantic builds the same rules as Azores, and only the name and the base
                    // figure 2 differ.
                    name = "MidAtlantic";
                    offset = new Duration(0, 0, 0, 2);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(0);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Last);

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(1);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Last);
                    break;

                //// (UTC-03:00) Buenos Aires
                case StandardTimeZone.BuenosAires:
                    // Standard time starts on the third Sunday of October and daylight time on the
                    // first Sunday of March, both at Time(0).
                    name = "BuenosAires";
                    offset = new Duration(0, 0, 0, 3);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(0);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Third);

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(0);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.First);
                    break;   

                //// (UTC-03:00) Brasilia
                case StandardTimeZone.Brasilia:
                    // Brasilia has no rules, although it shares its base with BuenosAires and
                    // Greenland.
                    name = "Brasilia";
                    offset = new Duration(0, 0, 0, 3);
                    break;        

                //// (UTC-03:00) Greenland
                case StandardTimeZone.Greenland:
                    // Greenland is the only preset that uses the saturday list. Its switches fall
                    // on the last Saturday of March at Time(22) and the last Saturday of October
                    // at Time(23).
                    name = "Greenland";
                    offset = new Duration(0, 0, 0, 3);

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(22);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, saturday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(23);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, saturday, DayOfWeekIndex.Last);
                    break;   

                //// (UTC-03:30) Newfoundland
                case StandardTimeZone.Newfoundland:
                    // Newfoundland is the only preset that passes two arguments to Time. Its dates
                    // are the second Sunday of March and the first Sunday of November.
                    name = "Newfoundland";
                    offset = new Duration(0, 0, 0, 3, 30);

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(0, 1);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Second);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(0, 1);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.November, sunday, DayOfWeekIndex.First);
                    break;       

                //// (UTC-04:00) Santiago
                case StandardTimeZone.Santiago:
                    // Daylight time starts on the last Sunday of March and standard time on the
                    // second Sunday of October, both at Time(0).
                    name = "Santiago";
                    offset = new Duration(0, 0, 0, 4);
                    
                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(0);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Last);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(0);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Second);
                    break;    

                //// (UTC-01:00) Cape Verde Is.
                case StandardTimeZone.CapeVerde:
                    // CapeVerde has the same base as Azores but leaves both rules null.
                    name = "CapeVerde";
                    offset = new Duration(0, 0, 0, 1);
                    break;

                //// (UTC-04:00) Atlantic Time (Canada)  
                case StandardTimeZone.AtlanticCanada:
                    // The rule set here is the second Sunday of March and the first Sunday of
                    // November at Time(2). Eastern, Central, Mountain, Pacific and Alaska repeat
                    // it with different bases.
                    name = "AtlanticCanada";
                    offset = new Duration(0, 0, 0, 4);

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Second);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(2);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.November, sunday, DayOfWeekIndex.First);
                    break; 

                //// (UTC-04:30) Caracas
                case StandardTimeZone.Caracas:
                    // The fifth Duration argument 30 follows the -04:30 label, and there are no
                    // rules.
                    name = "Caracas";
                    offset = new Duration(0, 0, 0, 4, 30);
                    break;   

                //// (UTC-05:00) Bogota, Lima, Quito
                case StandardTimeZone.Bogota:
                //// (UTC-05:00) Central America
                case StandardTimeZone.CentralAmerica:
                    // Bogota and CentralAmerica share the name "Bogota" and a fixed 5 base.
                    name = "Bogota";
                    offset = new Duration(0, 0, 0, 5);
                    break;        
                        
                // (UTC-05:00) Eastern Time (US and Canada)
                case StandardTimeZone.Eastern:
                //// (UTC-05:00) Indiana (East)
                case StandardTimeZone.Indiana:
                    // Eastern and Indiana share this body and both report the name "Eastern".
                    name = "Eastern";
                    offset = new Duration(0, 0, 0, 5);

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Second);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(2);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.November, sunday, DayOfWeekIndex.First);
                    break;        
                
                //// (UTC-06:00) Mexico City
                case StandardTimeZone.MexicoCity:
                    // The months differ from the other North American cases: daylight starts on
                    // the first Sunday of April and standard on the last Sunday of October.
                    name = "MexicoCity";
                    offset = new Duration(0, 0, 0, 6);

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.April, sunday, DayOfWeekIndex.First);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(2);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.October, sunday, DayOfWeekIndex.Last);
                    break;   

                //// (UTC-06:00) Saskatchewan
                case StandardTimeZone.Saskatchewan:
                    // Saskatchewan has the same base as MexicoCity and Central but no rules.
                    name = "Saskatchewan";
                    offset = new Duration(0, 0, 0, 6);
                    break;

                //// (UTC-06:00) Central Time (US and Canada)
                case StandardTimeZone.Central:
                    // This uses the AtlanticCanada rule set on a base of 6.
                    name = "Central";
                    offset = new Duration(0, 0, 0, 6);

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Second);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(2);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.November, sunday, DayOfWeekIndex.First);
                    break;  

                //// (UTC-07:00) Arizona                
                case StandardTimeZone.Arizona:
                    // Arizona has the same base as Mountain but no rules.
                    name = "Arizona";
                    offset = new Duration(0, 0, 0, 7);
                    break;      

                //// (UTC-07:00) Mountain Time (US and Canada)
                case StandardTimeZone.Mountain:
                    name = "Mountain";
                    offset = new Duration(0, 0, 0, 7);

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Second);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(2);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.November, sunday, DayOfWeekIndex.First);
                    break;  
                     
                //// (UTC-08:00) Pacific Time (US and Canada) 
                case StandardTimeZone.Pacific:
                    // This uses the AtlanticCanada rule set on a base of 8.
                    name = "Pacific";
                    offset = new Duration(0, 0, 0, 8);

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Second);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(2);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.November, sunday, DayOfWeekIndex.First);
                    break;       
            
                //// (UTC-09:00) Alaska
                case StandardTimeZone.Alaska:
                    // This uses the AtlanticCanada rule set on a base of 9.
                    name = "Alaska";
                    offset = new Duration(0, 0, 0, 9);

                    daylightTime = new TimeChange();
                    daylightTime.Offset = new Duration(0, 0, 0, 1);
                    daylightTime.Offset.IsNegative = true;
                    daylightTime.Time = new Time(2);
                    daylightTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.March, sunday, DayOfWeekIndex.Second);

                    standardTime = new TimeChange();
                    standardTime.Offset = new Duration(0, 0, 0, 0);
                    standardTime.Time = new Time(2);
                    standardTime.Pattern = new Independentsoft.Exchange.RelativeYearlyRecurrencePattern(Independentsoft.Exchange.Month.November, sunday, DayOfWeekIndex.First);
                    break;    
                //// (UTC-10:00) Hawaii
                case StandardTimeZone.Hawaii:
                    // Hawaii has a fixed base of 10 and no rules.
                    name = "Hawaii";
                    offset = new Duration(0, 0, 0, 10);
                    break;          
                
                //// (UTC-12:00) Eniwetok, Kwajalein
                case StandardTimeZone.Eniwetok:
                    // Eniwetok has the largest western base, 12, with no rules.
                    name = "Eniwetok";
                    offset = new Duration(0, 0, 0, 12);
                    break;    

                //// (UTC) Coordinated Universal Time
                default:
                    // Any value without its own case, including one outside the listed members,
                    // ends up here as "GMT" with a zero base and no rules.
                    name = "GMT";
                    offset = new Duration(0, 0, 0, 0);
                    break;
            }
        }
		
        /// <summary>
		/// Converts value to string.
		/// </summary>
		public override string ToString()
        {
            // The output is built as a string without an XML writer. A default-constructed
            // instance produces just <t:MeetingTimeZone></t:MeetingTimeZone>.
            string attributes = "";

            // A null name omits the attribute, which matches Parse leaving name null when
            // TimeZoneName is absent.
            if (name != null)
            {
                // The name goes through Util.EncodeEscapeCharacters before it is placed between
                // the quotes, so characters such as quotes in a custom name are transformed before
                // they reach the attribute.
                attributes = attributes + " TimeZoneName=\"" + Util.EncodeEscapeCharacters(name) + "\"";
            }

            // The t prefix is written literally and no namespace declaration is emitted here, so
            // the surrounding XML must bind t.
            string xml = "<t:MeetingTimeZone" + attributes + ">";

            if (offset != null)
            {
                // The offset's own ToString is inserted as the element text without escaping. This
                // is the same text Parse later hands to Duration.Parse.
                xml = xml + "<t:BaseOffset>" + offset.ToString() + "</t:BaseOffset>";
            }

            if (standardTime != null)
            {
                // Standard is always written before Daylight, whatever order the rules arrived in
                // when parsed.
                xml += standardTime.ToXml("Standard");
            }

            if (daylightTime != null)
            {
                // The child element name is passed in the same way Parse passes it when reading.
                xml += daylightTime.ToXml("Daylight");
            }

            // The closing tag is always written, so even an instance with every field null yields
            // a well-formed element.
            xml += "</t:MeetingTimeZone>";

            return xml;
        }

        /// <summary>
		/// Gets or sets time zone name.
		/// </summary>
        public string Name
        {
            get { return name; }
            // A null value is accepted and only drops the TimeZoneName attribute from ToString.
            set { name = value; }
        }

		/// <summary>
		/// Gets or sets time zone offset.
		/// </summary>
		public Duration Offset
        {
            get { return offset; }
            // The caller's Duration is stored as the same object, so changing it afterwards
            // changes this zone's BaseOffset output. A null value drops BaseOffset.
            set { offset = value; }
        }

        /// <summary>
        /// Gets or sets standard time.
        /// </summary>
        public TimeChange StandardTime
        {
            get { return standardTime; }
            // A null value drops the Standard element. Nothing keeps this rule paired with
            // DaylightTime.
            set { standardTime = value; }
        }

        /// <summary>
        /// Gets or sets daylight time.
        /// </summary>
        public TimeChange DaylightTime
        {
            get { return daylightTime; }
            // A null value drops the Daylight element. Setting it alone leaves StandardTime as it
            // was.
            set { daylightTime = value; }
        }
	}
}
