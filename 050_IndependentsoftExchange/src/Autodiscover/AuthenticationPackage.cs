namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// Authentication package of a protocol.
	/// </summary>
	public enum AuthenticationPackage
	{
		None,
		Basic,
		Kerb,
		KerbNtlm,
		Ntlm,
		Certificate,
		Negotiate,
		Nego2
	}
}
