using System;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Specifies a task recurrence pattern that regenerates yearly.
	/// </summary>
	public class YearlyRegeneratingPattern : TaskRecurrencePattern
	{
		private int interval;

		/// <summary>
		/// Initializes a new instance of the YearlyRegeneratingPattern class.
		/// </summary>
		public YearlyRegeneratingPattern()
		{

		}

		/// <summary>
		/// Initializes a new instance of the YearlyRegeneratingPattern class with the specified interval.
		/// </summary>
		public YearlyRegeneratingPattern(int interval)
		{
			this.interval = interval;
		}

		internal YearlyRegeneratingPattern(System.Xml.XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Reads forward until the YearlyRegeneration element closes or is self-closing; an
		/// Interval child met before that sets the interval.
		/// </summary>
		private void Parse(System.Xml.XmlTextReader reader) 
		{  
			while (true)
			{
				if (reader.IsStartElement() && reader.LocalName == "Interval" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{  
					string val = reader.ReadString();
					if (val != null && val.Length > 0)
					{
						// Empty text leaves interval unchanged; non-numeric or out-of-range text
						// makes Int32.Parse throw.
						this.interval = Int32.Parse(val);
					}
				}

				if (reader.LocalName == "YearlyRegeneration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					if(reader.NodeType == System.Xml.XmlNodeType.EndElement)
					{
						break;
					}
					else if(reader.IsEmptyElement)
					{
						break;
					}
				}

				reader.Read();
			}
		}

		public override string ToString()
		{
			string xml = "<t:YearlyRegeneration>";

			// Zero or negative intervals are left out. For example, 2 gives
			// <t:YearlyRegeneration><t:Interval>2</t:Interval></t:YearlyRegeneration>.
			if (interval > 0)
			{
				xml += "<t:Interval>" + interval + "</t:Interval>";
			}

			xml += "</t:YearlyRegeneration>";

			return xml;
		}

		public int Interval
		{
			get
			{
				return this.interval;
			}
			set
			{
				this.interval = value;
			}
		}
	}
}
