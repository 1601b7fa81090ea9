namespace Independentsoft.Exchange
{
	/// <summary>
	/// Kind of calendar item.
	/// </summary>
	public enum InstanceType
	{
		None,
		Single,
		Occurrence,
		Exception,
		RecurringMaster
	}
}
