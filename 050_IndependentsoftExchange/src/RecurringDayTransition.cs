using System;
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Specifies the transition that specifies changes by days for recurring time zone.
    /// </summary>
    public class RecurringDayTransition:Transition
    {
        /// <summary>
        /// Occurrence uses -2 as "not set" rather than -1, because -1 is a value that can be
        /// written; ToString emits anything above -2.
        /// </summary>
        private Duration timeOffset;
        private Month    month = Month.None;
        private DayOfWeek dayOfWeek = DayOfWeek.None;
        private int      occurrence = -2;

        /// <summary>
        /// Initializes RecurringDayTransition class.
        /// </summary>
	    public RecurringDayTransition()
        {
        }

        /// <summary>
        /// The reader must be on the opening RecurringDayTransition element; it is left on the end
        /// tag, or on the element when it is empty.
        /// </summary>
        internal RecurringDayTransition(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            while ( true )
            {
                if (reader.IsStartElement() && reader.LocalName == "To" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Kind is read before ReadString moves the reader past the start tag of To.
                    string kindString = reader.GetAttribute("Kind");
                    // Without a Kind attribute the inherited target keeps its current value.
                    if (kindString != null && kindString.Length > 0)
                    {
                        target = EnumUtil.ParseTransitionTarget(kindString);
                    }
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
                        // This transition reads Month as a number through ParseMonthAsInt, unlike
                        // the date transition, which uses ParseMonth; ToString writes it back the
                        // same way so that a value round-trips.
                        month = EnumUtil.ParseMonthAsInt(monthString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DayOfWeek" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string dayOfWeekString = reader.ReadString();
                    if (dayOfWeekString != null && dayOfWeekString.Length > 0)
                    {
                        dayOfWeek = EnumUtil.ParseDayOfWeek(dayOfWeekString);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Occurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string occurrenceString = reader.ReadString();
                    if (occurrenceString != null && occurrenceString.Length > 0)
                    {
                        // Parsed with the invariant culture so that a leading minus sign is read
                        // the same under every local culture.
                        occurrence = Int32.Parse(occurrenceString, CultureInfo.InvariantCulture);
                    }
                }

                // Exit only at the closing RecurringDayTransition tag, or return at once when the
                // element is self-closing, since then no end tag follows.
                if (reader.LocalName == "RecurringDayTransition" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
            string xml = "<t:RecurringDayTransition>";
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
                // The numeric form matches the way Parse reads Month for this element.
                xml += "<t:Month>" + EnumUtil.ParseMonthAsInt(month) + "</t:Month>";
            }
            if (dayOfWeek != DayOfWeek.None)
            {
                xml += "<t:DayOfWeek>" + EnumUtil.ParseDayOfWeek(dayOfWeek) + "</t:DayOfWeek>";
            }
            // Occurrence -1 passes this test and is written; only the -2 default is left out.
            if (occurrence > -2)
            {
                xml += "<t:Occurrence>" + occurrence + "</t:Occurrence>";
            }
            xml += "</t:RecurringDayTransition>";

            return xml;
        }

        /// <summary>
        /// Specifies the time offset for the transition that specifies changes by days for a recurring time zone 
        /// </summary>
        public Duration TimeOffset
        {
            get{ return timeOffset;}
            set{ timeOffset = value;}
        }

        /// <summary>
        /// Gets or sets the month for the transition that specifies changes by days for a recurring time zone
        /// </summary>
        public Month Month
        {
            get{ return month;}
            set{ month = value;}
        }

        /// <summary>
        /// Gets or sets the day of week for the transition that specifies changes by days for a recurring time zone
        /// </summary>
        public DayOfWeek DayOfWeek
        {
            get{ return dayOfWeek;}
            set{ dayOfWeek = value;}
        }

        /// <summary>
        /// Gets or sets the occurrence for the transition that specifies changes by days for a recurring time zone.
        /// </summary>
        public int Occurrence
        {
            get{ return occurrence;}
            set{ occurrence = value;}
        }
    }
}
