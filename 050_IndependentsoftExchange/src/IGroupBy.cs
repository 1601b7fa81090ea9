namespace Independentsoft.Exchange
{
	/// <summary>
	/// A grouping of the items a FindItem returns (GroupBy); its ToString gives the request's XML.
	/// </summary>
	public interface IGroupBy
	{
	}
}
