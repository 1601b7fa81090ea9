namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// Domain setting asked of the Autodiscover service.
	/// </summary>
	public enum DomainSettingName
	{
		ExternalEwsUrl,
		ExternalEwsVersion
	}
}
