namespace Independentsoft.Exchange
{
	/// <summary>
	/// Shape of the contact data returned by ResolveNames.
	/// </summary>
	public enum ContactDataShapeType
	{
		None,
		Id,
		Default,
		AllProperties
	}
}
