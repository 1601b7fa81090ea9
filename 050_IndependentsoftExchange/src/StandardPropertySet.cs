namespace Independentsoft.Exchange
{
	/// <summary>
	/// Well-known MAPI property set.
	/// </summary>
	public enum StandardPropertySet
	{
		Meeting,
		Appointment,
		Common,
		PublicStrings,
		Address,
		InternetHeaders,
		CalendarAssistant,
		UnifiedMessaging,
		Task,
		Sharing
	}
}
