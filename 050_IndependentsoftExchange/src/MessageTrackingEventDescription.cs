/*
 * Lists the events a message-tracking report can record for a message, from submission and routing
 * through delivery, reading, deferral or failure.
 */
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Event of a tracked message.
	/// </summary>
	public enum MessageTrackingEventDescription
	{
		Submitted,
		Resolved,
		Expanded,
		Delivered,
		MovedToFolderByInboxRule,
		RulesCc,
		FailedGeneral,
		FailedModeration,
		FailedTransportRules,
		Pending,
		PendingModeration,
		Transferred,
		SmtpReceive,
		SmtpSend,
		Forwarded,
		Read,
		NotRead,
		Deferred,
		QueueRetry
	}
}
