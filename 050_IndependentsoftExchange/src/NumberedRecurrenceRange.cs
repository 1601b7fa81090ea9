using System;
using System.Xml;
using System.Globalization;


namespace Independentsoft.Exchange
{
	/// <summary>
	/// Describes a range of recurring items that have a specified end date
	/// </summary>
    public class NumberedRecurrenceRange : RecurrenceRange
    {
		private DateTime  startDate;
		private int occurrenceCount;

		/// <summary>
		/// Create an instance of NumberedRecurrenceRange class.
		/// </summary>

		public NumberedRecurrenceRange()
		{
		}

		/// <summary>
		///  Create an instance of NumberedRecurrenceRange class.
		/// </summary>
		/// <param Name="startDate">Represents the start Date for the recurring item or task.</param>	
		/// <param Name="occurrenceCount">Represents the number of occurrences.</param>

		public NumberedRecurrenceRange(DateTime startDate, int occurrenceCount)
		{
			this.startDate = startDate;
			this.occurrenceCount = occurrenceCount;
		}

		/// <summary>
		/// Expects the reader on the NumberedRecurrence start element.
		/// </summary>
		internal NumberedRecurrenceRange(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				if(reader.IsStartElement() && reader.LocalName == "StartDate" && reader.NamespaceURI == Util.TNamespace)
				{
					string value = reader.ReadString();
					startDate = Util.ParseDateTime(value);
				}
				else if(reader.IsStartElement() && reader.LocalName == "NumberOfOccurrences" && reader.NamespaceURI == Util.TNamespace)
				{
					string value = reader.ReadString();
					
					// An empty value keeps the count at zero; int.Parse throws on non-numeric
					// text.
					if(value != null && value.Length > 0)
					{
						occurrenceCount = int.Parse(value);
					}
				}
				
				// An empty NumberedRecurrence element stops parsing, since no end tag will follow.
				if(reader.LocalName == "NumberedRecurrence" && reader.NamespaceURI == Util.TNamespace)
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						return;
					}
				}

				reader.Read();
			}
		}

        public override string ToString()
        {
            string xml = "<t:NumberedRecurrence>";

			// The start date is written only when set, and as a date only, e.g. 2024-03-05.
			if(startDate.CompareTo(DateTime.MinValue) > 0)
			{
				xml += "<t:StartDate>" + startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "</t:StartDate>";
			}

			// A count of zero or less is treated as unset and the element is omitted.
			if(occurrenceCount > 0)
			{
				xml += "<t:NumberOfOccurrences>" + occurrenceCount + "</t:NumberOfOccurrences>";
			}

            xml += "</t:NumberedRecurrence>";
            
            return xml;
        }

		/// <summary>
		/// Represents the start date for the recurring item or task.
		/// </summary>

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

		/// <summary>
		/// Represents the number of occurrences.
		/// </summary>

		public int OccurrenceCount
		{
			get
			{
				return occurrenceCount;
			}
			set
			{
				occurrenceCount = value;
			}
		}
    }
}
