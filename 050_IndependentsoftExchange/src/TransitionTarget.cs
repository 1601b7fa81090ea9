namespace Independentsoft.Exchange
{
	/// <summary>
	/// What a time-zone transition points to.
	/// </summary>
	public enum TransitionTarget
	{
		Period,
		Group
	}
}
