namespace Independentsoft.Exchange
{
	/// <summary>
	/// Which value of a grouped property stands for its group.
	/// </summary>
	public enum Aggregate
	{
		Maximum,
		Minimum
	}
}
