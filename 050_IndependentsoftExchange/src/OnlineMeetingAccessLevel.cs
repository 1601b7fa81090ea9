namespace Independentsoft.Exchange
{
	/// <summary>
	/// Who may join an online meeting.
	/// </summary>
	public enum OnlineMeetingAccessLevel
	{
		None,
		Locked,
		Invited,
		Internal,
		Everyone
	}
}
