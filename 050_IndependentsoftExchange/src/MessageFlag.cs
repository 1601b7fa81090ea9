namespace Independentsoft.Exchange
{
	/// <summary>
	/// MAPI message flag (PR_MESSAGE_FLAGS bit).
	/// </summary>
	public enum MessageFlag
	{
		Read,
		Unmodified,
		Submit,
		Unsent,
		HasAttachment,
		FromMe,
		Associated,
		Resend,
		ReadReportPending,
		NonReadReportPending,
		OriginX400,
		OriginInternet,
		OriginMiscExternal
	}
}
