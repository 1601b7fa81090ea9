namespace Independentsoft.Exchange
{
	/// <summary>
	/// Read access on a calendar folder.
	/// </summary>
	public enum CalendarPermissionReadAccess
	{
		None,
		TimeOnly,
		TimeAndSubjectAndLocation,
		FullDetails
	}
}
