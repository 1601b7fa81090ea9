namespace Independentsoft.Exchange
{
	/// <summary>
	/// Who receives meeting requests when delegates are set.
	/// </summary>
	public enum DeliverMeetingRequests
	{
		None,
		DelegatesOnly,
		DelegatesAndMe,
		DelegatesAndSendInformationToMe,
		NoForward
	}
}
