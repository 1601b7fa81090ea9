/*
 * Defines the property paths a meeting request exposes and collects them, together with the
 * inherited meeting-message paths, into one ordered list. The paths come in three kinds: unindexed
 * paths named by a string, PropertyId entries that pair a numeric id with a standard property set
 * and a MAPI value type, and one MAPI property tag. The static constructor runs once, after every
 * static field initializer. It copies the base class's list and then appends this class's entries.
 * The AllPropertyPaths getter hands out a fresh copy of that shared list on each call, and only
 * the static constructor writes to the shared list.
 */
namespace Independentsoft.Exchange
{
	/// <summary>
	/// All fields and the property are static, so the class serves as a catalogue of paths. It
	/// derives from MeetingMessagePropertyPath only to reuse and extend that class's set.
	/// </summary>
	public class MeetingRequestPropertyPath : MeetingMessagePropertyPath
	{
		/// <summary>
		/// The string passed in is the whole path name, prefix included. These three use the
		/// meetingRequest prefix, while the fields below use the item or calendar prefix even
		/// though they are declared on this class.
		/// </summary>
		public static readonly UnindexedPropertyPath IntendedFreeBusyStatus = new UnindexedPropertyPath("meetingRequest:IntendedFreeBusyStatus");
		public static readonly UnindexedPropertyPath MeetingRequestType = new UnindexedPropertyPath("meetingRequest:MeetingRequestType");
		public static readonly UnindexedPropertyPath ChangeHighlights = new UnindexedPropertyPath("meetingRequest:ChangeHighlights");

