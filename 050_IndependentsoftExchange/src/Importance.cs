namespace Independentsoft.Exchange
{
	/// <summary>
	/// Importance of an item; None is not set.
	/// </summary>
	public enum Importance
	{
		None,
		Low,
		Normal,
		High
	}
}
