namespace Independentsoft.Exchange
{
	/// <summary>
	/// Free/busy state of an appointment (MAPI busy status); None is not set.
	/// </summary>
	public enum BusyStatus
	{
		None,
		Free,
		Tentative,
		Busy,
		OutOfOffice,
		WorkingElsewhere
	}
}
