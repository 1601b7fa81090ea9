namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// Authentication method of an Outlook Web Access URL.
	/// </summary>
	public enum AuthenticationMethod
	{
		None,
		Basic,
		Fba,
		Ntlm,
		WindowsIntegrated,
		Certificate,
		LiveIdFba,
		Negotiate
	}
}
