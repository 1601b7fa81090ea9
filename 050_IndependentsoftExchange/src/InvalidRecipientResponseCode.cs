namespace Independentsoft.Exchange
{
	/// <summary>
	/// Why a sharing recipient is invalid.
	/// </summary>
	public enum InvalidRecipientResponseCode
	{
		OtherError,
		RecipientOrganizationNotFederated,
		CannotObtainTokenFromSTS,
		SystemPolicyBlocksSharingWithThisRecipient,
		RecipientOrganizationFederatedWithUnknownTokenIssuer
	}
}
