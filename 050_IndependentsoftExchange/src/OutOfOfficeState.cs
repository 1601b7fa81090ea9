namespace Independentsoft.Exchange
{
	/// <summary>
	/// State of the out-of-office reply.
	/// </summary>
	public enum OutOfOfficeState
	{
		Disabled,
		Enabled,
		Scheduled
	}
}
