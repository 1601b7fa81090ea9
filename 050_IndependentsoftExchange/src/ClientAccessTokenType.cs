namespace Independentsoft.Exchange
{
	/// <summary>
	/// Kind of client access token.
	/// </summary>
	public enum ClientAccessTokenType
	{
		CallerIdentity,
		ExtensionCallback,
		ScopedToken
	}
}
