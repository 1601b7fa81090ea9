namespace Independentsoft.Exchange
{
	/// <summary>
	/// Sort direction.
	/// </summary>
	public enum SortDirection
	{
		Ascending,
		Descending
	}
}
