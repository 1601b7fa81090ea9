/*
 * Icon shown for an item, read by EnumUtil.ParseIconIndex with exact, case-sensitive name
 * matching. Text that names no member reads as None, the member with value 0.
 */
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Icon shown for an item.
	/// </summary>
	public enum IconIndex
	{
		/// <summary>
		/// Default is an ordinary member of its own; it is not the value given for unknown text.
		/// </summary>
		None,
		Default,
		PostItem,
		MailRead,
		MailUnread,
		MailReplied,
		MailForwarded,
		MailEncrypted,
		MailSmimeSigned,
		MailEncryptedReplied,
		MailSmimeSignedReplied,
		MailEncryptedForwarded,
		MailSmimeSignedForwarded,
		MailEncryptedRead,
		MailSmimeSignedRead,
		MailIrm,
		MailIrmForwarded,
		MailIrmReplied,
		SmsSubmitted,
		SmsRoutedToDeliveryPoint,
		SmsRoutedToExternalMessagingSystem,
		SmsDelivered,
		OutlookDefaultForContacts,
		AppointmentItem,
		AppointmentRecur,
		AppointmentMeet,
		AppointmentMeetRecur,
		AppointmentMeetNY,
		AppointmentMeetYes,
		AppointmentMeetNo,
		AppointmentMeetMaybe,
		AppointmentMeetCancel,
		AppointmentMeetInfo,
		TaskItem,
		TaskRecur,
		TaskOwned,
		TaskDelegated
	}
}
