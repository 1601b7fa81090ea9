namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// Kind of protocol in an Autodiscover reply.
	/// </summary>
	public enum ProtocolType
	{
		Exchange,
		ExchangeProxy,
		Web,
		ExchangeHttp
	}
}
