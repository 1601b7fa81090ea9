namespace Independentsoft.Exchange
{
	/// <summary>
	/// Why a rule or add-in was switched off.
	/// </summary>
	public enum DisableReason
	{
		None,
		OutlookClientPerformance,
		OWAClientPerformance,
		MobileClientPerformance
	}
}
