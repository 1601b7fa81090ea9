using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents relative and absolute time change transitions. 
    /// </summary>
    public class Transition
    {
        internal TransitionTarget target;
        internal string targetDescription;


        /// <summary>
        /// Default constructor.
        /// </summary>
        public Transition()
        {

        }


        internal Transition(XmlTextReader reader)
        {
            Parse(reader);
        }


        /// <summary>
        /// Loops until the Transition end tag or an empty Transition element, so a To element
        /// missing from the XML leaves the target and description at their defaults.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement())
                {
                    if (reader.LocalName == "To" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                    {
                        string kind = reader.GetAttribute("Kind");

                        // A missing or empty Kind attribute keeps the current target rather than
                        // failing.
                        if (kind != null && kind.Length > 0)
                        {
                            target = EnumUtil.ParseTransitionTarget(kind);
                        }

                        // The text of To is kept as read; it is escaped again only when written.
                        targetDescription = reader.ReadString();
                    }
                }

                if (reader.LocalName == "Transition" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                {
                    break;
                }

                reader.Read();
            }
        }


        /// <summary>
        /// Returns a XML fragment representing the current Transition object.
        /// </summary>
        /// <returns>A XML fragment representing the current Transition object</returns>
        public override string ToString()
        {
            string retval = "<t:Transition>";

            // Kind is always written, even when no target was set, using the enum's default value.
            retval += "<t:To Kind=\"" + EnumUtil.ParseTransitionTarget(target) + "\">";

            if (targetDescription != null)
            {
                // The description is escaped so characters such as < or & do not break the XML.
                retval += Util.EncodeEscapeCharacters(targetDescription);
            }

            retval += "</t:To>";

            retval += "</t:Transition>";

            return retval;
        }


        /// <summary>
        /// Gets or sets the target offset.
        /// </summary>
        public TransitionTarget Target
        {
            get
            {
                return target;
            }
            set
            {
                target = value;
            }
        }


        /// <summary>
        /// Gets or sets a humanly readable description of the target offset.
        /// </summary>
        public string TargetDescription
        {
            get
            {
                return targetDescription;
            }
            set
            {
                targetDescription = value;
            }
        }
    }
}
