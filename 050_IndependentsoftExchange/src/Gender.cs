namespace Independentsoft.Exchange
{
	/// <summary>
	/// Gender of a contact (MAPI gender); None is unspecified.
	/// </summary>
	public enum Gender
	{
		None,
		Female,
		Male
	}
}
