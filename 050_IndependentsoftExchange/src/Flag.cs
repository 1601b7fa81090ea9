/*
 * Holds a follow-up flag's status and its start, due and complete dates, and moves them to and
 * from the t:Flag XML element. The reader constructor scans child elements until the Flag element
 * closes. ToXml, which ToString also returns, writes only a status other than None and dates later
 * than DateTime.MinValue. Values that are not set are therefore left out of the output.
 */
using System;
using System.Globalization;
using System.Xml;

namespace Independentsoft.Exchange
{
	public class Flag
	{
        FlagStatus status;
        /// <summary>
        /// Dates never assigned stay at DateTime.MinValue, the type's default, which ToXml treats
        /// as absent.
        /// </summary>
        DateTime startDate;
        DateTime dueDate;
        DateTime completeDate;

		public Flag()
		{
		}

        public Flag(FlagStatus status)
        {
            this.status = status;
        }

		internal Flag (XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Expects the reader on the Flag start element; stops on the Flag end tag or on a
		/// self-closing &lt;Flag/&gt;, leaving the reader there.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "FlagStatus" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string value = reader.ReadString();
                    
					// Status is overwritten only for non-empty text; the date elements below go to
					// Util.ParseDateTime as read.
					if (value != null && value.Length > 0)
					{
						status = EnumUtil.ParseFlagStatus2(value);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "StartDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string value = reader.ReadString();
                    startDate = Util.ParseDateTime(value);
				}
				else if (reader.IsStartElement() && reader.LocalName == "DueDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					string value = reader.ReadString();
                    dueDate = Util.ParseDateTime(value); 
				}
                else if (reader.IsStartElement() && reader.LocalName == "CompleteDate" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    string value = reader.ReadString();
                    completeDate = Util.ParseDateTime(value); 
                }

				if (reader.LocalName == "Flag" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement == true)
					{
						break;						
					}
				}

				reader.Read();
			}
		}

		/// <summary>
		/// Child order is fixed regardless of the order the properties were set: status, start,
		/// due, complete.
		/// </summary>
		internal string ToXml()
        {
            string xml = "<t:Flag>";

            if (status != FlagStatus.None)
            {
                xml += "<t:FlagStatus>" + EnumUtil.ParseFlagStatus2(status) + "</t:FlagStatus>";
            }

            // A CompareTo result above zero means the date is later than MinValue, that is, it was
            // set.
            if (startDate.CompareTo(DateTime.MinValue) > 0)
            {
                // ToUniversalTime shifts local and unspecified-kind values from local time, and
                // the invariant culture keeps the digits locale-independent. For example, a local
                // 14:30 on a machine at UTC+2 is written as 12:30:00.000Z.
                xml += "<t:StartDate>" + startDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</t:StartDate>";
            }

            if (dueDate.CompareTo(DateTime.MinValue) > 0)
            {
                xml += "<t:DueDate>" + dueDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</t:DueDate>";
            }

            if (completeDate.CompareTo(DateTime.MinValue) > 0)
            {
                xml += "<t:CompleteDate>" + completeDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "</t:CompleteDate>";
            }

            xml += "</t:Flag>";

            return xml;
        }

        public override string ToString()
        {
            return ToXml();
        }

        public FlagStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        public DateTime StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                startDate = value;
            }
        }

        public DateTime DueDate
        {
            get
            {
                return dueDate;
            }
            set
            {
                dueDate = value;
            }
        }

        public DateTime CompleteDate
        {
            get
            {
                return completeDate;
            }
            set
            {
                completeDate = value;
            }
        }
	}
}
