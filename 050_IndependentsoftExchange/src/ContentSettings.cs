using System;
using System.Xml;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Defines retention settings that differ based on Microsoft Exchange item's class.
    /// </summary>
    public class ContentSettings
    {
        private string id;  
        private int period;      
        private string messageClass;
        private RetentionAction retentionAction = RetentionAction.None;

        /// <summary>
        /// Creates a new ContentSettings instance.
        /// </summary>
        public ContentSettings()
        {
        }

        /// <summary>
        /// The reader must be on the ContentSettings element, since every field comes from its
        /// attributes; the reader is not advanced.
        /// </summary>
        internal ContentSettings(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            this.id = reader.GetAttribute("Guid");
            this.messageClass = reader.GetAttribute("MessageClass");

            // The ExpiryAgeLimit attribute holds the period in days, not the action, despite the
            // local name.
            string action = reader.GetAttribute("ExpiryAgeLimit");
            string val = reader.GetAttribute("RetentionAction");

            if (action!=null && action.Length > 0)
            {
                // Int32.Parse throws on text that is not an integer.
                this.period = Int32.Parse(action);
            }

            // A missing or empty RetentionAction leaves the default None.
            if (val != null && val.Length > 0)
            {
                this.retentionAction = EnumUtil.ParseRetentionAction(val);
            }
        }

        internal string ToXml()
        {
            // The trailing space here plus the leading space on each attribute gives a double
            // space, which XML allows.
            string val = "<ContentSettings ";

            if (id != null)
            {
                val = val + " Guid=\"" + Util.EncodeEscapeCharacters(id) + "\"";
            }

            // A period of zero or less is left out, so it cannot be told apart from an unset
            // period.
            if (period > 0)
            {
                val = val + " ExpiryAgeLimit=\"" + period + "\"";
            }

            if (messageClass != null)
            {
                val = val + " MessageClass=\"" + Util.EncodeEscapeCharacters(messageClass) + "\"";
            }

            // RetentionAction is always written, even when it is None.
            val = val + " RetentionAction=\"" + EnumUtil.ParseRetentionAction(retentionAction) + "\"";

            val = val + " />";

            return val;
        }

        /// <summary>
        /// Gets or sets the Globally Unique Identifier (GUID) of the retention policy or archive policy tag.
        /// </summary>
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// Gets or sets a value in days that specifies the period after which Exchange applies the retention action to the affected item classes.
        /// </summary>
        public int Period
        {
            get
            {
                return period;
            }
            set
            {
                period = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the Microsoft Exchange item class affected by this retention policy.
        /// </summary>
        public string MessageClass
        {
            get
            {
                return messageClass;
            }
            set
            {
                messageClass = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the retention action to apply after the period has expired.
        /// </summary>
        public RetentionAction RetentionAction
        {
            get
            {
                return retentionAction;
            }
            set
            {
                retentionAction = value;
            }
        }
    }
}
