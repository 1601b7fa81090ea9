using System;
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Specifies the transition that specifies changes by dates for recurring time zone date.
    /// </summary>
    public class RecurringDateTransition:Transition
    {
	    /// <summary>
	    /// A null offset is left out of the XML that ToString writes, so an unset offset never
	    /// reaches the output.
	    /// </summary>
	    private Duration timeOffset;
        /// <summary>
        /// Month.None and a day of -1 mean "not set"; ToString skips both, so only values read or
        /// assigned are written.
        /// </summary>
        private Month    month = Month.None;
        private int      day = -1;

        /// <summary>
        /// Initializes RecurringDateTransition class.
        /// </summary>
	    public RecurringDateTransition()
        {
        }

        /// <summary>
        /// The reader is expected to sit on the opening RecurringDateTransition element; parsing
        /// leaves it on that element's end tag, or on the element itself when it is empty.
        /// </summary>
        internal RecurringDateTransition(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            while ( true )
            {
                // ReadString consumes the text of To, so the Kind attribute has to be read first
                // while the reader is still on the start tag.
                if (reader.IsStartElement() && reader.LocalName == "To" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string kindString = reader.GetAttribute("Kind");
                    // A missing or empty Kind leaves the inherited target unchanged instead of
                    // passing an empty string to the enum parser.
                    if (kindString != null && kindString.Length > 0)
                    {
					    target = EnumUtil.ParseTransitionTarget(kindString);
                    }
                    // The text of To is kept as is and escaped again only when written by
                    // ToString.
                    targetDescription = reader.ReadString();
                }
			    else if (reader.IsStartElement() && reader.LocalName == "TimeOffset" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string timeOffsetString = reader.ReadString();
					if (timeOffsetString != null && timeOffsetString.Length > 0)
					{
						timeOffset = Duration.Parse(timeOffsetString);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Month" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string monthString = reader.ReadString();
					if (monthString != null && monthString.Length > 0)
					{
						month = EnumUtil.ParseMonth(monthString);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Day" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string dayString = reader.ReadString();
					if (dayString != null && dayString.Length > 0)
					{
						// Parsed with the invariant culture so that the server's digits are read
						// the same way whatever the local culture is.
						day = Int32.Parse(dayString, CultureInfo.InvariantCulture);
					}
				}

                // The loop stops only at this element's own end tag; an empty element has no end
                // tag, so it returns at once.
                if (reader.LocalName == "RecurringDateTransition" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement)
					{
						return;
					}
                }
                reader.Read();
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        ///<returns>
        /// A string that represents the current DateTransition component.
        ///</returns>
        public override string ToString()
        {
            // The Kind attribute is always written, even when target was never set, because To is
            // emitted unconditionally.
            string xml = "<t:RecurringDateTransition>";
            xml += "<t:To Kind=\"" + EnumUtil.ParseTransitionTarget(target) + "\">";

            if (targetDescription != null)
            {
                xml += Util.EncodeEscapeCharacters(targetDescription);
            }

            xml += "</t:To>";
            if (timeOffset != null)
            {
                xml += "<t:TimeOffset>" + timeOffset.ToString() + "</t:TimeOffset>";
            }
            if (month != Month.None)
            {
                xml += "<t:Month>" + EnumUtil.ParseMonth(month) + "</t:Month>";
            }
            // Zero counts as a set day and is written; only negative values are left out.
            if (day > -1)
            {
                xml += "<t:Day>" + day + "</t:Day>";
            }
            xml += "</t:RecurringDateTransition>";

            return xml;
        }

        /// <summary>
        /// Specifies the time offset for the transition that specifies changes by dates for a recurring time zone.
        /// </summary>
        public Duration TimeOffset
        {
            get{ return timeOffset;}
            set{ timeOffset = value;}
        }

        /// <summary>
        /// Gets or sets the month for the transition that specifies changes by dates for a recurring time zone.
        /// </summary>
        public Month Month
        {
            get{ return month;}
            set{ month = value;}
        }

        /// <summary>
        /// Gets or sets the day for the transition that specifies changes by dates for a recurring time zone.
        /// </summary>
        public int Day
        {
            get{ return day;}
            set{ day = value;}
        }
    }
}
