namespace Independentsoft.Exchange
{
	/// <summary>
	/// Base set of properties returned.
	/// </summary>
	public enum ShapeType
	{
		Id,
		Default,
		AllProperties
	}
}
