using System;
using System.Globalization;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a time duration.
    /// </summary>
    public class TimeDuration
    {
        private DateTime startTime;
        private DateTime endTime;

        /// <summary>
        /// Initializes a new instance of the TimeDuration class.
        /// </summary>
        public TimeDuration()
        {

        }

        /// <summary>
        /// Initializes a new instance of the TimeDuration class.
        /// </summary>
        /// <param name="startTime">The date and time at which the time duration starts.</param>
        /// <param name="endTime">The date and time at which the time duration ends.</param>
        public TimeDuration(DateTime startTime, DateTime endTime)
        {
            this.startTime = startTime;
            this.endTime = endTime;
        }

        /// <summary>
        /// localName is the wrapper element whose end tag stops the parse.
        /// </summary>
        internal TimeDuration(XmlTextReader reader, string localName)
        {
            Parse(reader, localName);
        }

        private void Parse(XmlTextReader reader, string localName)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "StartTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string stringStartTime = reader.ReadString();
                    // Unlike the other parsers, empty start or end text is passed straight to
                    // Util.ParseDateTime without a length check.
                    startTime = Util.ParseDateTime(stringStartTime);
                }
                else if (reader.IsStartElement() && reader.LocalName == "EndTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string stringEndTime = reader.ReadString();
                    endTime = Util.ParseDateTime(stringEndTime);
                }

                if (reader.LocalName == localName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                reader.Read();
            }
        }

        internal string ToXml(string localName, bool utc)
        {
            string xml = "<t:" + localName + ">";

            // DateTime.MinValue counts as "not set", so a default-built TimeDuration writes an
            // empty wrapper element.
            if (startTime.CompareTo(DateTime.MinValue) > 0)
            {
                if (utc)
                {
                    // With utc, the time is first converted to universal time and marked with "Z";
                    // a value whose Kind is Unspecified is treated as local time during that
                    // conversion.
                    xml += "<t:StartTime>" + startTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture) + "</t:StartTime>";
                }
                else
                {
                    // Without utc, the clock value is written exactly as stored, with no zone
                    // marker, and invariant culture keeps the digits and separators fixed.
                    xml += "<t:StartTime>" + startTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "</t:StartTime>";
                }
            }

            if (endTime.CompareTo(DateTime.MinValue) > 0)
            {
                if (utc)
                {
                    xml += "<t:EndTime>" + endTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture) + "</t:EndTime>";
                }
                else
                {
                    xml += "<t:EndTime>" + endTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "</t:EndTime>";
                }
            }

            xml += "</t:" + localName + ">";

            return xml;
        }

        /// <summary>
        /// Gets or sets the date and time at which the time duration starts.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
            }
        }

        /// <summary>
        /// Gets or sets the date and time at which the time duration ends.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                return endTime;
            }
            set
            {
                endTime = value;
            }
        }
    }
}
