using System;
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Describes the range for a recurring item or task that never ends.
	/// </summary>

	public class NoEndRecurrenceRange : RecurrenceRange
    {
		private DateTime startDate;

		/// <summary>
		/// Create an instance of NoEndRecurrenceRange class.
		/// </summary>

		public NoEndRecurrenceRange()
		{
		}

		/// <summary>
		///  Create an instance of NoEndRecurrenceRange class.
		/// </summary>
		/// <param Name="startDate">Represents the start Date for the recurring item or task.</param>	

		public NoEndRecurrenceRange(DateTime startDate)
		{
			this.startDate = startDate;
		}

		/// <summary>
		/// Expects the reader positioned on the NoEndRecurrence start element; the loop consumes up
		/// to and including its end tag.
		/// </summary>
		internal NoEndRecurrenceRange(XmlTextReader reader)
		{
			Parse(reader);
		}

		private void Parse(XmlTextReader reader)
		{
			while(true)
			{
				// Matching is on local name plus the types namespace, so a StartDate in any other
				// namespace is skipped.
				if(reader.IsStartElement() && reader.LocalName == "StartDate" && reader.NamespaceURI == Util.TNamespace)
				{
					string value = reader.ReadString();
					startDate = Util.ParseDateTime(value);
				}
				
				// An empty NoEndRecurrence element has no end tag, so the empty-element check is
				// the only way the loop stops for that case; without it the reader would run on
				// past the element.
				if(reader.LocalName == "NoEndRecurrence" && reader.NamespaceURI == Util.TNamespace)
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
            string xml = "<t:NoEndRecurrence>";

			// DateTime.MinValue means "not set", so an unset start date is left out of the XML
			// rather than written as 0001-01-01.
			if(startDate.CompareTo(DateTime.MinValue) > 0)
			{
				// Only the date part is written, e.g. 2024-03-05, in invariant culture so the
				// digits never depend on the machine locale.
				xml += "<t:StartDate>" + startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "</t:StartDate>";
			}

            xml += "</t:NoEndRecurrence>";
            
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
    }
}
