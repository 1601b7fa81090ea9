namespace Independentsoft.Exchange
{
	/// <summary>
	/// Source of a location.
	/// </summary>
	public enum LocationSource
	{
		None,
		LocationServices,
		PhonebookServices,
		Device,
		Contact,
		Resource
	}
}
