using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Specifies an appointment property.
	/// </summary>
	public class AppointmentPropertyPath : ItemPropertyPath
	{	
		/// <summary>
		/// Specifies the reminder time.
		/// </summary>
		public static readonly UnindexedPropertyPath ReminderNextTime;

		/// <summary>
		/// Specifies the start wall clock.
		/// </summary>
		public static readonly UnindexedPropertyPath StartWallClock;

		/// <summary>
		/// Specifies the end wall clock.
		/// </summary>
		public static readonly UnindexedPropertyPath EndWallClock;

		/// <summary>
		/// Specifies the UID.
		/// </summary>
		public static readonly UnindexedPropertyPath Uid;

		/// <summary>
		/// Specifies the recurrence identifier.
		/// </summary>
		public static readonly UnindexedPropertyPath RecurrenceId;

		/// <summary>
		/// Specifies the date time stamp.
		/// </summary>
		public static readonly UnindexedPropertyPath DateTimeStamp;

		/// <summary>
		/// Specifies the start time.
		/// </summary>
		public static readonly UnindexedPropertyPath StartTime;

		/// <summary>
		/// Specifies the end time.
		/// </summary>
		public static readonly UnindexedPropertyPath EndTime;

		/// <summary>
		/// Specifies the original start time.
		/// </summary>
		public static readonly UnindexedPropertyPath OriginalStartTime;

		/// <summary>
		/// Specifies whether an item is all day event.
		/// </summary>
		public static readonly UnindexedPropertyPath IsAllDayEvent;

		/// <summary>
		/// Specifies legacy free busy status.
		/// </summary>
		public static readonly UnindexedPropertyPath LegacyFreeBusyStatus;

		/// <summary>
		/// Specifies the location.
		/// </summary>
		public static readonly UnindexedPropertyPath Location;

		/// <summary>
		/// Specifies the when.
		/// </summary>
		public static readonly UnindexedPropertyPath When;

		/// <summary>
		/// Specifies whether it is meeting. 
		/// </summary>
		public static readonly UnindexedPropertyPath IsMeeting;

		/// <summary>
		/// Specifies whether the meeting is cancelled.
		/// </summary>
		public static readonly UnindexedPropertyPath IsCancelled;

		/// <summary>
		/// Specifies whether it is recurring.
		/// </summary>
		public static readonly UnindexedPropertyPath IsRecurring;

		/// <summary>
		/// Specifies whether meeting request was sent.
		/// </summary>
		public static readonly UnindexedPropertyPath MeetingRequestWasSent;

		/// <summary>
		/// Specifies whether response is requested. 
		/// </summary>
		public static readonly UnindexedPropertyPath IsResponseRequested;

		/// <summary>
		/// Specifies the instance type. 
		/// </summary>
		public static readonly UnindexedPropertyPath InstanceType;

		/// <summary>
		/// Specifies the response type. 
		/// </summary>
		public static readonly UnindexedPropertyPath MyResponse;

		/// <summary>
		/// Specifies the organizer. 
		/// </summary>
		public static readonly UnindexedPropertyPath Organizer;

		/// <summary>
		/// Specifies the required attendees. 
		/// </summary>
		public static readonly UnindexedPropertyPath RequiredAttendees;

		/// <summary>
		/// Specifies the optional attendees.
		/// </summary>
		public static readonly UnindexedPropertyPath OptionalAttendees;

		/// <summary>
		/// Specifies the resources.
		/// </summary>
		public static readonly UnindexedPropertyPath Resources;

		/// <summary>
		/// Specifies the conflicting meeting count. 
		/// </summary>
		public static readonly UnindexedPropertyPath ConflictingMeetingCount;

		/// <summary>
		/// Specifies the adjacent meeting count.
		/// </summary>
		public static readonly UnindexedPropertyPath AdjacentMeetingCount;

		/// <summary>
		/// Specifies the conflicting meetings.
		/// </summary>
		public static readonly UnindexedPropertyPath ConflictingMeetings;

		/// <summary>
		/// Specifies the adjacent meetings.
		/// </summary>
		public static readonly UnindexedPropertyPath AdjacentMeetings;

		/// <summary>
		/// Specifies the duration.
		/// </summary>
		public static readonly UnindexedPropertyPath Duration;

		/// <summary>
		/// Specifies the time zone.
		/// </summary>
		public static readonly UnindexedPropertyPath TimeZone;

		/// <summary>
		/// Specifies the reply time.
		/// </summary>
		public static readonly UnindexedPropertyPath ReplyTime;

		/// <summary>
		/// Specifies the sequence number.
		/// </summary>
		public static readonly UnindexedPropertyPath SequenceNumber;

		/// <summary>
		/// Specifies the appointment state.
		/// </summary>
		public static readonly UnindexedPropertyPath State;

		/// <summary>
		/// Specifies the recurrence.
		/// </summary>
		public static readonly UnindexedPropertyPath Recurrence;

		/// <summary>
		/// Specifies the first occurrence.
		/// </summary>
		public static readonly UnindexedPropertyPath FirstOccurrence;

		/// <summary>
		/// Specifies the last occurrence.
		/// </summary>
		public static readonly UnindexedPropertyPath LastOccurrence;

		/// <summary>
		/// Specifies the modified occurrences.
		/// </summary>
		public static readonly UnindexedPropertyPath ModifiedOccurrences;

		/// <summary>
		/// Specifies the deleted occurrences.
		/// </summary>
		public static readonly UnindexedPropertyPath DeletedOccurrences;

		/// <summary>
		/// Specifies the meeting time zone.
		/// </summary>
		public static readonly UnindexedPropertyPath MeetingTimeZone;

		/// <summary>
		/// Specifies the start time zone.
		/// </summary>
		public static readonly UnindexedPropertyPath StartTimeZone;

		/// <summary>
		/// Specifies the end time zone.
		/// </summary>
		public static readonly UnindexedPropertyPath EndTimeZone;

		/// <summary>
		/// Specifies the conference type.
		/// </summary>
		public static readonly UnindexedPropertyPath ConferenceType;

		/// <summary>
		/// Specifies whether a new time proposal is allowed.
		/// </summary>
		public static readonly UnindexedPropertyPath AllowNewTimeProposal;

		/// <summary>
		/// Specifies whether this is an UC conference.
		/// </summary>
		public static readonly UnindexedPropertyPath IsOnlineMeeting;

		/// <summary>
		/// Specifies the meeting workspace URL.
		/// </summary>
		public static readonly UnindexedPropertyPath MeetingWorkspaceUrl;

		/// <summary>
		/// Specifies the Net Show URL.
		/// </summary>
		public static readonly UnindexedPropertyPath NetShowUrl;

		/// <summary>
		/// Specifies the enhanced location.
		/// </summary>
		public static readonly UnindexedPropertyPath EnhancedLocation;

		/// <summary>
		/// Specifies the join online meeting URL.
		/// </summary>
		public static readonly UnindexedPropertyPath JoinOnlineMeetingUrl;

		/// <summary>
		/// Specifies the online meeting settings.
		/// </summary>
		public static readonly UnindexedPropertyPath OnlineMeetingSettings;

		/// <summary>
		/// Specifies the private.
		/// </summary>
		public static readonly PropertyId IsPrivate;

		/// <summary>
		/// Specifies the busy status.
		/// </summary>
		public static readonly PropertyId BusyStatus;

		/// <summary>
		/// Specifies the meeting status.
		/// </summary>
		public static readonly PropertyId MeetingStatus;

		/// <summary>
		/// Specifies the response status.
		/// </summary>
		public static readonly PropertyId ResponseStatus;

		/// <summary>
		/// Specifies the common start time.
		/// </summary>
		public static readonly PropertyId CommonStartTime;

		/// <summary>
		/// Specifies the common end time.
		/// </summary>
		public static readonly PropertyId CommonEndTime;

		/// <summary>
		/// Specifies whether the reminder uses the default.
		/// </summary>
		public static readonly PropertyId ReminderOverrideDefault;

		/// <summary>
		/// Specifies whether the reminder plays sound.
		/// </summary>
		public static readonly PropertyId ReminderPlaySound;

		/// <summary>
		/// Specifies the sound file name for the reminder.
		/// </summary>
		public static readonly PropertyId ReminderSoundFile;

		/// <summary>
		/// Specifies the label.
		/// </summary>
		public static readonly PropertyId Label;

		/// <summary>
		/// Specifies the recurrence pattern. 
		/// </summary>
		public static readonly PropertyId RecurrencePattern;

		/// <summary>
		/// Specifies the recurrence start.
		/// </summary>
		public static readonly PropertyId RecurrenceStart;

		/// <summary>
		/// Specifies the recurrence end.
		/// </summary>
		public static readonly PropertyId RecurrenceEnd;

		/// <summary>
		/// Specifies the priority.
		/// </summary>
		public static readonly PropertyTag Priority;

		/// <summary>
		/// Specifies the RTF.
		/// </summary>
		public static readonly PropertyTag BodyRtf;

		private static IList<PropertyPath> propertyPathsList;

		/// <summary>
		/// Runs once, on first use of this class. Its list is built from
		/// ItemPropertyPath.AllPropertyPaths, so the base class's static constructor is forced to
		/// run first.
		/// </summary>
		static AppointmentPropertyPath()
		{
			// ReminderNextTime lives in the "item:" namespace, unlike the "calendar:" paths below,
			// and it is never added to the list. It is available only when named directly.
			ReminderNextTime = new UnindexedPropertyPath("item:ReminderNextTime");
			StartWallClock = new UnindexedPropertyPath("calendar:StartWallClock");
			EndWallClock = new UnindexedPropertyPath("calendar:EndWallClock");
			Uid = new UnindexedPropertyPath("calendar:UID");
			RecurrenceId = new UnindexedPropertyPath("calendar:RecurrenceId");
			DateTimeStamp = new UnindexedPropertyPath("calendar:DateTimeStamp");
			// Several fields differ from their path names: StartTime is "calendar:Start", EndTime
			// is "calendar:End", OriginalStartTime is "calendar:OriginalStart", InstanceType is
			// "calendar:CalendarItemType", MyResponse is "calendar:MyResponseType", and ReplyTime,
			// SequenceNumber and State carry an "Appointment" prefix. The string is what is sent.
			StartTime = new UnindexedPropertyPath("calendar:Start");
			EndTime = new UnindexedPropertyPath("calendar:End");
			OriginalStartTime = new UnindexedPropertyPath("calendar:OriginalStart");
			IsAllDayEvent = new UnindexedPropertyPath("calendar:IsAllDayEvent");
			LegacyFreeBusyStatus = new UnindexedPropertyPath("calendar:LegacyFreeBusyStatus");
			Location = new UnindexedPropertyPath("calendar:Location");
			When = new UnindexedPropertyPath("calendar:When");
			IsMeeting = new UnindexedPropertyPath("calendar:IsMeeting");
			IsCancelled = new UnindexedPropertyPath("calendar:IsCancelled");
			IsRecurring = new UnindexedPropertyPath("calendar:IsRecurring");
			MeetingRequestWasSent = new UnindexedPropertyPath("calendar:MeetingRequestWasSent");
			IsResponseRequested = new UnindexedPropertyPath("calendar:IsResponseRequested");
			InstanceType = new UnindexedPropertyPath("calendar:CalendarItemType");
			MyResponse = new UnindexedPropertyPath("calendar:MyResponseType");
			Organizer = new UnindexedPropertyPath("calendar:Organizer");
			RequiredAttendees = new UnindexedPropertyPath("calendar:RequiredAttendees");
			OptionalAttendees = new UnindexedPropertyPath("calendar:OptionalAttendees");
			Resources = new UnindexedPropertyPath("calendar:Resources");
			ConflictingMeetingCount = new UnindexedPropertyPath("calendar:ConflictingMeetingCount");
			AdjacentMeetingCount = new UnindexedPropertyPath("calendar:AdjacentMeetingCount");
			ConflictingMeetings = new UnindexedPropertyPath("calendar:ConflictingMeetings");
			AdjacentMeetings = new UnindexedPropertyPath("calendar:AdjacentMeetings");
			Duration = new UnindexedPropertyPath("calendar:Duration");
			TimeZone = new UnindexedPropertyPath("calendar:TimeZone");
			ReplyTime = new UnindexedPropertyPath("calendar:AppointmentReplyTime");
			SequenceNumber = new UnindexedPropertyPath("calendar:AppointmentSequenceNumber");
			State = new UnindexedPropertyPath("calendar:AppointmentState");
			Recurrence = new UnindexedPropertyPath("calendar:Recurrence");
			FirstOccurrence = new UnindexedPropertyPath("calendar:FirstOccurrence");
			LastOccurrence = new UnindexedPropertyPath("calendar:LastOccurrence");
			ModifiedOccurrences = new UnindexedPropertyPath("calendar:ModifiedOccurrences");
			DeletedOccurrences = new UnindexedPropertyPath("calendar:DeletedOccurrences");
			MeetingTimeZone = new UnindexedPropertyPath("calendar:MeetingTimeZone");
			StartTimeZone = new UnindexedPropertyPath("calendar:StartTimeZone");
			EndTimeZone = new UnindexedPropertyPath("calendar:EndTimeZone");
			ConferenceType = new UnindexedPropertyPath("calendar:ConferenceType");
			AllowNewTimeProposal = new UnindexedPropertyPath("calendar:AllowNewTimeProposal");
			IsOnlineMeeting = new UnindexedPropertyPath("calendar:IsOnlineMeeting");
			MeetingWorkspaceUrl = new UnindexedPropertyPath("calendar:MeetingWorkspaceUrl");
			NetShowUrl = new UnindexedPropertyPath("calendar:NetShowUrl");
			EnhancedLocation = new UnindexedPropertyPath("calendar:EnhancedLocation");
			JoinOnlineMeetingUrl = new UnindexedPropertyPath("calendar:JoinOnlineMeetingUrl");
			OnlineMeetingSettings = new UnindexedPropertyPath("calendar:OnlineMeetingSettings");
			// These are named properties, each given as an id, a property set and a value type.
			// The type must agree with the value the server stores for that id, so change all
			// three together. IsPrivate, CommonStartTime, CommonEndTime and the three Reminder ids
			// use the Common set; the rest use the Appointment set.
			IsPrivate = new PropertyId(34054, StandardPropertySet.Common, MapiPropertyType.Boolean);
			BusyStatus = new PropertyId(33285, StandardPropertySet.Appointment, MapiPropertyType.Integer);
			MeetingStatus = new PropertyId(33303, StandardPropertySet.Appointment, MapiPropertyType.Integer);
			ResponseStatus = new PropertyId(33304, StandardPropertySet.Appointment, MapiPropertyType.Integer);
			CommonStartTime = new PropertyId(34070, StandardPropertySet.Common, MapiPropertyType.SystemTime);
			CommonEndTime = new PropertyId(34071, StandardPropertySet.Common, MapiPropertyType.SystemTime);
			ReminderOverrideDefault = new PropertyId(34076, StandardPropertySet.Common, MapiPropertyType.Boolean);
			ReminderPlaySound = new PropertyId(34078, StandardPropertySet.Common, MapiPropertyType.Boolean);
			ReminderSoundFile = new PropertyId(34079, StandardPropertySet.Common, MapiPropertyType.String);
			Label = new PropertyId(33300, StandardPropertySet.Appointment, MapiPropertyType.Integer);
			RecurrencePattern = new PropertyId(33330, StandardPropertySet.Appointment, MapiPropertyType.String);
			RecurrenceStart = new PropertyId(33333, StandardPropertySet.Appointment, MapiPropertyType.SystemTime);
			RecurrenceEnd = new PropertyId(33334, StandardPropertySet.Appointment, MapiPropertyType.SystemTime);
			// Taken from MapiPropertyTag as shared instances, like the tag fields in the base
			// class.
			Priority = MapiPropertyTag.PR_PRIORITY;
			BodyRtf = MapiPropertyTag.PR_RTF_COMPRESSED;

			// The list is the base list, followed by four base paths the base list omits, followed
			// by the appointment paths. For example, 39 base entries + 4 + 58 here gives 101
			// paths.
			propertyPathsList = new List<PropertyPath>();
			// Calls ItemPropertyPath.AllPropertyPaths twice on every pass, once for Count and once
			// for the indexer, and each call builds a new copy. That is quadratic work, but it
			// happens once, at type initialisation. Because of the hidden property below, the
			// qualified name is what selects the base list.
			for (int i = 0; i < ItemPropertyPath.AllPropertyPaths.Count; i++)
			{
				propertyPathsList.Add(ItemPropertyPath.AllPropertyPaths[i]);
			}
			// These four ItemPropertyPath fields are left out of the base list but are added for
			// appointments. Removing them here drops them from appointment requests.
			propertyPathsList.Add(ItemPropertyPath.MimeContent);
			propertyPathsList.Add(ItemPropertyPath.ReminderDueBy);
			propertyPathsList.Add(ItemPropertyPath.ReminderIsSet);
			propertyPathsList.Add(ItemPropertyPath.ReminderMinutesBeforeStart);
			// StartWallClock, EndWallClock, EnhancedLocation, JoinOnlineMeetingUrl and
			// OnlineMeetingSettings are never added below. They are reachable only as fields.
			propertyPathsList.Add(Uid);
			propertyPathsList.Add(RecurrenceId);
			propertyPathsList.Add(DateTimeStamp);
			propertyPathsList.Add(StartTime);
			propertyPathsList.Add(EndTime);
			propertyPathsList.Add(OriginalStartTime);
			propertyPathsList.Add(IsAllDayEvent);
			propertyPathsList.Add(LegacyFreeBusyStatus);
			propertyPathsList.Add(Location);
			propertyPathsList.Add(When);
			propertyPathsList.Add(IsMeeting);
			propertyPathsList.Add(IsCancelled);
			propertyPathsList.Add(IsRecurring);
			propertyPathsList.Add(MeetingRequestWasSent);
			propertyPathsList.Add(IsResponseRequested);
			propertyPathsList.Add(InstanceType);
			propertyPathsList.Add(MyResponse);
			propertyPathsList.Add(Organizer);
			propertyPathsList.Add(RequiredAttendees);
			propertyPathsList.Add(OptionalAttendees);
			propertyPathsList.Add(Resources);
			propertyPathsList.Add(ConflictingMeetingCount);
			propertyPathsList.Add(AdjacentMeetingCount);
			propertyPathsList.Add(ConflictingMeetings);
			propertyPathsList.Add(AdjacentMeetings);
			propertyPathsList.Add(Duration);
			propertyPathsList.Add(TimeZone);
			propertyPathsList.Add(ReplyTime);
			propertyPathsList.Add(SequenceNumber);
			propertyPathsList.Add(State);
			propertyPathsList.Add(Recurrence);
			propertyPathsList.Add(FirstOccurrence);
			propertyPathsList.Add(LastOccurrence);
			propertyPathsList.Add(ModifiedOccurrences);
			propertyPathsList.Add(DeletedOccurrences);
			propertyPathsList.Add(MeetingTimeZone);
			propertyPathsList.Add(StartTimeZone);
			propertyPathsList.Add(EndTimeZone);
			propertyPathsList.Add(ConferenceType);
			propertyPathsList.Add(AllowNewTimeProposal);
			propertyPathsList.Add(IsOnlineMeeting);
			propertyPathsList.Add(MeetingWorkspaceUrl);
			propertyPathsList.Add(NetShowUrl);
			propertyPathsList.Add(IsPrivate);
			propertyPathsList.Add(BusyStatus);
			propertyPathsList.Add(MeetingStatus);
			propertyPathsList.Add(ResponseStatus);
			propertyPathsList.Add(CommonStartTime);
			propertyPathsList.Add(CommonEndTime);
			propertyPathsList.Add(ReminderOverrideDefault);
			propertyPathsList.Add(ReminderPlaySound);
			propertyPathsList.Add(ReminderSoundFile);
			propertyPathsList.Add(Label);
			propertyPathsList.Add(RecurrencePattern);
			propertyPathsList.Add(RecurrenceStart);
			propertyPathsList.Add(RecurrenceEnd);
			propertyPathsList.Add(Priority);
			propertyPathsList.Add(BodyRtf);
		}

		/// <summary>
		/// Internal, like the base constructor. This class is used only through its static members.
		/// </summary>
		internal AppointmentPropertyPath()
		{ 
		}

		/// <summary>
		/// Specifies all property paths.
		/// </summary>
		new public static IList<PropertyPath> AllPropertyPaths
		{
			// Hides ItemPropertyPath.AllPropertyPaths with "new". Calling it on ItemPropertyPath
			// still returns the shorter item list, because static members do not dispatch
			// virtually. Each read returns a new list over the shared path objects, so callers can
			// change the result without affecting later reads.
			get
			{
				IList<PropertyPath> propertyPathsListCopy = new List<PropertyPath>();
				for (int i = 0; i < propertyPathsList.Count; i++)
				{
					propertyPathsListCopy.Add(propertyPathsList[i]);
				}
				return propertyPathsListCopy;
			}
		}
	}
}
