namespace Independentsoft.Exchange
{
	/// <summary>
	/// Priority of an item (MAPI priority); None is not set.
	/// </summary>
	public enum Priority
	{
		None,
		Low,
		Normal,
		High
	}
}