		/// <summary>
		/// Declaring a field here makes the path reachable by name, but it joins AllPropertyPaths
		/// only if the static constructor adds it. This one, for example, is not added there.
		/// </summary>
		public static readonly UnindexedPropertyPath ReminderNextTime = new UnindexedPropertyPath("item:ReminderNextTime");
		public static readonly UnindexedPropertyPath StartWallClock = new UnindexedPropertyPath("calendar:StartWallClock");
		public static readonly UnindexedPropertyPath EndWallClock = new UnindexedPropertyPath("calendar:EndWallClock");
		public static readonly UnindexedPropertyPath StartTime = new UnindexedPropertyPath("calendar:Start");
		public static readonly UnindexedPropertyPath EndTime = new UnindexedPropertyPath("calendar:End");
		public static readonly UnindexedPropertyPath OriginalStartTime = new UnindexedPropertyPath("calendar:OriginalStart");
		public static readonly UnindexedPropertyPath IsAllDayEvent = new UnindexedPropertyPath("calendar:IsAllDayEvent");
		public static readonly UnindexedPropertyPath LegacyFreeBusyStatus = new UnindexedPropertyPath("calendar:LegacyFreeBusyStatus");
		public static readonly UnindexedPropertyPath Location = new UnindexedPropertyPath("calendar:Location");
		public static readonly UnindexedPropertyPath When = new UnindexedPropertyPath("calendar:When");
		public static readonly UnindexedPropertyPath IsMeeting = new UnindexedPropertyPath("calendar:IsMeeting");
		public static readonly UnindexedPropertyPath IsCancelled = new UnindexedPropertyPath("calendar:IsCancelled");
		public static readonly UnindexedPropertyPath IsRecurring = new UnindexedPropertyPath("calendar:IsRecurring");
		public static readonly UnindexedPropertyPath MeetingRequestWasSent = new UnindexedPropertyPath("calendar:MeetingRequestWasSent");
		public static readonly UnindexedPropertyPath InstanceType = new UnindexedPropertyPath("calendar:CalendarItemType");
		public static readonly UnindexedPropertyPath MyResponse = new UnindexedPropertyPath("calendar:MyResponseType");
		public static readonly UnindexedPropertyPath Organizer = new UnindexedPropertyPath("calendar:Organizer");
		public static readonly UnindexedPropertyPath RequiredAttendees = new UnindexedPropertyPath("calendar:RequiredAttendees");
		public static readonly UnindexedPropertyPath OptionalAttendees = new UnindexedPropertyPath("calendar:OptionalAttendees");
		public static readonly UnindexedPropertyPath Resources = new UnindexedPropertyPath("calendar:Resources");
		public static readonly UnindexedPropertyPath ConflictingMeetingCount = new UnindexedPropertyPath("calendar:ConflictingMeetingCount");
		public static readonly UnindexedPropertyPath AdjacentMeetingCount = new UnindexedPropertyPath("calendar:AdjacentMeetingCount");
		public static readonly UnindexedPropertyPath ConflictingMeetings = new UnindexedPropertyPath("calendar:ConflictingMeetings");
		public static readonly UnindexedPropertyPath AdjacentMeetings = new UnindexedPropertyPath("calendar:AdjacentMeetings");
		public static readonly UnindexedPropertyPath Duration = new UnindexedPropertyPath("calendar:Duration");
		public static readonly UnindexedPropertyPath TimeZone = new UnindexedPropertyPath("calendar:TimeZone");
		public static readonly UnindexedPropertyPath ReplyTime = new UnindexedPropertyPath("calendar:AppointmentReplyTime");
		public static readonly UnindexedPropertyPath SequenceNumber = new UnindexedPropertyPath("calendar:AppointmentSequenceNumber");
		public static readonly UnindexedPropertyPath State = new UnindexedPropertyPath("calendar:AppointmentState");
		public static readonly UnindexedPropertyPath Recurrence = new UnindexedPropertyPath("calendar:Recurrence");
		public static readonly UnindexedPropertyPath FirstOccurrence = new UnindexedPropertyPath("calendar:FirstOccurrence");
		public static readonly UnindexedPropertyPath LastOccurrence = new UnindexedPropertyPath("calendar:LastOccurrence");
		public static readonly UnindexedPropertyPath ModifiedOccurrences = new UnindexedPropertyPath("calendar:ModifiedOccurrences");
		public static readonly UnindexedPropertyPath DeletedOccurrences = new UnindexedPropertyPath("calendar:DeletedOccurrences");
		public static readonly UnindexedPropertyPath MeetingTimeZone = new UnindexedPropertyPath("calendar:MeetingTimeZone");
		public static readonly UnindexedPropertyPath StartTimeZone = new UnindexedPropertyPath("calendar:StartTimeZone");
		public static readonly UnindexedPropertyPath EndTimeZone = new UnindexedPropertyPath("calendar:EndTimeZone");
		public static readonly UnindexedPropertyPath ConferenceType = new UnindexedPropertyPath("calendar:ConferenceType");			
		public static readonly UnindexedPropertyPath AllowNewTimeProposal = new UnindexedPropertyPath("calendar:AllowNewTimeProposal");
		public static readonly UnindexedPropertyPath IsOnlineMeeting = new UnindexedPropertyPath("calendar:IsOnlineMeeting");
		public static readonly UnindexedPropertyPath MeetingWorkspaceUrl = new UnindexedPropertyPath("calendar:MeetingWorkspaceUrl");
		public static readonly UnindexedPropertyPath NetShowUrl = new UnindexedPropertyPath("calendar:NetShowUrl");
		public static readonly UnindexedPropertyPath EnhancedLocation = new UnindexedPropertyPath("calendar:EnhancedLocation");			
		public static readonly UnindexedPropertyPath JoinOnlineMeetingUrl = new UnindexedPropertyPath("calendar:JoinOnlineMeetingUrl");			
		public static readonly UnindexedPropertyPath OnlineMeetingSettings = new UnindexedPropertyPath("calendar:OnlineMeetingSettings");
			
