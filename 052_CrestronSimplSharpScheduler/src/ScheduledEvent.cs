/*
 * Models one timer event that belongs to a ScheduledEventGroup and drives it through a scheduler
 * reached by ScheduledEventInternals. Each operation follows the same steps. It fills a
 * fixed-layout request struct and registers a pending request under a fresh message handle. It
 * then pins the struct, passes its address to CrestronEventTimerRequest, waits for the matching
 * reply and decodes the result code from it. Enable creates the event the first time and
 * re-registers it afterwards. Disable, Pause, Resume, Snooze and Acknowledge all reuse the HashKey
 * that a successful Create stores. Every request runs under RetrieveEventCriticalSection, while
 * PendingTimerEvents (keyed by HashKey) and the group's InternalScheduledEvents (keyed by Name)
 * each have their own lock.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using Crestron.SimplSharp;

namespace Crestron.SimplSharp.Scheduler
{
    /// <summary>
    /// The constructor adds each instance to its group's InternalScheduledEvents under its Name, so
    /// a name can be used only once per group. Dispose, a failed Create and a completed
    /// non-recurring Acknowledge take it out again.
    /// </summary>
    public class ScheduledEvent : IDisposable
    {
        /// <summary>
        /// Supplies the date, time, event type, offsets and first day of week that Create validates
        /// and copies into the create request. For astronomical and relative events, Create writes
        /// Hour and Minute back into it after the reply.
        /// </summary>
        public ScheduledEventDateTime DateAndTime;
        /// <summary>
        /// Create checks this only when Recurrence is not NotSet. An expiration date, if any part
        /// of it is nonzero, must lie after both the current time and the event time.
        /// </summary>
        public ScheduledEventRecurrence Recurrence;
        /// <summary>
        /// An all-zero timeout on an Acknowledgeable event is replaced with 23 hours 59 minutes
        /// during Create. Otherwise the values are sent unchanged in the exp fields of the request.
        /// </summary>
        public ScheduledEventAckExpiration AcknowledgeExpirationTimeout;
        /// <summary>
        /// Latitude and Longitude are sent with every create request, and the astronomical validity
        /// check also uses them.
        /// </summary>
        public ScheduledEventLocation Location ;

        /// <summary>
        /// Get the event enable state. event is in enable state when it's actively being monitored.
        /// </summary>
        public ScheduledEventCommon.eEventState EventState
        {
            // Starts as Disabled. A successful Create or Register sets Enabled, and UnRegister
            // always sets Disabled. PauseResume sets Paused or Enabled. PauseResume refuses to run
            // unless the state is Enabled or Paused.
            get; internal set;
        }

        /// <summary>
        /// Get the event name as previously set by class constructor.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Defaults to the non-null text "Not_Specified". Create returns InvalidLength for 128 or
        /// more characters, so a usable description has at most 127.
        /// </summary>
        string description = "Not_Specified";
        /// <summary>
        /// Gets or sets the event description. if set after event creation, a SIMPL# InvalidOperationException exception thrown.
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                // Within this class, only a Create that ends in Success or AlreadyDefined sets
                // WriteLocked to true, and only the constructor sets it to false.
                if (WriteLocked)
                {
                    throw new InvalidOperationException("Description parameter can only be set prior to event creation");
                }
                description = value;
            }
        }

        /// <summary>
        /// Sent as byte 1 or 0 in sch_data.persistent.
        /// </summary>
        bool persistent;
        /// <summary>
        /// Determines whether the event will expire (false) when it passes the specified time or it will stay effective (true) until it get unregistered.if set after event creation, a SIMPL# InvalidOperationException exception thrown.
        /// </summary>
        public bool Persistent
        {
            get { return persistent; }
            set
            {
                if (WriteLocked)
                {
                    throw new InvalidOperationException("Persistent parameter can only be set prior to event creation");
                }
                persistent = value;
            }
        }

        /// <summary>
        /// When this is true and no acknowledge timeout was given, Create fills in the 23:59
        /// default. The flag goes out as byte 1 or 0 in sch_data.acknowledge.
        /// </summary>
        bool acknowledgeenable;
        /// <summary>
        ///  Determines whether the event can be acknowledged by a user code.if set after event creation, a SIMPL# InvalidOperationException exception thrown.
        /// </summary>
        public bool Acknowledgeable
        {
            get { return acknowledgeenable; }
            set
            {
                if (WriteLocked)
                {
                    throw new InvalidOperationException("Acknowledgeable parameter can only be set prior to event creation");
                }
                acknowledgeenable = value;
            }
        }

        /// <summary>
        /// The constructor sets this to 0. Create replaces it with the key from the reply when the
        /// reply code is success (0) or already-defined (2). Register, UnRegister, PauseResume,
        /// Snooze and Acknowledge all check it with IsHashKeyValid and throw
        /// ArgumentOutOfRangeException when the check fails. It is also the key into
        /// PendingTimerEvents.
        /// </summary>
        internal uint HashKey { get; set; }
        
        /// <summary>
        /// OnUserCallBack invokes this with the event object and the reason for the call.
        /// </summary>
        public delegate void UserEventCallBack(ScheduledEvent SchEvent, ScheduledEventCommon.eCallbackReason type);

        /// <summary>
        /// Enable and Register accept the event only when this handler is attached or the group
        /// reports a valid callback through IsUserCallBackValid.
        /// </summary>
        public event UserEventCallBack UserCallBack;

        /// <summary>
        /// The constructor sets this from a reference that must not be null. Create and Dispose use
        /// it without a null check.
        /// </summary>
        public ScheduledEventGroup EventGroup { get;  internal set; }

        /// <summary>
        /// Set to true prior to register and to false after unregister.
        /// </summary>
        internal bool WriteLocked { get; set; }
        #region TimerEventCreate
        /// <summary>
        /// Create event, called from within Enable method.
        /// </summary>
        /// <returns>
        /// Returns a ResultCode enumeration, check for success before performing additional commands with the event object.
        /// </returns>
        private unsafe ScheduledEventCommon.eResultCodes Create()
        {
            // The GeneralError start value means any early exit that sets no other code still
            // reaches the finally block with a failure result, which takes the removal branch.
            ScheduledEventCommon.eResultCodes res = ScheduledEventCommon.eResultCodes.DoesNotHaveCallBack;
            res = ScheduledEventCommon.eResultCodes.GeneralError;
            try
            {
                // The lock is held for the whole method, including the blocking wait for the
                // reply. It is released only as the last step of the finally block, so the early
                // InvalidLength return and every thrown exception release it too.
                ScheduledEventInternals.RetrieveEventCriticalSection.Enter();
                // One snapshot of local time serves as "now" for every past-time check. Its
                // Seconds value later decides whether a relative event is rounded up by a minute.
                DateTime CurrentDateTime = CrestronEnvironment.GetLocalTime();
                #region test for date and time consistency

                // A relative event is first turned into an absolute date and time from its
                // offsets, so that the past-time check below compares real values.
                if (DateAndTime.EventType == ScheduledEventCommon.eEventType.RelativeEvent)
                {
                    DateAndTime.SetRelativeEventTime((ushort)DateAndTime.HourOffset, (ushort)DateAndTime.MinuteOffset);
                }

                DateTime tempUpdateDateTime;
                // An event at exactly 00:00 is compared using the current time of day instead of
                // midnight, so a midnight event dated today is not rejected. For example, with now
                // at 14:05:30 the comparison value is today 14:05:30, CompareTo returns 0, and the
                // event passes.
                if (DateAndTime.Hour == 0 && DateAndTime.Minute == 0)
                {
                    tempUpdateDateTime = new DateTime((int)DateAndTime.Year, (int)DateAndTime.Month, (int)DateAndTime.Day,
                                                    CurrentDateTime.Hour, CurrentDateTime.Minute, CurrentDateTime.Second);
                }
                else
                {
                    // Other events are compared with seconds set to zero. An event at 14:05 tested
                    // at 14:05:30 compares as earlier than now and is rejected, while an event at
                    // 14:06 passes.
                    tempUpdateDateTime = new DateTime((int)DateAndTime.Year, (int)DateAndTime.Month, (int)DateAndTime.Day,
                                                    (int)DateAndTime.Hour, (int)DateAndTime.Minute, 0);
                }
                // The past-time rule is skipped for astronomical events, whose firing time is only
                // worked out after creation, and when running on the Server platform.
                if (DateAndTime.EventType != ScheduledEventCommon.eEventType.AstronomicalEvent
                    && CrestronEnvironment.DevicePlatform != eDevicePlatform.Server && CurrentDateTime.CompareTo(tempUpdateDateTime) > 0)
                {
                    // The exception reaches the caller. The catch below resets res to
                    // GeneralError, so the finally block takes the default branch and removes the
                    // name from the group's table.
                    res = ScheduledEventCommon.eResultCodes.InvalidDateTimeSettings;
                    throw new ArgumentOutOfRangeException("DateAndTime", "Event datetime is earlier than current datetime.");
                }

                // A zero expiration (all five fields 0) means the recurrence never expires, so it
                // is not checked. If only some fields are zero, for example a year with month 0,
                // the DateTime constructor throws ArgumentOutOfRangeException.
                if (Recurrence.Recurrence != ScheduledEventCommon.eRecurrence.NotSet)
                {
                    // Relative events cannot recur. The check is made before the expiration date
                    // is examined.
                    if (DateAndTime.EventType == ScheduledEventCommon.eEventType.RelativeEvent)
                    {
                        res = ScheduledEventCommon.eResultCodes.NotSupported;
                        throw new ArgumentException("Recurrence of relative events type is not supported", "EventType");
                    }
                    if (Recurrence.RecurrenceExpYear != 0 || Recurrence.RecurrenceExpMonth != 0 || Recurrence.RecurrenceExpDay != 0 ||
                        Recurrence.RecurrenceExpHour != 0 || Recurrence.RecurrenceExpMinute != 0)
                    {
                        DateTime CurrentRecurDateTime = new DateTime((int)Recurrence.RecurrenceExpYear, (int)Recurrence.RecurrenceExpMonth, (int)Recurrence.RecurrenceExpDay,
                                                        (int)Recurrence.RecurrenceExpHour, (int)Recurrence.RecurrenceExpMinute, 0);
                        // The expiration must be strictly later than now. An expiration equal to
                        // the current time is already rejected.
                        if (CurrentDateTime.CompareTo(CurrentRecurDateTime) >= 0)
                        {
                            res = ScheduledEventCommon.eResultCodes.InvalidDateTimeSettings;
                            throw new ArgumentOutOfRangeException("Recurrence", "Recurrence expiration datetime is earlier than current datetime.");
                        }

                        // The expiration must also be strictly later than the event itself. For an
                        // event at 08:00, an expiration at 08:00 on the same day is rejected and
                        // 08:01 is accepted.
                        if (tempUpdateDateTime.CompareTo(CurrentRecurDateTime) >= 0)
                        {
                            res = ScheduledEventCommon.eResultCodes.InvalidDateTimeSettings;
                            throw new ArgumentOutOfRangeException("Recurrence", "Recurrence expiration datetime is earlier than event datetime.");
                        }
                    }
                }

                // A nonzero timeout is left as the caller set it and goes out in the exp fields of
                // the request.
                if (AcknowledgeExpirationTimeout.Hour != 0 || AcknowledgeExpirationTimeout.Minute != 0)
                {
                    tempUpdateDateTime = new DateTime((int)DateAndTime.Year, (int)DateAndTime.Month, (int)DateAndTime.Day,
                                   (int)DateAndTime.Hour, (int)DateAndTime.Minute, 0);
                    DateTime CurrentLocalDateTime = tempUpdateDateTime.AddHours((double)AcknowledgeExpirationTimeout.Hour);
                    CurrentLocalDateTime = CurrentLocalDateTime.AddMinutes((double)AcknowledgeExpirationTimeout.Minute);
                }
                else
                {
                    // Only acknowledgeable events get the default. A non-acknowledgeable event
                    // with a zero timeout sends 0:00.
                    if (Acknowledgeable)
                    {
                        AcknowledgeExpirationTimeout.Hour = 23;
                        AcknowledgeExpirationTimeout.Minute = 59;
                    }
                }

                // Astronomical events need an hour offset in -12..12, a minute offset in -59..59
                // and an event kind other than NotSet. A value of exactly 12 or -59 is still
                // accepted.
                if (DateAndTime.EventType == ScheduledEventCommon.eEventType.AstronomicalEvent)
                {
                    if (DateAndTime.HourOffset > 12 || DateAndTime.HourOffset < -12)
                    {
                        res = ScheduledEventCommon.eResultCodes.InvalidDateTimeSettings;
                        throw new ArgumentOutOfRangeException("HourOffset", "Astronomical hour offset is out of range.");
                    }

                    if (DateAndTime.MinuteOffset > 59 || DateAndTime.MinuteOffset < -59)
                    {
                        res = ScheduledEventCommon.eResultCodes.InvalidDateTimeSettings;
                        throw new ArgumentOutOfRangeException("MinuteOffsets", "Astronomical minute offset is out of range.");
                    }

                    if (DateAndTime.AstronomicalEvent == ScheduledEventCommon.eAstronomicalEvent.NotSet)
                    {
                        res = ScheduledEventCommon.eResultCodes.InvalidDateTimeSettings;
                        throw new ArgumentOutOfRangeException("AstronomicalEvent", "Astronomical event type is invalid.");
                    }

                    res = ScheduledEventGroup.AstroClockCheck(DateAndTime.AstronomicalEvent, DateAndTime.Year, DateAndTime.Month, DateAndTime.Day, DateAndTime.HourOffset, 
                        DateAndTime.MinuteOffset, Location.Latitude, Location.Longitude);
                }
                #endregion // of test for date and time consistency
                // Both name limits include the terminating zero character, so a name must be
                // shorter than the limit. The description limit works the same way.
                const int GROUP_NAME_MAX_LENGTH = 100;
                const int EVENT_NAME_MAX_LENGTH = 100;
                const int EVENT_DESCRIPTION_MAX_LENGTH = 128;
                // These are the raw reply-header codes for success and already-defined that decide
                // whether the reply's HashKey is stored.
                const int FUNC_RESULT_SUCCESS = 0;
                const int FUNC_RESULT_ALREADY_DEFINED = 2;
                var evtCreateCmdReqStr = new ScheduledEventInternals.CREATEEVENT_REQ_STRUCT();

                // This check runs before the name check. A description of 128 characters returns
                // InvalidLength without sending anything, and the finally block still releases the
                // lock and removes the name from the group.
                if ((Description != null) && (Description.Length >= EVENT_DESCRIPTION_MAX_LENGTH))
                {
                    return ScheduledEventCommon.eResultCodes.InvalidLength;
                }

                // The constructor allows names of up to 100 characters, but here the length must
                // be under 100. A 100-character name therefore reaches the else branch and returns
                // GroupNameTooLong. The group's own name is not checked against either limit.
                if (Name.Length < EVENT_NAME_MAX_LENGTH && Name.Length < GROUP_NAME_MAX_LENGTH)
                {
                    // message_len is the marshalled size of the whole struct. The handle is new
                    // for each request and is what pairs the reply with this pending request.
                    evtCreateCmdReqStr.header.message_len = (ushort)Marshal.SizeOf(evtCreateCmdReqStr);
                    evtCreateCmdReqStr.header.message_type = (ushort)ScheduledEventInternals.eMessageTypes.CreateEventReq;
                    evtCreateCmdReqStr.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();

                    //string marshalling
                    evtCreateCmdReqStr.sch_data.EventGroupName[0] = (char)0;
                    // The same index serves all three copy loops. After each loop it equals the
                    // copied length, which is the position for the terminating zero.
                    int i;
                    for (i = 0; i < EventGroup.Name.Length; i++)
                    {
                        evtCreateCmdReqStr.sch_data.EventGroupName[i] = EventGroup.Name[i];
                    }

                    // If the copy reached 100 characters, the terminator is written at index 99
                    // and overwrites the last copied character. For a 100-character group name,
                    // characters 0 to 98 are kept.
                    if (i >= GROUP_NAME_MAX_LENGTH)
                    {
                        i = (GROUP_NAME_MAX_LENGTH - 1);
                    }

                    //add NULL terminator char
                    evtCreateCmdReqStr.sch_data.EventGroupName[i] = (char)0;

                    evtCreateCmdReqStr.sch_data.EventName[0] = (char)0;
                    for (i = 0; i < Name.Length; i++)
                    {
                        evtCreateCmdReqStr.sch_data.EventName[i] = Name[i];
                    }

                    // The name check above keeps Name under 100 characters, so i is at most 99 and
                    // the terminator lands right after the last character.
                    if (i >= EVENT_NAME_MAX_LENGTH)
                    {
                        i = (EVENT_NAME_MAX_LENGTH - 1);
                    }

                    //add NULL terminator char
                    evtCreateCmdReqStr.sch_data.EventName[i] = (char)0;

                    // A null description leaves only the leading zero, so the scheduler receives
                    // an empty string.
                    evtCreateCmdReqStr.sch_data.EventDescription[0] = (char)0;
                    if (Description != null)
                    {
                        for (i = 0; i < Description.Length; i++)
                        {
                            evtCreateCmdReqStr.sch_data.EventDescription[i] = Description[i];
                        }

                        // The InvalidLength check keeps the description under 128 characters, so
                        // the terminator follows the text directly.
                        if (i >= EVENT_DESCRIPTION_MAX_LENGTH)
                        {
                            i = (EVENT_DESCRIPTION_MAX_LENGTH - 1);
                        }

                        //add NULL terminator char
                        evtCreateCmdReqStr.sch_data.EventDescription[i] = (char)0;
                    }

                    // For an astronomical event these are the caller's values. The computed firing
                    // time only replaces Hour and Minute after a successful reply.
                    evtCreateCmdReqStr.sch_data.dt.year = DateAndTime.Year;
                    evtCreateCmdReqStr.sch_data.dt.month = DateAndTime.Month;
                    evtCreateCmdReqStr.sch_data.dt.day = DateAndTime.Day;
                    evtCreateCmdReqStr.sch_data.dt.hour = DateAndTime.Hour;
                    evtCreateCmdReqStr.sch_data.dt.minute = DateAndTime.Minute;
                    // Enumerations are cast to the unsigned widths of the request struct's fields.
                    evtCreateCmdReqStr.sch_data.dt.eventtype = (ushort)DateAndTime.EventType;
                    evtCreateCmdReqStr.sch_data.dt.eAstronomicalEvent = (ushort)DateAndTime.AstronomicalEvent;
                    evtCreateCmdReqStr.sch_data.dt.houroffset = DateAndTime.HourOffset;
                    evtCreateCmdReqStr.sch_data.dt.minuteoffset = DateAndTime.MinuteOffset;
                    evtCreateCmdReqStr.sch_data.dt.firstdayofweek = (ushort)DateAndTime.FirstDayOfWeek;
                    // Recurrence settings are copied as they are. Only the relative-event ban and
                    // the expiration checks above validate them.
                    evtCreateCmdReqStr.sch_data.recur.Recurrence = (uint)Recurrence.Recurrence;
                    evtCreateCmdReqStr.sch_data.recur.Rate = Recurrence.Rate;
                    evtCreateCmdReqStr.sch_data.recur.RecurrenceDays = (uint)Recurrence.RecurrenceDays;
                    evtCreateCmdReqStr.sch_data.recur.recurrence_month_dates = (uint)Recurrence.RecurrenceMonthDates;
                    evtCreateCmdReqStr.sch_data.recur.RecurrenceDayOfMonth = (uint)(Recurrence.RecurrenceDayOfMonth);
                    evtCreateCmdReqStr.sch_data.recur.RecurrenceMonthOfYear = Recurrence.RecurrenceMonthOfYear;
                    evtCreateCmdReqStr.sch_data.recur.RecurrenceDayOfYear = Recurrence.RecurrenceDayOfYear; 
                    evtCreateCmdReqStr.sch_data.recur.RecurrenceMaxNum = Recurrence.RecurrenceMaxNum;
                    evtCreateCmdReqStr.sch_data.recur.RecurrenceExpYear = Recurrence.RecurrenceExpYear;
                    evtCreateCmdReqStr.sch_data.recur.RecurrenceExpMonth = Recurrence.RecurrenceExpMonth;
                    evtCreateCmdReqStr.sch_data.recur.RecurrenceExpDay = Recurrence.RecurrenceExpDay;
                    evtCreateCmdReqStr.sch_data.recur.RecurrenceExpHour = Recurrence.RecurrenceExpHour;
                    evtCreateCmdReqStr.sch_data.recur.RecurrenceExpMinute = Recurrence.RecurrenceExpMinute;
                    // This carries the caller's timeout or the 23:59 default filled in above.
                    evtCreateCmdReqStr.sch_data.exp.hour = AcknowledgeExpirationTimeout.Hour;
                    evtCreateCmdReqStr.sch_data.exp.minute = AcknowledgeExpirationTimeout.Minute;
                    evtCreateCmdReqStr.sch_data.loc.latitude = Location.Latitude;
                    evtCreateCmdReqStr.sch_data.loc.longtitude = Location.Longitude;
                    // The boolean properties travel as single bytes, 1 for true and 0 for false.
                    evtCreateCmdReqStr.sch_data.persistent = (Persistent) ? (byte)1 : (byte)0;
                    evtCreateCmdReqStr.sch_data.acknowledge = (Acknowledgeable) ? (byte)1 : (byte)0;

                    // The pending entry is registered before the send, under the request's handle
                    // and the CreateEventReply type, so the reply has an entry waiting for it.
                    ScheduledEventInternals.CPendingRequest pr =
                        ScheduledEventInternals.AddToPendingRequestList(evtCreateCmdReqStr.header.message_handle,
                                                                        ScheduledEventInternals.eMessageTypes.CreateEventReply, null);

                    // Pinning keeps the struct's address fixed while the native call reads it
                    // through the pointer. The handle is freed as soon as the call returns.
                    var pinnedobject = GCHandle.Alloc(evtCreateCmdReqStr, GCHandleType.Pinned);
                    var pStruct = pinnedobject.AddrOfPinnedObject();
                    // This code only says whether the request could be sent. The scheduler's real
                    // answer arrives later in the reply message.
                    res =
                        (ScheduledEventCommon.eResultCodes)
                        ScheduledEventInternals.CrestronEventTimerRequest(pStruct,
                                                                          (uint)Marshal.SizeOf(evtCreateCmdReqStr));
                    pinnedobject.Free();

                    if (res == ScheduledEventCommon.eResultCodes.Success)
                    {
                        // This blocks for up to HelperReplyTimeout while still holding
                        // RetrieveEventCriticalSection, so other requests from any event wait
                        // behind it.
                        res = ScheduledEventInternals.WaitForReplyMessage(pr, ScheduledEventInternals.HelperReplyTimeout);
                        if (res == ScheduledEventCommon.eResultCodes.Success)
                        {
                            var evtCreateRplyStr = new ScheduledEventInternals.CREATEEVENT_REPLY_STRUCT();
                            // The raw bytes of the reply are decoded into the create-reply layout
                            // to get the header result and the HashKey.
                            evtCreateRplyStr = (ScheduledEventInternals.CREATEEVENT_REPLY_STRUCT)
                                               ScheduledEventInternals.ByteArrayToStructure
                                                   <ScheduledEventInternals.CREATEEVENT_REPLY_STRUCT>(pr.Message);
                            // Accepting already-defined as well as success means recreating an
                            // event the scheduler already knows still gives this object its key.
                            if (evtCreateRplyStr.header.result_code == FUNC_RESULT_SUCCESS ||
                                evtCreateRplyStr.header.result_code == FUNC_RESULT_ALREADY_DEFINED)
                            {
                                HashKey = evtCreateRplyStr.HashKey;
                            }

                            // For an astronomical event the real local firing time is calculated
                            // and stored, so DateAndTime.Hour and Minute show when it will fire.
                            // The code this calculation returns is replaced just below.
                            if (DateAndTime.EventType == ScheduledEventCommon.eEventType.AstronomicalEvent)
                            {
                                ushort localhour, localminute;
                                res = ScheduledEventCommon.CalculateAstronomicalTime(this, out localhour, out localminute);
                                DateAndTime.Minute = localminute;
                                DateAndTime.Hour = localhour;
                            }
                            // The relative time is set again, adding one minute when the current
                            // second is 30 or more. For example, an offset of 0 h 10 min at
                            // 14:05:40 becomes 0 h 11 min.
                            if (DateAndTime.EventType == ScheduledEventCommon.eEventType.RelativeEvent)
                            {
                                DateAndTime.SetRelativeEventTime((ushort) (DateAndTime.HourOffset),
                                                                 (ushort)
                                                                 (DateAndTime.MinuteOffset + ((CurrentDateTime.Second < 30)? 0 : 1)));
                            }
                            // The method's result is the scheduler's reply code, and the finally
                            // block branches on it.
                            res = (ScheduledEventCommon.eResultCodes)evtCreateRplyStr.header.result_code;
                        }
                        else
                        {
                            ErrorLog.Error("CreateEvent failed error code " + res + "\r\n");
                        }
                    }
                    else
                    {
                        ErrorLog.Error("CreateEvent call failed error code " + res + "\r\n");
                    }
                    // The pending entry is removed whether the reply arrived, timed out or was
                    // never requested because the send failed.
                    ScheduledEventInternals.RemoveFromPendingRequestList(
                        evtCreateCmdReqStr.header.message_handle);
                }
                else
                    res = ScheduledEventCommon.eResultCodes.GroupNameTooLong;
            }
            catch (Exception ex)
            {
                // Any exception becomes GeneralError and is rethrown. The finally block then drops
                // the name from the group and releases the lock.
                res = ScheduledEventCommon.eResultCodes.GeneralError;
                throw ex;
            }

            finally
            {
                // Only Success and AlreadyDefined count as created. Every other result, including
                // codes from validation, goes to the default branch.
                switch (res)
                {
                    case ScheduledEventCommon.eResultCodes.Success:
                    case ScheduledEventCommon.eResultCodes.AlreadyDefined:
                        // From here on the Description, Persistent and Acknowledgeable setters
                        // throw, and Enable sends Register instead of Create.
                        WriteLocked = true;
                        EventState = ScheduledEventCommon.eEventState.Enabled;
                        try
                        {
                            // Each shared table has its own lock, taken only around the table
                            // access and nested inside RetrieveEventCriticalSection.
                            EventGroup.InternalScheduledEventsCriticalSection.Enter();
                            // The constructor already added the name, so the add runs only if a
                            // failed earlier Create removed it.
                            if (EventGroup.InternalScheduledEvents.ContainsKey(Name) == false)
                            {
                                    EventGroup.InternalScheduledEvents.Add(Name, this);
                            }
                        }
                        catch (Exception ex)
                        {
                            res = ScheduledEventCommon.eResultCodes.GeneralError;
                            throw ex;
                        }
                        finally
                        {
                            EventGroup.InternalScheduledEventsCriticalSection.Leave();
                        }

                        try
                        {
                            // HashKey is mapped to this event. If an entry with that key already
                            // exists, the table is left unchanged.
                            ScheduledEventInternals.PendingTimerEventsCriticalSection.Enter();
                            ScheduledEvent Evnt = null;
                            ScheduledEventInternals.PendingTimerEvents.TryGetValue(HashKey, out Evnt);
                            if (Evnt == null)
                                ScheduledEventInternals.PendingTimerEvents.Add(HashKey, this);
                            else
                                Evnt = this;
                        }
                        catch (Exception ex)
                        {
                            res = ScheduledEventCommon.eResultCodes.GeneralError;
                            throw ex;
                        }
                        finally
                        {
                            ScheduledEventInternals.PendingTimerEventsCriticalSection.Leave();
                        }
                        break;

                    default:
                        // When creation fails the name leaves the group's table even though the
                        // object still exists. A later successful Create puts it back.
                        EventGroup.InternalScheduledEvents.Remove(Name);
                        break;
                }
                // The request lock is released last, after both tables are updated.
                ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
            }
            return res;
        }
        #endregion //TimerEventCreate

        #region TimerEventEnable
        /// <summary>
        /// Enable/activate event.
        /// </summary>
        /// <returns>
        /// Returns a ResultCode enumeration, check for success.
        /// </returns>
        public ScheduledEventCommon.eResultCodes Enable()
        {
            ScheduledEventCommon.eResultCodes res = ScheduledEventCommon.eResultCodes.DoesNotHaveCallBack;
            // Without the event's own handler or a valid group callback, nothing is sent and
            // NullReferenceException is thrown.
            if (UserCallBack == null && EventGroup.IsUserCallBackValid() == false)
            {
                throw new NullReferenceException("No valid callback registered");
            }
            else
            {
                // The first Enable, and any Enable after a failed Create, runs Create. Once
                // WriteLocked is set, for example when enabling again after Disable, the stored
                // HashKey is registered again instead.
                if ((WriteLocked == false))
                {
                    res = Create();
                }
                else
                {
                    res = Register();
                }
            }
            return res;
        }
        #endregion

        #region TimerEventDisable
        /// <summary>
        /// Disable event.
        /// </summary>
        /// <returns>
        /// Returns a ResultCode enumeration, check for success.
        /// </returns>
        public ScheduledEventCommon.eResultCodes Disable()
        {
            // Disable only unregisters. WriteLocked stays set, so the next Enable goes through
            // Register and not Create.
            ScheduledEventCommon.eResultCodes res = UnRegister(); ;
            return res;
        }
        #endregion // TimerEventDisable

        #region IComScheduledEvent Members

        /// <summary>
        /// Invokes a callback to the user callback delegate 
        /// </summary>
        /// <param name="Event"> Event object raising the callback</param>
        internal ScheduledEventCommon.eResultCodes OnUserCallBack(ScheduledEvent Event, ScheduledEventCommon.eCallbackReason type)
        {
            // Returns NotFound when the given event has no handler attached. The handler invoked
            // belongs to the Event argument, not necessarily to this instance.
            ScheduledEventCommon.eResultCodes result = ScheduledEventCommon.eResultCodes.NotFound;
            try
            {
                if (Event.UserCallBack != null)
                {
                    Event.UserCallBack(Event, type);
                    result = ScheduledEventCommon.eResultCodes.Success;
                }
            }
            catch (Exception ex)
            {
                // A handler that throws is logged and reported as GeneralError, and the exception
                // does not propagate to the caller.
                result = ScheduledEventCommon.eResultCodes.GeneralError;
                Crestron.Infrastructure.Logger.Exception("OnUserCallBack:", ex);
            }
            return result;
        }

        /// <summary>
        /// Reactivates a created event by sending RegisterEventReq with registered set to 1. The
        /// event is put into PendingTimerEvents before the send and taken out again on any
        /// non-Success result. Success sets EventState to Enabled.
        /// </summary>
        private ScheduledEventCommon.eResultCodes Register()
        {
            ScheduledEventCommon.eResultCodes res = ScheduledEventCommon.eResultCodes.GeneralError;
            try
            {
                // Like Create, this holds the request lock across the send and the wait for the
                // reply.
                ScheduledEventInternals.RetrieveEventCriticalSection.Enter();
                var evtRegisterCmdReqStr = new ScheduledEventInternals.REGISTER_REQ_STRUCT();
                evtRegisterCmdReqStr.header.message_len = (ushort)Marshal.SizeOf(evtRegisterCmdReqStr);
                evtRegisterCmdReqStr.header.message_type = (ushort)ScheduledEventInternals.eMessageTypes.RegisterEventReq;
                evtRegisterCmdReqStr.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();
                // The callback is checked again here as well as in Enable, and the code becomes
                // InvalidValue before throwing. The outer catch then changes it to NotRegistered.
                if (UserCallBack != null || EventGroup.IsUserCallBackValid() == true)
                {
                    evtRegisterCmdReqStr.registered = 0x0001;
                }
                else
                {
                    res = ScheduledEventCommon.eResultCodes.InvalidValue;
                    throw new ArgumentNullException("UserCallBack", "user callback or event group callback is null");
               }

                evtRegisterCmdReqStr.param = 0x00000000;
                // Only the key received from Create passes this check, so this method needs an
                // earlier successful Create.
                if (ScheduledEventCommon.IsHashKeyValid(HashKey) != false)
                {
                    evtRegisterCmdReqStr.HashKey = HashKey;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("HashKey", "Invalid hash key");
                }

                if (EventGroup != null)
                {
                    evtRegisterCmdReqStr.HashKey = HashKey;
                }
                else
                {
                    throw new ArgumentNullException("EventGroup", "null event group");
                }

                ScheduledEventInternals.CPendingRequest pr;

                var pinnedobject = GCHandle.Alloc(evtRegisterCmdReqStr, GCHandleType.Pinned);
                var pStruct = pinnedobject.AddrOfPinnedObject();
                // The pending request and the PendingTimerEvents entry are both in place before
                // the send, so a timer reply arriving straight away can find this event by
                // HashKey.
                try
                {
                    pr = ScheduledEventInternals.AddToPendingRequestList(evtRegisterCmdReqStr.header.message_handle, ScheduledEventInternals.eMessageTypes.RegisterEventReply, null);
                    ScheduledEventInternals.PendingTimerEventsCriticalSection.Enter();
                    ScheduledEvent Evnt = null;
                    ScheduledEventInternals.PendingTimerEvents.TryGetValue(HashKey, out Evnt);
                    if(Evnt == null)
                        ScheduledEventInternals.PendingTimerEvents.Add(HashKey, this);
                    else
                        Evnt = this;
                }
                catch (Exception ex)
                {
                    res = ScheduledEventCommon.eResultCodes.GeneralError;
                    throw ex;
                }
                finally
                {
                    // The table lock is released before the native call, so the send happens while
                    // holding only RetrieveEventCriticalSection.
                    ScheduledEventInternals.PendingTimerEventsCriticalSection.Leave();
                    res = (ScheduledEventCommon.eResultCodes)ScheduledEventInternals.CrestronEventTimerRequest(pStruct, (uint)Marshal.SizeOf(evtRegisterCmdReqStr));
                    pinnedobject.Free();
                }

                // A failed send is logged and skips the wait. Its code stays in res, and the
                // finally block then removes the PendingTimerEvents entry.
                if (res == ScheduledEventCommon.eResultCodes.Success)
                {
                    res = ScheduledEventInternals.WaitForReplyMessage(pr,ScheduledEventInternals.HelperReplyTimeout);
                    if (res == ScheduledEventCommon.eResultCodes.Success)
                    {
                        var evtRegisterRplyStr = new ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT();
                        evtRegisterRplyStr =
                            (ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT)
                            ScheduledEventInternals.ByteArrayToStructure
                                <ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT>(pr.Message);
                        // The register reply has only a header, and its result_code becomes the
                        // method's result.
                        res = (ScheduledEventCommon.eResultCodes)evtRegisterRplyStr.result_code;
                    }
                }
                else
                {
                    ErrorLog.Error("Register call failed error code " + res + "\r\n");
                }

                // The pending request is removed on every path that did not throw.
                ScheduledEventInternals.RemoveFromPendingRequestList(evtRegisterCmdReqStr.header.message_handle);
            }
            catch (Exception ex)
            {
                // Any exception is reported as NotRegistered, which is not Success, so the finally
                // block also removes the PendingTimerEvents entry.
                res = ScheduledEventCommon.eResultCodes.NotRegistered;
                throw ex;
            }

            finally
            {
                // Any non-Success result undoes the PendingTimerEvents entry added before the
                // send. A missing entry is logged and not thrown.
                if (res != ScheduledEventCommon.eResultCodes.Success)
                {
                    try
                    {
                        ScheduledEventInternals.PendingTimerEventsCriticalSection.Enter();
                        if (ScheduledEventInternals.PendingTimerEvents.Remove(HashKey) == false)
                        {
                            ErrorLog.Error("Register: Error could not be removed from the list. \r\n");
                        }
                    }
                    catch (Exception ex)
                    {
                        res = ScheduledEventCommon.eResultCodes.GeneralError;
                        throw ex;
                    }
                    finally
                    {
                        ScheduledEventInternals.PendingTimerEventsCriticalSection.Leave();
                    }
                }
                else
                {
                    // EventState becomes Enabled only after the scheduler has confirmed the
                    // registration.
                    EventState = ScheduledEventCommon.eEventState.Enabled;
                }
                ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
            }
            return res;
        }

        /// <summary>
        /// Sends UnRegisterEventReq with the event's HashKey and removes the key from
        /// PendingTimerEvents only when the scheduler confirms. EventState becomes Disabled on
        /// every path.
        /// </summary>
        private ScheduledEventCommon.eResultCodes UnRegister()
        {
            ScheduledEventCommon.eResultCodes res = ScheduledEventCommon.eResultCodes.GeneralError;
            try
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Enter();
                var evtUnRegisterCmdReqStr = new ScheduledEventInternals.UNREGISTER_REQ_STRUCT();
                evtUnRegisterCmdReqStr.header.message_len = (ushort)Marshal.SizeOf(evtUnRegisterCmdReqStr);
                evtUnRegisterCmdReqStr.header.message_type = (ushort)ScheduledEventInternals.eMessageTypes.UnRegisterEventReq;
                evtUnRegisterCmdReqStr.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();
                evtUnRegisterCmdReqStr.param = 0x00000000;
                // A key that fails IsHashKeyValid throws before anything is sent, but the finally
                // block still sets Disabled and releases the lock.
                if (ScheduledEventCommon.IsHashKeyValid(HashKey) != false)
                {
                    evtUnRegisterCmdReqStr.HashKey = HashKey;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("HashKey", "Invalid hash key");
                }

                if (EventGroup != null)
                {
                    evtUnRegisterCmdReqStr.HashKey = HashKey;
                }
                else
                {
                    throw new ArgumentNullException("EventGroup", "null event group");
                }

                // The reply slot is registered under the UnRegisterEventReply type before the
                // send, as in the other requests.
                var pr =
                    ScheduledEventInternals.AddToPendingRequestList(evtUnRegisterCmdReqStr.header.message_handle,
                                                                    ScheduledEventInternals.eMessageTypes.
                                                                        UnRegisterEventReply, null);
                var pinnedobject = GCHandle.Alloc(evtUnRegisterCmdReqStr, GCHandleType.Pinned);
                var pStruct = pinnedobject.AddrOfPinnedObject();
                res =
                    (ScheduledEventCommon.eResultCodes)
                    ScheduledEventInternals.CrestronEventTimerRequest(pStruct,
                                                                      (uint)
                                                                      Marshal.SizeOf(evtUnRegisterCmdReqStr));
                pinnedobject.Free();

                if (res == ScheduledEventCommon.eResultCodes.Success)
                {
                    // This blocks for up to HelperReplyTimeout while still holding
                    // RetrieveEventCriticalSection.
                    res = ScheduledEventInternals.WaitForReplyMessage(pr,ScheduledEventInternals.HelperReplyTimeout);
                    if (res == ScheduledEventCommon.eResultCodes.Success)
                    {
                        var evtUnRegisterRplyStr = new ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT();
                        evtUnRegisterRplyStr =
                            (ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT)
                            ScheduledEventInternals.ByteArrayToStructure
                                <ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT>(pr.Message);
                        // The reply header's result_code becomes the method's result, and the
                        // table cleanup below depends on it.
                        res = (ScheduledEventCommon.eResultCodes)evtUnRegisterRplyStr.result_code;
                    }
                }
                else
                {
                    ErrorLog.Error("Register call failed error code " + res + "\r\n");
                }

                ScheduledEventInternals.RemoveFromPendingRequestList(
                    evtUnRegisterCmdReqStr.header.message_handle);

                // The event stays in PendingTimerEvents unless the scheduler reports Success, so a
                // failed unregister keeps the key mapped to this event.
                if (res == ScheduledEventCommon.eResultCodes.Success)
                {

                    try
                    {
                        ScheduledEventInternals.PendingTimerEventsCriticalSection.Enter();
                        ScheduledEventInternals.PendingTimerEvents.Remove(HashKey);
                    }
                    catch (Exception ex)
                    {
                        res = ScheduledEventCommon.eResultCodes.GeneralError;
                        throw ex;
                    }
                    finally
                    {
                        ScheduledEventInternals.PendingTimerEventsCriticalSection.Leave();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes GeneralError and is rethrown after the finally block has
                // set Disabled.
                res = ScheduledEventCommon.eResultCodes.GeneralError;
                throw ex;
            }

            finally
            {
                // no particular reason to mark an event as disabled if the bridge or whatever else goes wrong
                // explicitly call the event to be disabled so an application can check if its enabled or not
                EventState = ScheduledEventCommon.eEventState.Disabled;
                ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
            }
            return res;
        }
        #endregion

        #region TimerEventPause/Resume
        /// <summary>
        /// Sends a pause request. PauseResume picks the matching reply type and sets EventState to
        /// Paused when the reply arrives.
        /// </summary>
        public ScheduledEventCommon.eResultCodes Pause()
        {
            return PauseResume(ScheduledEventInternals.eMessageTypes.PauseEventReq);
        }

        /// <summary>
        /// Sends a resume request, which sets EventState to Enabled when the reply arrives.
        /// </summary>
        public ScheduledEventCommon.eResultCodes Resume()
        {
            return PauseResume(ScheduledEventInternals.eMessageTypes.ResumeEventReq);
        }

        /// <summary>
        /// Shared body for Pause and Resume. Any message type other than PauseEventReq is treated
        /// as a resume, with the ResumeEventReply type and the log label "Restore".
        /// </summary>
        private ScheduledEventCommon.eResultCodes PauseResume(ScheduledEventInternals.eMessageTypes outgoing)
        {
            ScheduledEventCommon.eResultCodes res = ScheduledEventCommon.eResultCodes.GeneralError;
            string request = "unknown";
            ScheduledEventInternals.eMessageTypes reply = ScheduledEventInternals.eMessageTypes.NullEvent;
            // A Disabled event, or one in any state other than Enabled or Paused, gets NotActive
            // without taking the lock or sending anything.
            if (EventState != ScheduledEventCommon.eEventState.Enabled && EventState != ScheduledEventCommon.eEventState.Paused)
            {
                return ScheduledEventCommon.eResultCodes.NotActive;
            }

            try
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Enter();
                var evtPauseResumeCmdReqStr = new ScheduledEventInternals.PAUSE_RESUME_REQ_STR();
                // This chooses the reply type to wait for and the label used in the error log.
                if (outgoing == ScheduledEventInternals.eMessageTypes.PauseEventReq)
                {
                    request = "Pause";
                    reply = ScheduledEventInternals.eMessageTypes.PauseEventReply;
                }
                else
                {
                    request = "Restore";
                    reply = ScheduledEventInternals.eMessageTypes.ResumeEventReply;
                }
                evtPauseResumeCmdReqStr.header.message_len = (ushort)Marshal.SizeOf(evtPauseResumeCmdReqStr);
                evtPauseResumeCmdReqStr.header.message_type = (ushort)outgoing;
                evtPauseResumeCmdReqStr.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();

                if (ScheduledEventCommon.IsHashKeyValid(HashKey) != false)
                {
                    evtPauseResumeCmdReqStr.HashKey = HashKey;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("HashKey", "Invalid hash key");
                }

                if (EventGroup != null)
                {
                    evtPauseResumeCmdReqStr.HashKey = HashKey;
                }
                else
                {
                    throw new ArgumentNullException("EventGroup", "Event group is null");
                }

                var pinnedobject = GCHandle.Alloc(evtPauseResumeCmdReqStr, GCHandleType.Pinned);
                var pStruct = pinnedobject.AddrOfPinnedObject();
                // The pending entry is added after pinning and before the send, so the reply has a
                // slot waiting for it.
                var pr = ScheduledEventInternals.AddToPendingRequestList(evtPauseResumeCmdReqStr.header.message_handle, reply,null);
                res = (ScheduledEventCommon.eResultCodes) ScheduledEventInternals.CrestronEventTimerRequest(pStruct, (uint) Marshal.SizeOf(evtPauseResumeCmdReqStr));
                pinnedobject.Free();

                if (res == ScheduledEventCommon.eResultCodes.Success)
                {
                    res = ScheduledEventInternals.WaitForReplyMessage(pr,ScheduledEventInternals.HelperReplyTimeout);
                    if (res == ScheduledEventCommon.eResultCodes.Success)
                    {
                        var tmpRepStr = new ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT();
                        tmpRepStr = (ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT)
                            ScheduledEventInternals.ByteArrayToStructure
                                <ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT>(pr.Message);
                        // EventState changes as soon as a reply is decoded, whatever its result
                        // code. Resuming an event that is already Enabled leaves it Enabled.
                        res = (ScheduledEventCommon.eResultCodes)tmpRepStr.result_code;
                        if (reply == ScheduledEventInternals.eMessageTypes.PauseEventReply)
                        {
                            EventState = ScheduledEventCommon.eEventState.Paused;
                        }
                        else
                        {
                            EventState = ScheduledEventCommon.eEventState.Enabled;
                        }
                    }
                }
                else
                {
                    ErrorLog.Error(request + " call failed error code " + res + "\r\n");
                }
                // The pending request is removed on every path that did not throw.
                ScheduledEventInternals.RemoveFromPendingRequestList(evtPauseResumeCmdReqStr.header.message_handle);
            }
            catch (Exception ex)
            {
                res = ScheduledEventCommon.eResultCodes.GeneralError;
                throw ex;
            }

            finally
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
            }
            return res;
        }
        #endregion

        #region TimerEventSnooze
        /// <summary>
        /// The default snooze length is 9 minutes.
        /// </summary>
        public ScheduledEventCommon.eResultCodes Snooze()
        {
            return Snooze(9);
        }

        /// <summary>
        /// Asks the scheduler to delay the event by the given number of minutes. Unlike the other
        /// requests, this one does not check EventGroup.
        /// </summary>
        public ScheduledEventCommon.eResultCodes Snooze(uint minutes)
        {
            ScheduledEventCommon.eResultCodes res = ScheduledEventCommon.eResultCodes.GeneralError;
            try
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Enter();
                var dStr = new ScheduledEventInternals.SNOOZE_REQ_STRUCT();
                
                dStr.header.message_len = (ushort)Marshal.SizeOf(dStr);
                dStr.header.message_type = (ushort)ScheduledEventInternals.eMessageTypes.SnoozeEventReq;
                dStr.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();
                // The minutes are stored as a byte before the range check. Out-of-range values
                // throw before the struct is sent, so the truncated value never leaves this
                // method.
                dStr.Minutes = (byte)minutes;
                // Accepted values are 1 through MaxSnoozeTime. Zero throws
                // ArgumentOutOfRangeException, and the finally block still releases the lock.
                if(minutes == 0 || minutes > ScheduledEventCommon.MaxSnoozeTime)
                {
                    throw new ArgumentOutOfRangeException("minutes", "Snooze time is out of range, valid range <1.." + ScheduledEventCommon.MaxSnoozeTime + ">");
                }

                if (ScheduledEventCommon.IsHashKeyValid(HashKey) != false)
                {
                    dStr.HashKey = HashKey;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("HashKey", "Invalid hash key or event group");
                }
                var pinnedobject = GCHandle.Alloc(dStr, GCHandleType.Pinned);
                var pStruct = pinnedobject.AddrOfPinnedObject();
                // The reply is expected with the SnoozeEventReply type under this request's
                // handle.
                var pr = ScheduledEventInternals.AddToPendingRequestList(dStr.header.message_handle, ScheduledEventInternals.eMessageTypes.SnoozeEventReply,null);
                res = (ScheduledEventCommon.eResultCodes)ScheduledEventInternals.CrestronEventTimerRequest(pStruct,(uint)Marshal.SizeOf(dStr));
                pinnedobject.Free();

                if (res == ScheduledEventCommon.eResultCodes.Success)
                {
                    res = ScheduledEventInternals.WaitForReplyMessage(pr,ScheduledEventInternals.HelperReplyTimeout);
                    if (res == ScheduledEventCommon.eResultCodes.Success)
                    {
                        var dRStr = new ScheduledEventInternals.SNOOZE_REPLY_STRUCT();
                        dRStr = (ScheduledEventInternals.SNOOZE_REPLY_STRUCT)ScheduledEventInternals.ByteArrayToStructure<ScheduledEventInternals.SNOOZE_REPLY_STRUCT>(pr.Message);
                        // The snooze reply's header result_code becomes the method's result.
                        res = (ScheduledEventCommon.eResultCodes)dRStr.header.result_code;
                    }
                }
                else
                {
                    ErrorLog.Error("Snooze call failed error code " + res + "\r\n");
                }
                // The pending request is removed whether the reply arrived or the send failed.
                ScheduledEventInternals.RemoveFromPendingRequestList(dStr.header.message_handle);
            }
            catch (Exception ex)
            {
                res = ScheduledEventCommon.eResultCodes.GeneralError;
                throw ex;
            }

            finally
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
            }
            return res;
        }
        #endregion //TimerEventSnooze

        #region TimerEventAcknowledge
        /// <summary>
        /// Acknowledges a fired event. When the scheduler confirms and the event does not recur,
        /// the event is also removed from PendingTimerEvents and from the group's table, so it no
        /// longer exists for later lookups. A recurring event stays in both.
        /// </summary>
        public ScheduledEventCommon.eResultCodes Acknowledge()
        {
            ScheduledEventCommon.eResultCodes res = ScheduledEventCommon.eResultCodes.GeneralError;
            try
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Enter();
                var evtAckCmdReqStr = new ScheduledEventInternals.ACKEVENT_REQ_STRUCT();
                evtAckCmdReqStr.header.message_len = (ushort)Marshal.SizeOf(evtAckCmdReqStr);
                evtAckCmdReqStr.header.message_type = (ushort)ScheduledEventInternals.eMessageTypes.AknowledgeEventReq;
                evtAckCmdReqStr.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();
                // Only the key from a successful Create passes this check.
                if (ScheduledEventCommon.IsHashKeyValid(HashKey) != false)
                {
                    evtAckCmdReqStr.HashKey = HashKey;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("HashKey", "Invalid hash key");
                }

                if (EventGroup != null)
                {
                    evtAckCmdReqStr.HashKey = HashKey;
                }
                else
                    throw new ArgumentNullException("EventGroup", "null event group");

                var pinnedobject = GCHandle.Alloc(evtAckCmdReqStr, GCHandleType.Pinned);
                var pStruct = pinnedobject.AddrOfPinnedObject();
                // The reply is expected with the AcknowledgeEventReply type under this request's
                // handle.
                var pr = ScheduledEventInternals.AddToPendingRequestList(evtAckCmdReqStr.header.message_handle,ScheduledEventInternals.eMessageTypes.AcknowledgeEventReply,null);
                res = (ScheduledEventCommon.eResultCodes)ScheduledEventInternals.CrestronEventTimerRequest(pStruct,(uint)Marshal.SizeOf(evtAckCmdReqStr));
                pinnedobject.Free();

                if (res == ScheduledEventCommon.eResultCodes.Success)
                {
                    res = ScheduledEventInternals.WaitForReplyMessage(pr,ScheduledEventInternals.HelperReplyTimeout);
                    if (res == ScheduledEventCommon.eResultCodes.Success)
                    {
                        var evtAckRplyStr = new ScheduledEventInternals.ACKEVENT_REPLY_STRUCT();
                        evtAckRplyStr = (ScheduledEventInternals.ACKEVENT_REPLY_STRUCT)ScheduledEventInternals.ByteArrayToStructure<ScheduledEventInternals.ACKEVENT_REPLY_STRUCT>(pr.Message);
                        res = (ScheduledEventCommon.eResultCodes)evtAckRplyStr.header.result_code;
                        // Cleanup runs only for a confirmed acknowledgement of an event whose
                        // Recurrence is NotSet.
                        if (res == ScheduledEventCommon.eResultCodes.Success && Recurrence.Recurrence == ScheduledEventCommon.eRecurrence.NotSet)
                        {
                            try
                            {
                                ScheduledEventInternals.PendingTimerEventsCriticalSection.Enter();
                                // A missing entry is logged with the event name, and processing
                                // continues.
                                if (ScheduledEventInternals.PendingTimerEvents.Remove(HashKey) == false)
                                {
                                    ErrorLog.Error("AcknowledgeEvent: Error Event " + Name +
                                                    "could not be removed from the list");
                                }
                            }
                            catch (Exception ex)
                            {
                                res = ScheduledEventCommon.eResultCodes.GeneralError;
                                throw ex;
                            }
                            finally
                            {
                                ScheduledEventInternals.PendingTimerEventsCriticalSection.Leave();
                            }

                            // EventGroup is checked for null here, so this removal is skipped only
                            // when there is no group.
                            if (EventGroup != null)
                            {
                                try
                                {
                                    EventGroup.InternalScheduledEventsCriticalSection.Enter();
                                    EventGroup.InternalScheduledEvents.Remove(Name);
                                }
                                catch (Exception ex)
                                {
                                    res = ScheduledEventCommon.eResultCodes.GeneralError;
                                    throw ex;
                                }
                                finally
                                {
                                    EventGroup.InternalScheduledEventsCriticalSection.Leave();
                                }
                            }
                        }
                    }
                }
                else
                {
                    ErrorLog.Error("Acknowledge call failed error code " + res + "\r\n");
                }
                // The pending request is removed even when cleanup happened, before the outer
                // finally releases the lock.
                ScheduledEventInternals.RemoveFromPendingRequestList(evtAckCmdReqStr.header.message_handle);
            }
            catch (Exception ex)
            {
                res = ScheduledEventCommon.eResultCodes.GeneralError;
                throw ex;
            }

            finally
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
            }
            return res;
        }
        #endregion //TimerEventAcknowledge

        #region Constructor/Destructor
        /// <summary>
        /// Checks the name and group, sets defaults, creates the four settings objects with a
        /// back-reference to this event, and finally claims the name in the group's table.
        /// </summary>
        public ScheduledEvent(string EventName, ScheduledEventGroup EventGroupRef)
        {
            if (EventName == null)
            {
                throw new ArgumentNullException("EventName", "Event name is null.");
            }

            if (EventGroupRef == null)
            {
                throw new ArgumentNullException("EventGroupRef", "Event Group reference is null.");
            }

            // Names of 1 to 100 characters pass here, but Create later accepts only names under
            // 100 characters.
            if (EventName.Length > 100 || EventName.Length == 0)
            {
                throw new ArgumentOutOfRangeException("EventName", "Event name length is invalid.");
            }

            if (EventName.Contains("."))
            {
                throw new ArgumentException("Event name should not contain the '.' character.", "EventName");
            }

            // A key of 0 marks an event that has not been created yet. Only the Create reply
            // replaces it.
            HashKey = 0;
            // These go through the guarded setters. WriteLocked still has its default value false
            // at this point, so they do not throw.
            Persistent = false;
            Acknowledgeable = false;
            EventGroup = EventGroupRef;
            UserCallBack = null;
            Name = EventName;
            WriteLocked = false;
            EventState = ScheduledEventCommon.eEventState.Disabled;
            // Each settings object receives this event as its owner.
            DateAndTime = new ScheduledEventDateTime(this);
            Recurrence = new ScheduledEventRecurrence(this);
            AcknowledgeExpirationTimeout = new ScheduledEventAckExpiration(this);
            Location = new ScheduledEventLocation(this);
            try
            {
                EventGroup.InternalScheduledEventsCriticalSection.Enter();
                // A name already in the group's table throws ArgumentException, and the finally
                // block still releases the group lock.
                if (EventGroup.InternalScheduledEvents.ContainsKey(Name) == false)
                {
                    EventGroup.InternalScheduledEvents.Add(Name, this);
                }
                else
                {
                    throw new ArgumentException("Event already exist", "EventName");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                EventGroup.InternalScheduledEventsCriticalSection.Leave();
            }
        }
        /// <summary>
        /// The finalizer calls Dispose(false), which does not touch the group or the scheduler and
        /// only marks the object disposed.
        /// </summary>
        ~ScheduledEvent()
        {
            Dispose(false);
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Calls Dispose(true), which deletes the event through its group, then stops the finalizer
        /// from running later.
        /// </summary>
        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources
            Dispose(true);

            // Tell the garbage collector that the object doesn't require any
            // cleanup when collected since Dispose was called explicitly.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Prevents the managed cleanup from running a second time.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources here
                    try
                    {
                        // A created event is deleted through EventGroup.DeleteEvent, and a failure
                        // is logged and not thrown. An event that was never created only needs its
                        // name removed from the group's table.
                        if (WriteLocked)
                        {
                            var ret = EventGroup.DeleteEvent(this);
                            if (ret != ScheduledEventCommon.eResultCodes.Success)
                                ErrorLog.Error("DeleteEvent failed with '{0}'", ret);
                        }
                        else
                        {
                            try
                            {
                                EventGroup.InternalScheduledEventsCriticalSection.Enter();
                                EventGroup.InternalScheduledEvents.Remove(Name);
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                            finally
                            {
                                EventGroup.InternalScheduledEventsCriticalSection.Leave();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception during cleanup is logged with the event and group names,
                        // so Dispose does not throw.
                        ErrorLog.Exception(string.Format("Error disposing event '{0}' in group '{1}'",Name,EventGroup.Name), ex);
                    }
                }
                // There are no unmanaged resources to release, but
                // if we add them, they need to be released here.
            }
            // The flag is set on both the Dispose and the finalizer paths.
            disposed = true;
        }
        #endregion //IDisposable Members
    }
}
