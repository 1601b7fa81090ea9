namespace Independentsoft.Exchange
{
	/// <summary>
	/// Why an item could not be indexed.
	/// </summary>
	public enum ItemIndexError
	{
		None,
		GenericError,
		Timeout,
		StaleEvent,
		MailboxOffline,
		AttachmentLimitReached,
		MarsWriterTruncation,
		DocumentParserFailure
	}
}