		/// <summary>
		/// Unlike the string paths above, each PropertyId names a property by a numeric id inside a
		/// standard property set and records the MAPI value type alongside it.
		/// </summary>
		public static readonly PropertyId IsPrivate = new PropertyId(34054, StandardPropertySet.Common, MapiPropertyType.Boolean);						
		public static readonly PropertyId BusyStatus = new PropertyId(33285, StandardPropertySet.Appointment, MapiPropertyType.Integer);		
		public static readonly PropertyId MeetingStatus = new PropertyId(33303, StandardPropertySet.Appointment, MapiPropertyType.Integer);		
		public static readonly PropertyId ResponseStatus = new PropertyId(33304, StandardPropertySet.Appointment, MapiPropertyType.Integer);		
		public static readonly PropertyId CommonStartTime = new PropertyId(34070, StandardPropertySet.Common, MapiPropertyType.SystemTime);		
		public static readonly PropertyId CommonEndTime = new PropertyId(34071, StandardPropertySet.Common, MapiPropertyType.SystemTime);		
		public static readonly PropertyId ReminderOverrideDefault = new PropertyId(34076, StandardPropertySet.Common, MapiPropertyType.Boolean);		
		public static readonly PropertyId ReminderPlaySound = new PropertyId(34078, StandardPropertySet.Common, MapiPropertyType.Boolean);		
		public static readonly PropertyId ReminderSoundFile = new PropertyId(34079, StandardPropertySet.Common, MapiPropertyType.String);		
		public static readonly PropertyId Label = new PropertyId(33300, StandardPropertySet.Appointment, MapiPropertyType.Integer);		
		public static readonly PropertyId RecurrencePattern = new PropertyId(33330, StandardPropertySet.Appointment, MapiPropertyType.String);		
		public static readonly PropertyId RecurrenceStart = new PropertyId(33333, StandardPropertySet.Appointment, MapiPropertyType.SystemTime);		
		public static readonly PropertyId RecurrenceEnd = new PropertyId(33334, StandardPropertySet.Appointment, MapiPropertyType.SystemTime);		
		/// <summary>
		/// Priority is taken from the MAPI tag table rather than built here. The list below holds
		/// PropertyPath, so UnindexedPropertyPath, PropertyId and PropertyTag must all be
		/// PropertyPath types for these Add calls to compile.
		/// </summary>
		public static readonly PropertyTag Priority = MapiPropertyTag.PR_PRIORITY;
					
		/// <summary>
		/// This is the master list, filled once by the static constructor. It is never returned
		/// directly; AllPropertyPaths only ever copies it, so callers cannot change its contents.
		/// </summary>
		private static System.Collections.Generic.IList<PropertyPath> propertyPathsList = new System.Collections.Generic.List<PropertyPath>();
		
		/// <summary>
		/// C# runs every static field initializer, in textual order, before this body. As a result,
		/// each field read below is already set, and so is propertyPathsList, even though it is
		/// declared after the path fields.
		/// </summary>
		static MeetingRequestPropertyPath()
		{
			// Inherited entries are copied first, so the list reads base paths first and then this
			// class's paths. Reading the base property also runs the base type's static
			// initialization first, if it has not run yet.
			for(int i = 0; i < MeetingMessagePropertyPath.AllPropertyPaths.Count; i++)
			{
				propertyPathsList.Add(MeetingMessagePropertyPath.AllPropertyPaths[i]);						
			}
			
			// Sixty entries are appended after the inherited ones, so the final count is the base
			// count plus 60. For a base list of 20 entries, the result would hold 80.
			propertyPathsList.Add(IntendedFreeBusyStatus);
			propertyPathsList.Add(MeetingRequestType);
			propertyPathsList.Add(ChangeHighlights);
			
			// These three, and IsResponseRequested further down, are static fields of other path
			// classes added by reference. List does not reject duplicates, so any of them that is
			// already in the base list would appear twice.
			propertyPathsList.Add(ItemPropertyPath.ReminderDueBy);
			propertyPathsList.Add(ItemPropertyPath.ReminderIsSet);
			propertyPathsList.Add(ItemPropertyPath.ReminderMinutesBeforeStart);			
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
			
			propertyPathsList.Add(MessagePropertyPath.IsResponseRequested);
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
			// From here on, the numeric PropertyId entries follow the string paths, and Priority
			// is the last entry in the list.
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
		}
			
		/// <summary>
		/// An internal constructor keeps code outside the assembly from creating or deriving from
		/// this class. Nothing in the class uses an instance.
		/// </summary>
		internal MeetingRequestPropertyPath()
		{
		}
		
		/// <summary>
		/// This property hides the base class's static AllPropertyPaths of the same name, so the
		/// list a caller gets depends on the class named in the call. Through this class, the
		/// caller gets the base entries plus the meeting-request entries.
		/// </summary>
		public static System.Collections.Generic.IList<PropertyPath> AllPropertyPaths
		{
			get
			{
				// A new list is built on every call and filled with the same path objects. Adding
				// to or removing from the result therefore leaves the shared list untouched,
				// though the entries themselves are shared. Each call costs one allocation and a
				// copy of every entry, so callers that read it often may want to keep the result.
				System.Collections.Generic.IList<PropertyPath> list = new System.Collections.Generic.List<PropertyPath>();
				
				for(int i = 0; i < propertyPathsList.Count; i++)
				{
					list.Add(propertyPathsList[i]);						
				}

				return list;
			}
		}       
	}
}
