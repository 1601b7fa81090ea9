/*
 * Converts an absolute-date time change transition between its EWS XML form and an object. The
 * internal constructor reads a To element, with its Kind attribute, and a DateTime element,
 * stopping at the transition's closing tag. ToString writes the same shape back. The target and
 * description fields belong to the Transition base class, which has its own parser and writer.
 * Date stays at DateTime.MinValue unless it is set or read; in that case no DateTime element is
 * written.
 */
using System;
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents absolute time change transitions.
    /// </summary>
    public class AbsoluteDateTransition : Transition
    {
        private DateTime date;


        /// <summary>
        /// Default constructor.
        /// </summary>
        public AbsoluteDateTransition()
        {

        }


        internal AbsoluteDateTransition(XmlTextReader reader)
        {
            Parse(reader);
        }


        private void Parse(XmlTextReader reader)
        {
            // The loop ends only at this element's end tag or at an empty AbsoluteDateTransition
            // element, and it leaves the reader on that node.
            while (true)
            {
                if (reader.IsStartElement())
                {
                    if (reader.LocalName == "To" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                    {
                        string kind = reader.GetAttribute("Kind");

                        // A missing or empty Kind attribute leaves target unchanged, so a new
                        // object keeps the enum's default value.
                        if (kind != null && kind.Length > 0)
                        {
                            target = EnumUtil.ParseTransitionTarget(kind);
                        }

                        // ReadString moves the reader past the text, so the check below sees the
                        // To end tag, which does not match.
                        targetDescription = reader.ReadString();
                    }
                    else if (reader.LocalName == "DateTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                    {
                        string dateTime = reader.ReadString();
                        date = Util.ParseDateTime(dateTime);
                    }
                }

                // IsEmptyElement covers a self-closing AbsoluteDateTransition element, which has
                // no end tag to wait for.
                if (reader.LocalName == "AbsoluteDateTransition" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                reader.Read();
            }
        }


        /// <summary>
        /// Returns a XML fragment representing the current AbsoluteDateTransition object.
        /// </summary>
        /// <returns>A XML fragment representing the current AbsoluteDateTransition object</returns>
        public override string ToString()
        {
            string retval = "<t:AbsoluteDateTransition>";

            // Kind is written every time, even when no target was set or parsed.
            retval += "<t:To Kind=\"" + EnumUtil.ParseTransitionTarget(target) + "\">";

            if (targetDescription != null)
            {
                retval += Util.EncodeEscapeCharacters(targetDescription);
            }

            retval += "</t:To>";

            // DateTime.MinValue counts as unset.
            if (date.CompareTo(DateTime.MinValue) > 0)
            {
                // Sent as UTC with millisecond precision and a Z suffix.
                retval += "<t:DateTime>" + date.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</t:DateTime>";
            }

            retval += "</t:AbsoluteDateTransition>";

            return retval;
        }


        /// <summary>
        /// Gets or sets the date of the absolute date transition.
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
