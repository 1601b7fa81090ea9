namespace Independentsoft.Exchange.UnifiedMessaging
{
	/// <summary>
	/// Voice mail greeting played on the phone.
	/// </summary>
	public enum GreetingType
	{
		NormalCustom,
		OofCustom
	}
}
