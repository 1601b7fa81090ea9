namespace Independentsoft.Exchange
{
	/// <summary>
	/// Indexed contact property.
	/// </summary>
	public enum IndexedPropertyPathUri
	{
		EmailAddress,
		PhoneNumber,
		InstantMessengerAddress,
		Street,
		City,
		State,
		Country,
		PostalCode
	}
}
