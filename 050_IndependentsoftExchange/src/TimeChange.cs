using System;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a time change.
    /// </summary>
    public class TimeChange
    {
        private string timeZone;
        private Duration offset;
        private Time time;
        private TimeChangePattern pattern;

        /// <summary>
        /// Initializes a new instance of the TimeChange class.
        /// </summary>
        public TimeChange()
        {

        }

        /// <summary>
        /// Initializes a new instance of the TimeChange class.
        /// </summary>
        /// <param name="offset">An offset value.</param>
        public TimeChange(Duration offset)
        {
            this.offset = offset;
        }

        /// <summary>
        /// Initializes a new instance of the TimeChange class.
        /// </summary>
        /// <param name="offsetHours">An offset value in hours.</param>
        public TimeChange(int offsetHours) : this(offsetHours, 0)
        {

        }

        /// <summary>
        /// Initializes a new instance of the TimeChange class.
        /// </summary>
        /// <param name="offsetHours">An offset value in hours.</param>
        /// <param name="offsetMinutes">An offset value in minutes.</param>
        public TimeChange(int offsetHours, int offsetMinutes)
        {
            // The sign lives only in IsNegative; hours and minutes are stored as magnitudes.
            offset = new Duration();

            // Only the hour argument decides the sign, so (-5, 30) gives minus 5 hours 30 minutes,
            // while (0, -30) gives plus 30 minutes because the minus on minutes is dropped.
            if (offsetHours < 0)
            {
                offset.IsNegative = true;
            }

            offsetHours = Math.Abs(offsetHours);
            offsetMinutes = Math.Abs(offsetMinutes);

            offset.Hours = offsetHours;
            offset.Minutes = offsetMinutes;
        }

        /// <summary>
        /// startLocalName is the wrapper element this change was read from; parsing stops at its
        /// end tag, so the same class serves wrappers with different names.
        /// </summary>
        internal TimeChange(XmlTextReader reader, string startLocalName)
        {
            Parse(reader, startLocalName);
        }

        private void Parse(XmlTextReader reader, string startLocalName)
        {
            // The attribute is read before the loop, while the reader is still on the wrapper's
            // start tag; later moves would leave the attributes behind.
            timeZone = reader.GetAttribute("TimeZoneName");

            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Offset" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string stringOffset = reader.ReadString();

                    // An empty Offset or Time element keeps the earlier value instead of being
                    // parsed.
                    if (stringOffset != null && stringOffset.Length > 0)
                    {
                        offset = Duration.Parse(stringOffset);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "Time" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string stringTime = reader.ReadString();

                    if (stringTime != null && stringTime.Length > 0)
                    {
                        time = new Time(stringTime);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "RelativeYearlyRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // Both pattern kinds fill the same field; if both appear, whichever comes last
                    // is kept.
                    pattern = new RelativeYearlyRecurrencePattern(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "AbsoluteDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    pattern = new AbsoluteDate(reader);
                }

                if (reader.LocalName == startLocalName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                reader.Read();
            }
        }

        /// <summary>
        /// Writes the wrapper under the given name; the time-zone name is escaped because it goes
        /// inside a quoted attribute.
        /// </summary>
        internal string ToXml(string startLocalName)
        {
            string timeChangeXml = "";

            if (timeZone != null)
            {
                timeChangeXml += " TimeZoneName=\"" + Util.EncodeEscapeCharacters(timeZone) + "\"";
            }

            string timeZoneXml = "<t:" + startLocalName + timeChangeXml + ">";

            // Order of output is offset, then pattern, then time; any field left null is skipped.
            if (offset != null)
            {
                timeZoneXml += "<t:Offset>" + offset.ToString() + "</t:Offset>";
            }

            if (pattern != null)
            {
                timeZoneXml += pattern.ToString();
            }

            if (time != null)
            {
                timeZoneXml += time.ToString();
            }

            timeZoneXml += "</t:" + startLocalName + ">";

            return timeZoneXml;
        }

        /// <summary>
        /// Gets or sets a time zone.
        /// </summary>
        public string TimeZone
        {
            get
            {
                return timeZone;
            }
            set
            {
                timeZone = value;
            }
        }

        /// <summary>
        /// Gets or sets an offset value.
        /// </summary>
        public Duration Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }

        /// <summary>
        /// Gets or sets a time value that determines when a time zone offset ends or begins.
        /// </summary>
        public Time Time
        {
            get
            {
                return time;
            }
            set
            {
                time = value;
            }
        }

        /// <summary>
        /// Gets or sets a shift value for a time zone offset.
        /// </summary>
        public TimeChangePattern Pattern
        {
            get
            {
                return pattern;
            }
            set
            {
                pattern = value;
            }
        }
    }
}
