/*
 * Defines small data classes: an ISO 8601 duration that parses and prints its text form, and
 * several records (folder rights, e-mail addresses and users, encrypted folder data, a
 * date-bounded recurrence range, a location) that fill themselves from an XmlTextReader. Each
 * reader-based constructor calls a private Parse loop, which expects the reader on the record's
 * own start element. The loop copies text from known child elements in the types namespace and
 * stops on the record's end tag, or returns at once when the element is self-closing, leaving the
 * reader there for the caller. Some classes also write themselves back as XML fragments that use a
 * "t:" prefix, which the enclosing document has to bind. EnhancedLocation nests a
 * PersonaPostalAddress and reads and writes it through that class.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Holds a duration as separate integer components plus a sign flag; components are never
	/// normalised, so 90 minutes stays 90 minutes rather than becoming 1 hour 30.
	/// </summary>
	public class Duration
	{
		private int years;
        private int months;
        private int days;
        private int hours;
        private int minutes;
        private int seconds;
        private int milliseconds;
        /// <summary>
        /// The sign covers the whole duration; the components are meant to stay non-negative, since
        /// ToString prints only components greater than zero.
        /// </summary>
        private bool isNegative;

		public Duration()
		{
		}

		/// <summary>
		/// Each constructor fills components from the largest unit down; any component not passed
		/// keeps its default of zero, and none of them sets the sign.
		/// </summary>
		public Duration(int years)
		{
            this.years = years;
		}

        public Duration(int years, int months)
		{
            this.years = years;
            this.months = months;
		}

		public Duration(int years, int months, int days)
		{
            this.years = years;
            this.months = months;
            this.days = days;
		}

		public Duration(int years, int months, int days, int hours)
		{
            this.years = years;
            this.months = months;
            this.days = days;
            this.hours = hours;
		}

		public Duration(int years, int months, int days, int hours, int minutes)
		{
            this.years = years;
            this.months = months;
            this.days = days;
            this.hours = hours;
            this.minutes = minutes;
		}

		public Duration(int years, int months, int days, int hours, int minutes, int seconds)
		{
            this.years = years;
            this.months = months;
            this.days = days;
            this.hours = hours;
            this.minutes = minutes;
            this.seconds = seconds;
		}

		public Duration(int years, int months, int days, int hours, int minutes, int seconds, int milliseconds)
		{
            this.years = years;
            this.months = months;
            this.days = days;
            this.hours = hours;
            this.minutes = minutes;
            this.seconds = seconds;
            this.milliseconds = milliseconds;
		}

		/// <summary>
		/// Null input, or text with no "P", yields an all-zero duration (with the sign set if the
		/// text began with "-"). Number text that Int32.Parse rejects throws FormatException. Trace
		/// for "-P1Y2M3DT4H5M6.7S": the sign is set, the text between P and T is "1Y2M3D", giving 1
		/// year, 2 months and 3 days, and the text after T is "4H5M6.7S", giving 4 hours, 5
		/// minutes, 6 seconds and 700 milliseconds.
		/// </summary>
		public static Duration Parse (string duration)
        {
            Duration result = new Duration();
            
            if (duration != null)
            {
                // Trimming first lets a "-" that follows leading whitespace still count as the
                // sign.
                duration = duration.Trim();
                
                if (duration.StartsWith("-"))
                {
                    result.IsNegative = true;
                }

                int pIndex = duration.IndexOf("P");

                if (pIndex == -1)
                {
                    return result;
                }

                int tIndex = duration.IndexOf("T");

                // Without a "T" there is no time part, so only the year, month and day designators
                // are read from the text after "P".
                if (tIndex == -1)
                {
                    string pComponent = duration.Substring(pIndex + 1);

                    // Each designator is located with IndexOf and must have at least one character
                    // before it (index above zero). The matched unit is then cut off, so the next
                    // search starts after it; designators are therefore expected in Y, M, D order.
                    int yIndex = pComponent.IndexOf("Y");
                    
                    if (yIndex > 0)
                    {
                        string year = pComponent.Substring(0, yIndex);

                        if (year.Length > 0)
                        {
                            result.Years = Int32.Parse(year);
                        }

                        pComponent = pComponent.Substring(yIndex + 1);
                    }

                    // Before the "T", "M" means months; after it, the same letter means minutes,
                    // which is why the date and time parts are separated before any search.
                    int mIndex = pComponent.IndexOf("M");

                    if (mIndex > 0)
                    {
                        string month = pComponent.Substring(0, mIndex);

                        if (month.Length > 0)
                        {
                            result.Months = Int32.Parse(month);
                        }

                        pComponent = pComponent.Substring(mIndex + 1);
                    }
                    
                    int dIndex = pComponent.IndexOf("D");

                    if (dIndex > 0)
                    {
                        string day = pComponent.Substring(0, dIndex);

                        if (day.Length > 0)
                        {
                            result.Days = Int32.Parse(day);
                        }
                    }
                }
                else
                {
                    // Only the characters strictly between "P" and "T" form the date part; for
                    // "PT30M" this is empty, so no date component is set.
                    string pComponent = duration.Substring(pIndex + 1, tIndex - pIndex - 1);

                    int yIndex = pComponent.IndexOf("Y");

                    if (yIndex > 0)
                    {
                        string year = pComponent.Substring(0, yIndex);

                        if (year.Length > 0)
                        {
                            result.Years = Int32.Parse(year);
                        }

                        pComponent = pComponent.Substring(yIndex + 1);
                    }

                    int mIndex = pComponent.IndexOf("M");

                    if (mIndex > 0)
                    {
                        string month = pComponent.Substring(0, mIndex);

                        if (month.Length > 0)
                        {
                            result.Months = Int32.Parse(month);
                        }

                        pComponent = pComponent.Substring(mIndex + 1);
                    }
                    
                    int dIndex = pComponent.IndexOf("D");

                    if (dIndex > 0)
                    {
                        string day = pComponent.Substring(0, dIndex);

                        if (day.Length > 0)
                        {
                            result.Days = Int32.Parse(day);
                        }
                    }

                    // The time part is everything after "T", searched in H, M, S order with the
                    // same cut-after-match pattern as the date part.
                    string tComponent = duration.Substring(tIndex + 1);

                    int hIndex = tComponent.IndexOf("H");

                    if (hIndex > 0)
                    {
                        string hour = tComponent.Substring(0, hIndex);

                        if (hour.Length > 0)
                        {
                            result.Hours = Int32.Parse(hour);
                        }

                        tComponent = tComponent.Substring(hIndex + 1);
                    }

                    int minIndex = tComponent.IndexOf("M");

                    if (minIndex > 0)
                    {
                        string minute = tComponent.Substring(0, minIndex);

                        if (minute.Length > 0)
                        {
                            result.Minutes = Int32.Parse(minute);
                        }

                        tComponent = tComponent.Substring(minIndex + 1);
                    }
                                        
                    int sIndex = tComponent.IndexOf("S");

                    if (sIndex > 0)
                    {
                        string second = tComponent.Substring(0, sIndex);

                        if (second.Length > 0)
                        {
                            // Seconds with a "." are split at the dot. The text after it is a
                            // fraction, padded or cut to three digits to give milliseconds.
                            int milliIndex = second.IndexOf(".");

                            if (milliIndex > 0)
                            {
                                string sec = second.Substring(0, milliIndex);
                                // Appending "000" and keeping three characters turns ".5" into 500
                                // and ".123456" into 123; digits past the third are dropped, not
                                // rounded.
                                string milli = (second.Substring(milliIndex + 1) + "000").Substring(0, 3);
                                result.Seconds = Int32.Parse(sec);
                                result.Milliseconds = Int32.Parse(milli);
                            }
                            else
                            {
                                result.Seconds = Int32.Parse(second);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Only components greater than zero are written, each followed by its designator, and "T"
        /// appears only when some time component is positive. Example: 1 day and 90 minutes gives
        /// "P1DT90M"; 5 milliseconds alone gives "PT0.005S".
        /// </summary>
        public override string ToString()
        {
            string minusSign = "";

            if (isNegative)
            {
                minusSign = "-";
            }

            string result = minusSign + "P";

            if (years > 0)
            {
                result += years + "Y";
            }

            if (months > 0)
            {
                result += months + "M";
            }

            if (days > 0)
            {
                result += days + "D";
            }

            if (hours > 0 || minutes > 0 || seconds > 0 || milliseconds > 0)
            {
                result += "T";
            }

            if (hours > 0)
            {
                result += hours + "H";
            }

            if (minutes > 0)
            {
                result += minutes + "M";
            }

            if (seconds > 0)
            {
                if (milliseconds > 0)
                {
                    // Milliseconds are zero-padded to three digits so 7 prints as ".007" rather
                    // than ".7", which Parse would read back as 700.
                    result += seconds + "." + milliseconds.ToString("000") + "S";
                }
                else
                {
                    result += seconds + "S";
                }
            }
            else if (milliseconds > 0)
            {
                result += "0." + milliseconds.ToString("000") + "S";
            }

            // When no component is positive the text is just "P" or "-P"; both become "P0D", so a
            // negative zero duration loses its sign.
            if (result == "P" || result == "-P")
            {
                result = "P0D";
            }
            
            return result;
        }

		/// <summary>
		/// The setters accept any value, including negatives, which ToString then leaves out.
		/// </summary>
		public int Years
		{
			get{ return years;}
			set{ years = value;}
		}
		
		public int Months
		{
			get{ return months;}
			set{ months = value;}
		}
		
		public int Days
		{
			get{ return days;}
			set{ days = value;}
		}
		
		public int Hours
		{
			get{ return hours;}
			set{ hours = value;}
		}
		
		public int Minutes
		{
			get{ return minutes;}
			set{ minutes = value;}
		}
		
		public int Seconds
		{
			get{ return seconds;}
			set{ seconds = value;}
		}
		
		public int Milliseconds
		{
			get{ return milliseconds;}
			set{ milliseconds = value;}
		}
		
        public bool IsNegative
        {
            get { return isNegative; }
            set { isNegative = value; }
        }
	}
}
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Read-only set of six permission flags taken from XML; a flag is true only if its element
	/// held text that Boolean.Parse read as true.
	/// </summary>
	public class EffectiveRights
	{
        private bool createAssociated;
        private bool createContents;
        private bool createHierarchy;
        private bool delete;
        private bool modify;
        private bool read;

        /// <summary>
        /// An instance made this way keeps all six flags false, since none of them has a setter.
        /// </summary>
        public EffectiveRights()
		{
		}

        /// <summary>
        /// Expects the reader on the EffectiveRights start element; on return the reader sits on
        /// that element's end tag, or still on the element itself if it was self-closing.
        /// </summary>
        internal EffectiveRights(XmlTextReader reader)
		{
			Parse(reader);
		}

        /// <summary>
        /// Walks the reader one node per pass. A recognised child start element has its text read
        /// with ReadString and, when that text is non-empty, parsed with Boolean.Parse, which
        /// accepts "true" or "false" in any letter case and throws FormatException on other text.
        /// Elements with other names are stepped over.
        /// </summary>
        private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if (reader.IsStartElement() && reader.LocalName == "CreateAssociated" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string createAssociatedString = reader.ReadString();
						
					if (createAssociatedString != null  && createAssociatedString.Length > 0)
					{
						createAssociated = Boolean.Parse(createAssociatedString);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "CreateContents" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string createContentsString = reader.ReadString();
						
					if (createContentsString != null  && createContentsString.Length > 0)
					{
						createContents = Boolean.Parse(createContentsString);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "CreateHierarchy" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string createHierarchyString = reader.ReadString();
						
					if (createHierarchyString != null  && createHierarchyString.Length > 0)
					{
						createHierarchy = Boolean.Parse(createHierarchyString);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Delete" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string deleteString = reader.ReadString();
						
					if (deleteString != null  && deleteString.Length > 0)
					{
						delete = Boolean.Parse(deleteString);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Modify" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string modifyString = reader.ReadString();
						
					if (modifyString != null  && modifyString.Length > 0)
					{
						modify = Boolean.Parse(modifyString);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "Read" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string readString = reader.ReadString();
						
					if (readString != null  && readString.Length > 0)
					{
						read = Boolean.Parse(readString);
					}
				}

                // The wrapper check runs after the child checks on every pass. A self-closing
                // wrapper has no end tag to wait for, so the method returns at once rather than
                // reading on into the caller's following nodes.
                if (reader.LocalName == "EffectiveRights" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

				// Advances one node per pass; without it the loop would test the same node
				// forever.
				reader.Read();
			}
		}

        public bool CreateAssociated
		{
			get{ return createAssociated;}
		}
		
        public bool CreateContents
		{
			get{ return createContents;}
		}
		
        public bool CreateHierarchy
		{
			get{ return createHierarchy;}
		}

        public bool Delete
		{
			get{ return delete;}
		}
		
        public bool Modify
		{
			get{ return modify;}
		}

        public bool Read
		{
			get{ return read;}
		}
	}
}
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Mutable address record that can be built in code, read from XML under any wrapper element
	/// name, and written back under a chosen name.
	/// </summary>
	public class EmailAddress
    {
        private string name;
        private string address;
        private string routingType;

		public EmailAddress()
		{
		}

        public EmailAddress(string address)
		{
            this.address = address;
		}

        /// <summary>
        /// Takes the address before the display name, the reverse of the order in which ToXml
        /// writes the two elements.
        /// </summary>
        public EmailAddress(string address, string name)
		{
            this.address = address;
            this.name = name;
		}

        public EmailAddress(string address, string name, string routingType)
		{
            this.address = address;
            this.name = name;
            this.routingType = routingType;
		}

        /// <summary>
        /// localName must be the name of the element the reader is on, because the Parse loop stops
        /// only on an element with that name.
        /// </summary>
        internal EmailAddress(XmlTextReader reader, string localName)
		{
			Parse(reader, localName);
		}

        /// <summary>
        /// Writes the children in Name, Address, RoutingType order, skipping null fields but
        /// writing an empty element for an empty string; each value passes through
        /// Util.EncodeEscapeCharacters first. The "t:" prefix is not declared here, so the fragment
        /// is valid XML only inside a document that binds it.
        /// </summary>
        internal string ToXml(string localName)
		{
			string xml = "<t:" + localName + ">";

            if (name != null)
			{
                xml += "<t:Name>" + Util.EncodeEscapeCharacters(name) + "</t:Name>";
			}
            
				
            if (address != null)
			{
				xml += "<t:Address>" + Util.EncodeEscapeCharacters(address) + "</t:Address>";
			}
				
            if (routingType != null)
			{
                xml += "<t:RoutingType>" + Util.EncodeEscapeCharacters(routingType) + "</t:RoutingType>";
			}
				
			xml += "</t:" + localName + ">";

			return xml;
		}

		/// <summary>
		/// Returns the address alone when it is set and ignores the name; otherwise object.ToString
		/// gives the type's full name.
		/// </summary>
		public override string ToString()
		{
			if(address != null)
			{
				return address;
			}

			return base.ToString();
        }

        /// <summary>
        /// Same walk as EffectiveRights.Parse, but it stores the raw text without conversion and
        /// stops on the wrapper name passed by the caller rather than a fixed one. A repeated child
        /// overwrites the earlier value.
        /// </summary>
        private void Parse(XmlTextReader reader, string localName)
		{
			while(true)
			{
                if (reader.IsStartElement() && reader.LocalName == "Name" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
                    name = reader.ReadString();
				}
                else if (reader.IsStartElement() && reader.LocalName == "Address" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					address = reader.ReadString();
				}
                else if (reader.IsStartElement() && reader.LocalName == "RoutingType" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					routingType = reader.ReadString();
				}

				if (reader.LocalName == localName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

        public string Name
        {
            get{ return name;}
            set { name = value; }
        }

        public string Address
        {
            get{ return address;}
            set { address = value; }
        }
		
        public string RoutingType
        {
            get{ return routingType;}
            set { routingType = value; }
        }
	}
}
namespace Independentsoft.Exchange
{
    /// <summary>
    /// Read-only pair of an address string and its Position, filled only from XML.
    /// </summary>
    public class EmailAddressEntity
    {
        private string emailAddress;
        /// <summary>
        /// Starts as Position.Other and stays that way when the Position element is missing or
        /// empty; non-empty text is converted by EnumUtil.ParsePosition.
        /// </summary>
        private Position position = Position.Other;

        public EmailAddressEntity()
        {
        }

        /// <summary>
        /// All state comes from the reader at construction; no setters exist to change it later.
        /// </summary>
        internal EmailAddressEntity(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "Position" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string temp = reader.ReadString();

                    if (temp != null && temp.Length > 0)
                    {
                        position = EnumUtil.ParsePosition(temp);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "EmailAddress" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    emailAddress = reader.ReadString();
                }

                if (reader.LocalName == "EmailAddressEntity" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
        /// Falls back to the type name when no address was read.
        /// </summary>
        public override string ToString()
        {
            if (emailAddress != null)
            {
                return emailAddress;
            }

            return base.ToString();
        }

        public Position Position
        {
            get { return position; }
        }

        public string EmailAddress
        {
            get { return emailAddress; }
        }
    }
}
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Read-only display name and user id read from an EmailUser element.
	/// </summary>
	public class EmailUser
	{
		private string name;
		private string userId;
		public EmailUser()
		{
		}

		internal EmailUser(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if (reader.IsStartElement() && reader.LocalName == "Name" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					name = reader.ReadString();
				}
				else if (reader.IsStartElement() && reader.LocalName == "UserId" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					userId = reader.ReadString();
				}

                if (reader.LocalName == "EmailUser" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
		/// Prefers the name, then the user id, then the type name; an empty-string name still wins
		/// over a user id, since only null is checked.
		/// </summary>
		public override string ToString() 
		{
			if(name != null)
			{
				return name;
			}

			if(userId != null)
			{
				return userId;
			}

			return base.ToString();
        }

		public string Name
		{
			get{ return name;}
		}
		
		public string UserId
		{
			get{ return userId;}
		}
	}
}
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Read-only token and data strings; both constructors are internal, so only code in this
	/// assembly can create instances.
	/// </summary>
	public class EncryptedSharedFolderData
	{
		private string token;
        private string data;

		internal EncryptedSharedFolderData()
		{
		}

		internal EncryptedSharedFolderData(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Stores both values exactly as ReadString returns them, with no decoding of the token or
		/// data text.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
                if (reader.IsStartElement() && reader.LocalName == "Token" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					token = reader.ReadString();
				}
                else if (reader.IsStartElement() && reader.LocalName == "Data" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					data = reader.ReadString();
				}

                if (reader.LocalName == "EncryptedSharedFolderData" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

		public string Token
		{
			get{ return token;}
        }

        public string Data
		{
			get{ return data;}
		}
	}
}
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Recurrence range bounded by a start date and an end date, read from and written as an
	/// EndDateRecurrence element.
	/// </summary>
	public class EndDateRecurrenceRange : RecurrenceRange
	{
        private System.DateTime startDate;
        private System.DateTime endDate;

        public EndDateRecurrenceRange()
		{
		}

        public EndDateRecurrenceRange(System.DateTime startDate, System.DateTime endDate)
		{
            this.startDate = startDate;
            this.endDate = endDate;
		}

        internal EndDateRecurrenceRange(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Returns an XML fragment, not display text. Each date is written only when it is later
		/// than DateTime.MinValue, so a field still at its default is left out. Dates use
		/// yyyy-MM-dd with the invariant culture, so any time of day is dropped and culture
		/// settings cannot change the digits.
		/// </summary>
		public override string ToString()
		{
            string xml = "<t:EndDateRecurrence>";

            if (startDate.CompareTo(System.DateTime.MinValue) > 0)
			{
                xml += "<t:StartDate>" + startDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "</t:StartDate>";
			}

            if (endDate.CompareTo(System.DateTime.MinValue) > 0)
			{
                xml += "<t:EndDate>" + endDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "</t:EndDate>";
			}

			xml += "</t:EndDateRecurrence>";
			
			return xml;
		}

        /// <summary>
        /// The text of each date element goes straight to Util.ParseDateTime; a missing element
        /// leaves its field at the default value, which ToString then omits.
        /// </summary>
        private void Parse(XmlTextReader reader)
		{
			while(true)
			{
                if (reader.IsStartElement() && reader.LocalName == "StartDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string temp = reader.ReadString();
                    startDate = Util.ParseDateTime(temp);
				}
                else if (reader.IsStartElement() && reader.LocalName == "EndDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string temp = reader.ReadString();
                    endDate = Util.ParseDateTime(temp);
				}

                if (reader.LocalName == "EndDateRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
        /// The setter accepts any DateTime; a value equal to MinValue counts as unset when ToString
        /// builds the XML.
        /// </summary>
        public System.DateTime StartDate
		{
            get { return startDate; }
            set { startDate = value; }
		}
		
        public System.DateTime EndDate
		{
			get{ return endDate;}
            set { endDate = value; }
        }
	}
}
namespace Independentsoft.Exchange
{
    /// <summary>
    /// Location made of a display name, an annotation and an optional nested postal address,
    /// readable from and writable as an EnhancedLocation element.
    /// </summary>
    public class EnhancedLocation
    {
        private string displayName;
        private string annotation;
        private PersonaPostalAddress postalAddress;

        public EnhancedLocation()
        {

        }

        public EnhancedLocation(string displayName)
        {
            this.displayName = displayName;
        }

        public EnhancedLocation(string displayName, string annotation)
        {
            this.displayName = displayName;
            this.annotation = annotation;
        }

        public EnhancedLocation(string displayName, string annotation, PersonaPostalAddress postalAddress)
        {
            this.displayName = displayName;
            this.annotation = annotation;
            this.postalAddress = postalAddress;
        }

        internal EnhancedLocation(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    displayName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Annotation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    annotation = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "PostalAddress" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    // The nested address gets the reader along with the element name
                    // "PostalAddress", and ToXml passes the same name when writing it back, so the
                    // two directions stay in step.
                    postalAddress = new PersonaPostalAddress(reader, "PostalAddress");
                }

                if (reader.LocalName == "EnhancedLocation" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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
        /// Writes DisplayName, Annotation and then the postal address, skipping any that are null;
        /// an instance whose fields are all null still yields an empty EnhancedLocation element.
        /// </summary>
        internal string ToXml()
        {
            string xml = "<t:EnhancedLocation>";

            if (displayName != null)
            {
                xml += "<t:DisplayName>" + Util.EncodeEscapeCharacters(displayName) + "</t:DisplayName>";
            }

            if (annotation != null)
            {
                xml += "<t:Annotation>" + Util.EncodeEscapeCharacters(annotation) + "</t:Annotation>";
            }

            if (postalAddress != null)
            {
                xml += postalAddress.ToXml("PostalAddress");
            }

            xml += "</t:EnhancedLocation>";
            return xml;
        }

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        public string Annotation
        {
            get { return annotation; }
            set { annotation = value; }
        }

        public PersonaPostalAddress PostalAddress
        {
            get { return postalAddress; }
            set { postalAddress = value; }
        }
    }
}
