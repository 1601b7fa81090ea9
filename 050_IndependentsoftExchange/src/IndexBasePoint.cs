namespace Independentsoft.Exchange
{
	/// <summary>
	/// Where an indexed page view counts from.
	/// </summary>
	public enum IndexBasePoint
	{
		Beginning,
		End
	}
}
