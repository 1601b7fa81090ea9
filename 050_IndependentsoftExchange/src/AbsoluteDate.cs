using System;
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Indicates an absolute date and the occurrence that the change after the previous absolute date occurs on.
    /// </summary>
    public class AbsoluteDate : TimeChangePattern
    {
        private DateTime date;


        /// <summary>
        /// Default constructor.
        /// </summary>
        public AbsoluteDate()
        {
            
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public AbsoluteDate(DateTime date)
        {
            this.date = date;
        }


        internal AbsoluteDate(XmlTextReader reader)
        {
            Parse(reader);
        }


        /// <summary>
        /// Reads until the closing AbsoluteDate tag, or the tag itself if it is empty, so the
        /// reader is left on that element's end for the caller to continue from.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement())
                {
                    if (reader.LocalName == "AbsoluteDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                    {
                        // ReadString leaves the reader on the end tag, which the check below then
                        // sees on the same pass.
                        string absoluteDate = reader.ReadString();
                        date = Util.ParseDateTime(absoluteDate);
                    }
                }

                // An empty AbsoluteDate element also stops the loop, leaving the date at
                // DateTime.MinValue.
                if (reader.LocalName == "AbsoluteDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                reader.Read();
            }
        }


        /// <summary>
        /// Returns a XML fragment representing the current AbsoluteDate object.
        /// </summary>
        /// <returns>A XML fragment representing the current AbsoluteDate object</returns>
        public override string ToString()
        {
            string retval = "";

            // A date of DateTime.MinValue counts as unset and writes nothing, so the fragment can
            // be an empty string.
            if (date.CompareTo(DateTime.MinValue) > 0)
            {
                // Written as a date only, taken as given without conversion to UTC.
                retval += "<t:AbsoluteDate>" + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "</t:AbsoluteDate>";
            }

            return retval;
        }


        /// <summary>
        /// Gets or sets the date of the occurrence that the change after the previous absolute date occurs on.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
            }
        }
    }
}
