/*
 * Converts between the library's enums and the text that appears in the web service's XML. The
 * string overloads of the Parse methods read, and the enum overloads write. Most conversions use
 * FromName or a plain ToString, so they depend on member names matching the schema text exactly. A
 * few rewrite the text first: HTML, CLSID, colons, the SP suffix and lower-case folder names.
 * Number-coded enums share FromCode and ToCode, with one int?[] table per enum, so the reader and
 * the writer of an enum must use the same table.
 */
using System;
using System.Globalization;
using Independentsoft.Exchange.UnifiedMessaging;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// The conversions that EnumUtil.cs does not hold. Where the web service's text is the member's name,
	/// the name is written and read back (case-sensitive, as in EnumUtil.cs); text that names no member gives
	/// the enum's default. MAPI properties carry numbers: those enums are written and read as number text.
	/// </summary>
	internal partial class EnumUtil
	{
		/// <summary>
		/// Enum.IsDefined with a string compares member names only, and it is case-sensitive. So
		/// numeric text such as "2", text with surrounding spaces, or "html" for a member Html all
		/// give the fallback. The null test comes first because IsDefined throws on a null value.
		/// Enum.Parse runs only once the name is known to exist, so it cannot fail here.
		/// </summary>
		private static T FromName<T>(string value, T fallback) where T : struct
		{
			return value != null && Enum.IsDefined(typeof(T), value) ? (T)Enum.Parse(typeof(T), value) : fallback;
		}

		/// <summary>codes[i] is the number of the member whose value is i (null: the member has none).</summary>
		private static T FromCode<T>(string value, int?[] codes, T fallback) where T : struct
		{
			int number;

			// A sign and surrounding white space are accepted. Text that is not an integer, or is
			// outside the int range, fails TryParse and falls through to the fallback.
			if (value != null && int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
			{
				// The position of the first equal entry becomes the enum value, and null entries
				// never equal a parsed number. For that reason a table must list members in value
				// order with no gaps.
				int index = Array.IndexOf(codes, (int?)number);

				if (index >= 0)
				{
					return (T)Enum.ToObject(typeof(T), index);
				}
			}

			return fallback;
		}

		/// <summary>
		/// Reverses FromCode: the enum's underlying value picks the table slot, and that slot's
		/// number is written in invariant digits. A value past the end of the table, or a slot
		/// holding null, writes "0". Example with FlagIconCodes: Red (value 6) writes "6", while
		/// None (value 0) hits the null slot and writes "0". FromCode does not find "0" in that
		/// table, so it reads back as None.
		/// </summary>
		private static string ToCode(Enum value, int?[] codes)
		{
			int index = Convert.ToInt32(value, CultureInfo.InvariantCulture);

			return index >= 0 && index < codes.Length && codes[index] != null ? codes[index].Value.ToString(CultureInfo.InvariantCulture) : "0";
		}

		internal static string ParseAggregate(Aggregate value)
		{
			return value.ToString();
		}

		internal static BodyType ParseBodyType(string value)
		{
			// The service's "HTML" differs in case from the member name Html, so it is tested
			// before the name lookup. The name "Html" also reaches Html through FromName, and any
			// other text, null included, gives Text.
			return value == "HTML" ? BodyType.Html : FromName(value, BodyType.Text);
		}

		internal static string ParseBodyType(BodyType value)
		{
			// Writing Html as "HTML" lets ParseBodyType(string) read the value back.
			return value == BodyType.Html ? "HTML" : value.ToString();
		}

		/// <summary>
		/// Slot 0 is null, so each number is one less than its member value: value 1 maps to 0, and
		/// value 5 maps to 4.
		/// </summary>
		private static readonly int?[] BusyStatusCodes = { null, 0, 1, 2, 3, 4 };

		internal static BusyStatus ParseBusyStatus(string value)
		{
			return FromCode(value, BusyStatusCodes, BusyStatus.None);
		}

		internal static string ParseBusyStatus(BusyStatus value)
		{
			return ToCode(value, BusyStatusCodes);
		}

		internal static CalendarPermissionLevel ParseCalendarPermissionLevel(string value)
		{
			return FromName(value, default(CalendarPermissionLevel));
		}

		internal static string ParseCalendarPermissionLevel(CalendarPermissionLevel value)
		{
			return value.ToString();
		}

		internal static CalendarPermissionReadAccess ParseCalendarPermissionReadAccess(string value)
		{
			return FromName(value, default(CalendarPermissionReadAccess));
		}

		internal static string ParseCalendarPermissionReadAccess(CalendarPermissionReadAccess value)
		{
			return value.ToString();
		}

		/// <summary>
		/// The numbers run from -1 to 24, each one less than its member value. So "-1" reads as the
		/// member with value 0, and "24" as value 25. Every value from 0 to 25 has a number.
		/// </summary>
		private static readonly int?[] CategoryColorCodes = { -1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24 };

		internal static CategoryColor ParseCategoryColor(string value)
		{
			return FromCode(value, CategoryColorCodes, CategoryColor.None);
		}

		internal static string ParseCategoryColor(CategoryColor value)
		{
			return ToCode(value, CategoryColorCodes);
		}

		internal static string ParseClientAccessTokenType(ClientAccessTokenType value)
		{
			return value.ToString();
		}

		internal static ConnectionStatus ParseConnectionStatus(string value)
		{
			return FromName(value, default(ConnectionStatus));
		}

		internal static ContactSource ParseContactSource(string value)
		{
			return FromName(value, default(ContactSource));
		}

		internal static string ParseConversationActionType(ConversationActionType value)
		{
			return value.ToString();
		}

		internal static string ParseConversationNodeSortOrder(ConversationNodeSortOrder value)
		{
			return value.ToString();
		}

		internal static string ParseCreateAction(CreateAction value)
		{
			return value.ToString();
		}

		internal static DayOfWeek ParseDayOfWeek(string value)
		{
			// Inside namespace Independentsoft.Exchange, DayOfWeek resolves to this library's enum
			// rather than System.DayOfWeek from the using directive. As a result Day, Weekday and
			// WeekendDay are readable names, and unknown text gives None.
			return FromName(value, default(DayOfWeek));
		}

		internal static string ParseDayOfWeek(DayOfWeek value)
		{
			return value.ToString();
		}

		internal static DayOfWeekIndex ParseDayOfWeekIndex(string value)
		{
			return FromName(value, default(DayOfWeekIndex));
		}

		internal static string ParseDayOfWeekIndex(DayOfWeekIndex value)
		{
			return value.ToString();
		}

		/// <summary>
		/// DayOrder starts at First = 1, so each number equals its member value: First writes "1"
		/// and Last writes "5". Slot 0 is null because no member has value 0.
		/// </summary>
		private static readonly int?[] DayOrderCodes = { null, 1, 2, 3, 4, 5 };

		internal static DayOrder ParseDayOrder(string value)
		{
			// DayOrder has no None member, so any text other than 1 to 5 reads as First.
			return FromCode(value, DayOrderCodes, DayOrder.First);
		}

		internal static string ParseDayOrder(DayOrder value)
		{
			return ToCode(value, DayOrderCodes);
		}

		internal static DeliverMeetingRequests ParseDeliverMeetingRequests(string value)
		{
			return FromName(value, default(DeliverMeetingRequests));
		}

		internal static DistributionListMemberStatus ParseDistributionListMemberStatus(string value)
		{
			return FromName(value, default(DistributionListMemberStatus));
		}

		internal static string ParseDistributionListMemberStatus(DistributionListMemberStatus value)
		{
			return value.ToString();
		}

		internal static string ParseEventType(EventType value)
		{
			// Appends "Event" to the member name, giving for example "NewMailEvent" or
			// "DeletedEvent". The latter is the element name that DeletedEvent passes to its base
			// reader.
			return value + "Event";
		}

		internal static ExternalAudience ParseExternalAudience(string value)
		{
			return FromName(value, default(ExternalAudience));
		}

		internal static string ParseExternalAudience(ExternalAudience value)
		{
			return value.ToString();
		}

		internal static string ParseFileAsMapping(FileAsMapping value)
		{
			return value.ToString();
		}

		/// <summary>
		/// Purple (1) through Red (6) carry their own value as their number; None has no number.
		/// </summary>
		private static readonly int?[] FlagIconCodes = { null, 1, 2, 3, 4, 5, 6 };

		internal static FlagIcon ParseFlagIcon(string value)
		{
			return FromCode(value, FlagIconCodes, FlagIcon.None);
		}

		internal static string ParseFlagIcon(FlagIcon value)
		{
			return ToCode(value, FlagIconCodes);
		}

		/// <summary>
		/// NotFlagged (1) writes "0", Complete (2) writes "1", and Marked/Flagged (3) writes "2".
		/// Reading "2" gives Flagged, which is the same value as Marked.
		/// </summary>
		private static readonly int?[] FlagStatusCodes = { null, 0, 1, 2 };

		internal static FlagStatus ParseFlagStatus(string value)
		{
			// NoValue has the same value as None, so unknown numbers read as None.
			return FromCode(value, FlagStatusCodes, FlagStatus.NoValue);
		}

		internal static string ParseFlagStatus(FlagStatus value)
		{
			return ToCode(value, FlagStatusCodes);
		}

		internal static FlagStatus ParseFlagStatus2(string value)
		{
			// Name-text form of the flag state. Only the three exact names are recognised; any
			// other text, including null, gives None.
			return value == "Flagged" ? FlagStatus.Flagged : value == "Complete" ? FlagStatus.Complete : value == "NotFlagged" ? FlagStatus.NotFlagged : FlagStatus.None;
		}

		internal static string ParseFlagStatus2(FlagStatus value)
		{
			// Every value other than Flagged/Marked and Complete is written as "NotFlagged", None
			// included.
			return value == FlagStatus.Flagged ? "Flagged" : value == FlagStatus.Complete ? "Complete" : "NotFlagged";
		}

		internal static FlaggedForAction ParseFlaggedForAction(string value)
		{
			return FromName(value, default(FlaggedForAction));
		}

		internal static string ParseFlaggedForAction(FlaggedForAction value)
		{
			return value.ToString();
		}

		/// <summary>
		/// There is no null slot: None (0), Female (1) and Male (2) each write their own value.
		/// </summary>
		private static readonly int?[] GenderCodes = { 0, 1, 2 };

		internal static string ParseGender(Gender value)
		{
			return ToCode(value, GenderCodes);
		}

		internal static HoldStatusType ParseHoldStatusType(string value)
		{
			// default(HoldStatusType) is NotOnHold, the member with value 0, so unrecognised text
			// reads as not on hold.
			return FromName(value, default(HoldStatusType));
		}

		internal static IconIndex ParseIconIndex(string value)
		{
			return FromName(value, default(IconIndex));
		}

		internal static IdFormat ParseIdFormat(string value)
		{
			// The default here is EwsLegacyId, the first member, rather than a None value.
			return FromName(value, default(IdFormat));
		}

		internal static string ParseIdFormat(IdFormat value)
		{
			return value.ToString();
		}

		internal static Importance ParseImportance(string value)
		{
			return FromName(value, default(Importance));
		}

		internal static string ParseImportance(Importance value)
		{
			return value.ToString();
		}

		internal static string ParseIndexBasePoint(IndexBasePoint value)
		{
			return value.ToString();
		}

		internal static string ParseIndexedPropertyPathUri(IndexedPropertyPathUri value)
		{
			// Builds the field URI of an indexed contact property. InstantMessengerAddress is
			// renamed ImAddress, and EmailAddress and PhoneNumber keep their names under
			// "contacts:". Country becomes PhysicalAddress:CountryOrRegion, and Street, City,
			// State and PostalCode are placed under PhysicalAddress, so City gives
			// "contacts:PhysicalAddress:City".
			switch (value)
			{
				case IndexedPropertyPathUri.InstantMessengerAddress: return "contacts:ImAddress";
				case IndexedPropertyPathUri.EmailAddress:
				case IndexedPropertyPathUri.PhoneNumber: return "contacts:" + value;
				case IndexedPropertyPathUri.Country: return "contacts:PhysicalAddress:CountryOrRegion";
				default: return "contacts:PhysicalAddress:" + value;
			}
		}

		internal static InstanceType ParseInstanceType(string value)
		{
			return FromName(value, default(InstanceType));
		}

		internal static InvalidRecipientResponseCode ParseInvalidRecipientResponseCode(string value)
		{
			return FromName(value, default(InvalidRecipientResponseCode));
		}

		internal static ItemIndexError ParseItemIndexError(string value)
		{
			return FromName(value, default(ItemIndexError));
		}

		/// <summary>
		/// ReplyToSender, ReplyToAll and Forward carry 102, 103 and 104. So "103" reads as
		/// ReplyToAll, and any other number, such as "0", gives None.
		/// </summary>
		private static readonly int?[] LastVerbExecutedCodes = { null, 102, 103, 104 };

		internal static LastVerbExecuted ParseLastVerbExecuted(string value)
		{
			return FromCode(value, LastVerbExecutedCodes, LastVerbExecuted.None);
		}

		internal static LegacyFreeBusy ParseLegacyFreeBusy(string value)
		{
			return FromName(value, default(LegacyFreeBusy));
		}

		internal static string ParseLegacyFreeBusy(LegacyFreeBusy value)
		{
			return value.ToString();
		}

		internal static LobbyBypass ParseLobbyBypass(string value)
		{
			return FromName(value, default(LobbyBypass));
		}

		internal static string ParseLobbyBypass(LobbyBypass value)
		{
			return value.ToString();
		}

		internal static LocationSource ParseLocationSource(string value)
		{
			return FromName(value, default(LocationSource));
		}

		internal static string ParseLocationSource(LocationSource value)
		{
			return value.ToString();
		}

		internal static MailTipType ParseMailTipType(string value)
		{
			return FromName(value, default(MailTipType));
		}

		internal static MailboxSearchLocation ParseMailboxSearchLocation(string value)
		{
			return FromName(value, default(MailboxSearchLocation));
		}

		internal static string ParseMailboxSearchLocation(MailboxSearchLocation value)
		{
			return value.ToString();
		}

		internal static MapiPropertyType ParseMapiPropertyType(string value)
		{
			// Where the member names use Clsid, the service text uses the capitals CLSID, so the
			// text is rewritten before the lookup; "CLSIDArray" then finds ClsidArray. Null or
			// unknown text gives String rather than the first member.
			return FromName(value == null ? null : value.Replace("CLSID", "Clsid"), MapiPropertyType.String);
		}

		internal static string ParseMapiPropertyType(MapiPropertyType value)
		{
			// Rewrites in the other direction: Clsid is written "CLSID" and ClsidArray
			// "CLSIDArray". Names without Clsid pass through unchanged.
			return value.ToString().Replace("Clsid", "CLSID");
		}

		internal static string ParseMeetingAttendeeType(MeetingAttendeeType value)
		{
			return value.ToString();
		}

		internal static MeetingRequestType ParseMeetingRequestType(string value)
		{
			return FromName(value, default(MeetingRequestType));
		}

		/// <summary>
		/// The numbers skip 2. Member values 1 to 5 carry 0, 1, 3, 4 and 5, so "3" reads as value
		/// 3, "1" as value 2, and "2" is not found and gives None.
		/// </summary>
		private static readonly int?[] MeetingStatusCodes = { null, 0, 1, 3, 4, 5 };

		internal static MeetingStatus ParseMeetingStatus(string value)
		{
			return FromCode(value, MeetingStatusCodes, MeetingStatus.None);
		}

		internal static string ParseMeetingStatus(MeetingStatus value)
		{
			return ToCode(value, MeetingStatusCodes);
		}

		internal static MessageTrackingDeliveryStatus ParseMessageTrackingDeliveryStatus(string value)
		{
			return FromName(value, default(MessageTrackingDeliveryStatus));
		}

		internal static MessageTrackingEventDescription ParseMessageTrackingEventDescription(string value)
		{
			return FromName(value, default(MessageTrackingEventDescription));
		}

		internal static Month ParseMonth(string value)
		{
			return FromName(value, default(Month));
		}

		internal static string ParseMonth(Month value)
		{
			return value.ToString();
		}

		/// <summary>
		/// Numbers 1 to 12 equal their member values, so "12" reads as the member with value 12.
		/// None (value 0) has no number and writes "0".
		/// </summary>
		private static readonly int?[] MonthAsIntCodes = { null, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };

		internal static Month ParseMonthAsInt(string value)
		{
			return FromCode(value, MonthAsIntCodes, Month.None);
		}

		internal static string ParseMonthAsInt(Month value)
		{
			return ToCode(value, MonthAsIntCodes);
		}

		/// <summary>
		/// As in BusyStatusCodes, each number is one less than its member value: "0" reads as value
		/// 1 and "4" as value 5.
		/// </summary>
		private static readonly int?[] NoteColorCodes = { null, 0, 1, 2, 3, 4 };

		internal static NoteColor ParseNoteColor(string value)
		{
			return FromCode(value, NoteColorCodes, NoteColor.None);
		}

		internal static string ParseNoteColor(NoteColor value)
		{
			return ToCode(value, NoteColorCodes);
		}

		internal static OnlineMeetingAccessLevel ParseOnlineMeetingAccessLevel(string value)
		{
			return FromName(value, default(OnlineMeetingAccessLevel));
		}

		internal static string ParseOnlineMeetingAccessLevel(OnlineMeetingAccessLevel value)
		{
			return value.ToString();
		}

		internal static OutOfOfficeState ParseOutOfOfficeState(string value)
		{
			return FromName(value, default(OutOfOfficeState));
		}

		internal static string ParseOutOfOfficeState(OutOfOfficeState value)
		{
			return value.ToString();
		}

		internal static PermissionAction ParsePermissionAction(string value)
		{
			return FromName(value, default(PermissionAction));
		}

		internal static string ParsePermissionAction(PermissionAction value)
		{
			return value.ToString();
		}

		internal static PermissionLevel ParsePermissionLevel(string value)
		{
			return FromName(value, default(PermissionLevel));
		}

		internal static string ParsePermissionLevel(PermissionLevel value)
		{
			return value.ToString();
		}

		internal static PermissionReadAccess ParsePermissionReadAccess(string value)
		{
			return FromName(value, default(PermissionReadAccess));
		}

		internal static string ParsePermissionReadAccess(PermissionReadAccess value)
		{
			return value.ToString();
		}

		internal static Position ParsePosition(string value)
		{
			return FromName(value, default(Position));
		}

		internal static PredictedMessageAction ParsePredictedMessageAction(string value)
		{
			return FromName(value, default(PredictedMessageAction));
		}

		internal static Presenters ParsePresenters(string value)
		{
			return FromName(value, default(Presenters));
		}

		internal static string ParsePresenters(Presenters value)
		{
			return value.ToString();
		}

		internal static string ParseReminderActionType(ReminderActionType value)
		{
			return value.ToString();
		}

		internal static ReminderGroup ParseReminderGroup(string value)
		{
			return FromName(value, default(ReminderGroup));
		}

		internal static string ParseRequestServerVersion(RequestServerVersion value)
		{
			// None is sent as "Exchange2007". Any other name gets an underscore before "SP", so a
			// member named Exchange2007SP1 would be written as "Exchange2007_SP1".
			return value == RequestServerVersion.None ? "Exchange2007" : value.ToString().Replace("SP", "_SP");
		}

		internal static ResponseCode ParseResponseCode(string value)
		{
			// A missing or empty code counts as success (NoError). Text that names no member is
			// taken as ErrorInternalServerError rather than the enum's default.
			return string.IsNullOrEmpty(value) ? ResponseCode.NoError : FromName(value, ResponseCode.ErrorInternalServerError);
		}

		internal static string ParseResponseCode(ResponseCode value)
		{
			return value.ToString();
		}

		/// <summary>
		/// There is no null slot, and each number equals its value: n reads and writes as n for 0
		/// to 5.
		/// </summary>
		private static readonly int?[] ResponseStatusCodes = { 0, 1, 2, 3, 4, 5 };

		internal static ResponseStatus ParseResponseStatus(string value)
		{
			return FromCode(value, ResponseStatusCodes, ResponseStatus.None);
		}

		internal static string ParseResponseStatus(ResponseStatus value)
		{
			return ToCode(value, ResponseStatusCodes);
		}

		internal static ResponseType ParseResponseType(string value)
		{
			return FromName(value, default(ResponseType));
		}

		internal static string ParseResponseType(ResponseType value)
		{
			return value.ToString();
		}

		internal static RuleFieldUri ParseRuleFieldUri(string value)
		{
			// Colons are removed before the name lookup, so "a:b" would match a member named ab.
			// Null or unmatched text gives RuleId.
			return FromName(value == null ? null : value.Replace(":", ""), RuleFieldUri.RuleId);
		}

		internal static string ParseSearchFolderTraversal(SearchFolderTraversal value)
		{
			return value.ToString();
		}

		internal static SearchResultType ParseSearchResultType(string value)
		{
			return FromName(value, default(SearchResultType));
		}

		internal static Sensitivity ParseSensitivity(string value)
		{
			return FromName(value, default(Sensitivity));
		}

		internal static string ParseSensitivity(Sensitivity value)
		{
			return value.ToString();
		}

		internal static StandardFolder ParseStandardFolder(string value)
		{
			// Scans every member and compares its lower-case name with the text, case-sensitively,
			// so only all-lower-case text can match. For example, a member Inbox is found from
			// "inbox" but not from "Inbox". None is skipped, and None is also the result for null
			// or unknown text.
			foreach (StandardFolder folder in Enum.GetValues(typeof(StandardFolder)))
			{
				if (folder != StandardFolder.None && ParseStandardFolder(folder) == value)
				{
					return folder;
				}
			}
			return StandardFolder.None;
		}

		internal static string ParseStandardFolder(StandardFolder value)
		{
			// ToLowerInvariant keeps the written name independent of the current culture, and the
			// string overload depends on this when it compares names.
			return value.ToString().ToLowerInvariant();
		}

		internal static StandardPropertySet ParseStandardPropertySet(string value)
		{
			return FromName(value, default(StandardPropertySet));
		}

		internal static string ParseStandardPropertySet(StandardPropertySet value)
		{
			return value.ToString();
		}

		internal static StandardUser ParseStandardUser(string value)
		{
			return FromName(value, default(StandardUser));
		}

		internal static string ParseStandardUser(StandardUser value)
		{
			return value.ToString();
		}

		internal static SuggestionQuality ParseSuggestionQuality(string value)
		{
			return FromName(value, default(SuggestionQuality));
		}

		internal static string ParseSuggestionQuality(SuggestionQuality value)
		{
			return value.ToString();
		}

		internal static TaskDelegateState ParseTaskDelegateState(string value)
		{
			return FromName(value, default(TaskDelegateState));
		}

		internal static TaskStatus ParseTaskStatus(string value)
		{
			return FromName(value, default(TaskStatus));
		}

		internal static string ParseTaskStatus(TaskStatus value)
		{
			return value.ToString();
		}

		internal static TransitionTarget ParseTransitionTarget(string value)
		{
			return FromName(value, default(TransitionTarget));
		}

		internal static string ParseTransitionTarget(TransitionTarget value)
		{
			return value.ToString();
		}

		internal static UserConfigurationDictionaryObjectType ParseUserConfigurationDictionaryObjectType(string value)
		{
			return FromName(value, default(UserConfigurationDictionaryObjectType));
		}

		internal static string ParseUserConfigurationDictionaryObjectType(UserConfigurationDictionaryObjectType value)
		{
			return value.ToString();
		}

		internal static CallState ParseCallState(string value)
		{
			return FromName(value, default(CallState));
		}

		internal static EventCause ParseEventCause(string value)
		{
			return FromName(value, default(EventCause));
		}

		internal static string ParseGreetingType(GreetingType value)
		{
			return value.ToString();
		}
	}
}
