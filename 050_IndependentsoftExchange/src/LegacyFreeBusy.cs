namespace Independentsoft.Exchange
{
	/// <summary>
	/// Free/busy status of an appointment; None is not set.
	/// </summary>
	public enum LegacyFreeBusy
	{
		None,
		Free,
		Tentative,
		Busy,
		OOF,
		NoData,
		WorkingElsewhere
	}
}
