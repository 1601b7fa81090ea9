namespace Independentsoft.Exchange
{
	/// <summary>
	/// Who presents in an online meeting.
	/// </summary>
	public enum Presenters
	{
		None,
		Disabled,
		Internal,
		Everyone
	}
}
