namespace Independentsoft.Exchange
{
	/// <summary>
	/// Outcome of one response message.
	/// </summary>
	public enum ResponseClass
	{
		Success,
		Warning,
		Error
	}
}
