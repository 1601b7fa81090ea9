using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// A task pattern that carries only an interval. Serializes to the t:DailyRegeneration
	/// element, read and written as the daily recurrence pattern is.
	/// </summary>
	public class DailyRegeneratingPattern : TaskRecurrencePattern
	{
		private int interval = 0;
		
		internal DailyRegeneratingPattern(XmlTextReader reader) 
		{
			interval = DailyRecurrencePattern.ParseInterval(reader, "DailyRegeneration");
		}

		public override string ToString() 
		{
			return DailyRecurrencePattern.ToXml("DailyRegeneration", interval);
		}
	}
}
