namespace Independentsoft.Exchange
{
	/// <summary>
	/// State of a distribution list member.
	/// </summary>
	public enum DistributionListMemberStatus
	{
		None,
		Unrecognized,
		Normal,
		Demoted
	}
}
