namespace Independentsoft.Exchange
{
	/// <summary>
	/// State of a streaming notification connection.
	/// </summary>
	public enum ConnectionStatus
	{
		OK,
		Closed
	}
}
