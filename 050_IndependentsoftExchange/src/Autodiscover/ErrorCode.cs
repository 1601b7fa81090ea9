namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// Error code of an Autodiscover reply; NoError is the default.
	/// </summary>
	public enum ErrorCode
	{
		NoError,
		RedirectAddress,
		RedirectUrl,
		InvalidUser,
		InvalidRequest,
		InvalidSetting,
		SettingIsNotAvailable,
		ServerBusy,
		InvalidDomain,
		NotFederated,
		InternalServerError
	}
}
