namespace Independentsoft.Exchange
{
	/// <summary>
	/// The date rule of a time-zone change (AbsoluteDate or RelativeYearlyRecurrencePattern); ToString gives its XML.
	/// </summary>
	public interface TimeChangePattern
	{
	}
}
