/*
 * Manages a named group of scheduled events and keeps it in step with the scheduler, which it
 * talks to through CrestronEventTimerRequest. Most group operations follow the same pattern. They
 * build a request struct, register a pending request under a fresh handle, pin and send the
 * struct, and wait for the matching reply. They then update the group's event dictionary and the
 * shared pending-timer table. A group enters a shared static group list when it is constructed and
 * leaves it on Dispose, after which the group-wide operations throw ObjectDisposedException.
 * Static helpers compute astronomical event times from a date, latitude, longitude and the device
 * time zone, and convert 12-hour clock values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Crestron.Infrastructure;

namespace Crestron.SimplSharp.Scheduler
{
    /// <summary>
    /// Event group class to encapsulate scheduled events to make event management easier.
    /// </summary>
    public class ScheduledEventGroup : IDisposable
    {
        #region Props
        /// <summary>
        /// Delegate for the event group callback method.
        /// </summary>
        /// <param name="SchEvent">Event object that triggered the callback</param>
        /// <param name="type">Return reason (see eCallbackReason)</param>
        public delegate void UserEventGroupCallBack(ScheduledEvent SchEvent, ScheduledEventCommon.eCallbackReason type);
        /// <summary>
        /// Events of this group keyed by event name. The constructor builds it with
        /// OrdinalIgnoreCase, so "Lamp" and "lamp" address the same entry. Every write to it in
        /// this class happens while InternalScheduledEventsCriticalSection is held.
        /// </summary>
        internal Dictionary<String, ScheduledEvent> InternalScheduledEvents;
        /// <summary>
        /// Guards InternalScheduledEvents. Where a method here also needs
        /// ScheduledEventInternals.PendingTimerEventsCriticalSection, it takes that lock first and
        /// releases it last; new code that nests the two should keep the same order.
        /// </summary>
        internal CCriticalSection InternalScheduledEventsCriticalSection;

        /// <summary>
        /// Event group name
        /// </summary>
        public String Name { get; internal set; }

        /// <summary>
        /// Array of events
        /// </summary>
        public ReadOnlyDictionary<String, ScheduledEvent> ScheduledEvents { get; private set; }

        /// <summary>
        /// Callback method that gets triggered whenever an event in an event group
        /// is activated (ie ran).  To trigger the callback event state must be in enabled mode. 
        /// </summary>
        public event UserEventGroupCallBack UserGroupCallBack
        {
            // Synchronized on an instance accessor locks on this object, so concurrent add and
            // remove calls cannot lose a handler while the multicast delegate is being recombined.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                userGroupCallBack += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                userGroupCallBack -= value;
            }
        }

        /// <summary>
        /// True exactly when at least one handler is attached to UserGroupCallBack.
        /// RegisterAllEvents applies the same test and refuses to register a group without one.
        /// </summary>
        internal bool IsUserCallBackValid()
        {
            if (userGroupCallBack == null)
                return false;

            return true;
        }

        /// <summary>
        /// Enable all event within the event group
        /// </summary>
        /// <returns>result of enabling event group (see eResultCodes)</returns>
        public ScheduledEventCommon.eResultCodes EnableAllEvents()
        {
            // A group with no events never enters the loop, so the caller gets NotFound back.
            ScheduledEventCommon.eResultCodes eResult = ScheduledEventCommon.eResultCodes.NotFound;

            if (disposed)
            {
                eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                throw new ObjectDisposedException("Event Group object was disposed and is no longer valid.");
            }

            // Enables each event in turn and returns the code of the last Enable call made.
            // Results Success, Expired return Expired, while Success, Expired, Success return
            // Success.
            foreach (KeyValuePair<String, ScheduledEvent> s in ScheduledEvents)
            {
                eResult = s.Value.Enable();
                if (eResult != ScheduledEventCommon.eResultCodes.Success)
                {
                    // AlreadyDefined and Expired do not stop the walk. Any other failure ends it
                    // at once, that failure is returned, and the remaining events are not touched.
                    if (eResult == ScheduledEventCommon.eResultCodes.AlreadyDefined)
                        continue; // try to continue to enable other events. 
                    else if (eResult == ScheduledEventCommon.eResultCodes.Expired)
                        continue;// try to continue to enable other events.
                    //other errors break out
                    break;
                }
            }

            return eResult;
        }

        /// <summary>
        /// Disable all events within the event group by unregistering them
        /// </summary>
        /// <returns>result of disabling events within event group (see eResultCodes)</returns>
        public ScheduledEventCommon.eResultCodes DisableAllEvents()
        {
            // Disabling is done by unregistering the whole group. On confirmation this also drops
            // its events from the shared pending-timer table and marks each one Disabled. Apart
            // from the ObjectDisposedException raised before any request, failures are logged and
            // returned as GeneralError rather than thrown.
            return UnRegisterAllEvents();
        }


        /// <summary>
        /// Invokes the callback of the group the event belongs to (Event.EventGroup), which need
        /// not be this instance. It returns DoesNotHaveCallBack when no handler is attached and
        /// Success after the handlers return. It returns GeneralError, with the exception logged,
        /// if a handler throws or if Event or its group is null.
        /// </summary>
        internal ScheduledEventCommon.eResultCodes OnUserEventGroupCallBack(ScheduledEvent Event, ScheduledEventCommon.eCallbackReason type)
        {
            ScheduledEventCommon.eResultCodes eResult = ScheduledEventCommon.eResultCodes.DoesNotHaveCallBack;
            try
            {
                if (Event.EventGroup.userGroupCallBack != null)
                {
                    // The multicast delegate runs its handlers synchronously in order, so an
                    // exception from one handler stops the handlers after it and lands in the
                    // catch below.
                    Event.EventGroup.userGroupCallBack(Event, type);
                    eResult = ScheduledEventCommon.eResultCodes.Success;
                }
            }
            catch (Exception ex)
            {
                eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                Logger.Exception("OnUserEventGroupCallBack:", ex);
            }

            return eResult;
        }
        #endregion Props

        #region Methods
        /// <summary>
        /// Registers the group with the scheduler, then adds each of its events to the shared
        /// pending-timer table. The whole exchange runs under RetrieveEventCriticalSection,
        /// serialising it with every other exchange in this class that takes that lock. Any
        /// exception, including the missing-callback case, is rethrown as a plain Exception whose
        /// message embeds the original message.
        /// </summary>
        private ScheduledEventCommon.eResultCodes RegisterAllEvents()
        {
            unsafe
            {
                ScheduledEventCommon.eResultCodes eResult = ScheduledEventCommon.eResultCodes.GeneralError;

                try
                {
                    ScheduledEventInternals.RetrieveEventCriticalSection.Enter();

                    ScheduledEventInternals.REGISTER_EVENTGROUP_REQ_STRUCT _eventstruct = new ScheduledEventInternals.REGISTER_EVENTGROUP_REQ_STRUCT();

                    // The header length is the marshaled size of the request struct, the same
                    // value later passed as the byte count to CrestronEventTimerRequest.
                    _eventstruct.header.message_len = (ushort)Marshal.SizeOf(_eventstruct);
                    _eventstruct.header.message_type = (ushort)ScheduledEventInternals.eMessageTypes.RegisterEventGroupReq;
                    // A fresh handle per request ties the pending-request entry to its reply. The
                    // same handle removes the entry near the end of the try block.
                    _eventstruct.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();
                    // Registration requires a handler. Without one the method throws before
                    // anything is sent, and the outer catch turns the ArgumentNullException into a
                    // generic Exception.
                    if (this.userGroupCallBack != null)
                    {
                        _eventstruct.registered = 1;
                    }
                    else
                    {
                        eResult = ScheduledEventCommon.eResultCodes.InvalidValue;
                        throw new ArgumentNullException("event group callback is null");
                    }
                    _eventstruct.param = 0;

                    int i;

                    // Copies Name character by character into the fixed name buffer, then writes a
                    // terminating '\0' after the last character. For "Lights" the characters fill
                    // indexes 0 to 5 and the terminator goes to index 6.
                    for (i = 0; i < this.Name.Length; i++)
                        _eventstruct.EventGroupName[i] = this.Name[i];

                    // The clamp keeps the terminator index at 99 or below. The constructor already
                    // rejects names of 100 characters or more, so for accepted names the index is
                    // at most 99 anyway.
                    if (i >= 100)
                        i = 99;

                    _eventstruct.EventGroupName[i] = '\0';

                    // The pending entry exists before the request is sent, so it is already in
                    // place whenever the RegisterEventGroupReply for this handle comes back.
                    ScheduledEventInternals.CPendingRequest prq =
                        ScheduledEventInternals.AddToPendingRequestList(_eventstruct.header.message_handle, ScheduledEventInternals.eMessageTypes.RegisterEventGroupReply, null);


                    IntPtr ptr = new IntPtr();
                    // GCHandle.Alloc boxes a copy of the struct and pins it, so every field must
                    // be filled in before this call. The pinned address stays valid until Free,
                    // which runs as soon as the send returns.
                    GCHandle gch = GCHandle.Alloc(_eventstruct, GCHandleType.Pinned);
                    ptr = gch.AddrOfPinnedObject();

                    // The send's own status is cast to a result code. Only Success leads to
                    // waiting for a reply; any other code is logged and returned.
                    eResult = (ScheduledEventCommon.eResultCodes)
                    ScheduledEventInternals.CrestronEventTimerRequest(ptr, (uint)Marshal.SizeOf(_eventstruct));
                    gch.Free();
                    if (eResult == ScheduledEventCommon.eResultCodes.Success)
                    {
                        // Waits up to HelperReplyTimeout for the reply matching the pending entry.
                        // A timeout or other failure becomes the result and skips the local table
                        // update.
                        eResult = ScheduledEventInternals.WaitForReplyMessage(prq, ScheduledEventInternals.HelperReplyTimeout);

                        if (eResult == ScheduledEventCommon.eResultCodes.Success)
                        {
                            ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT reply = new ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT();
                            // The reply bytes are read as a header struct and its result_code
                            // becomes the method's result. A refusal by the scheduler therefore
                            // surfaces here even though the send succeeded.
                            reply = ScheduledEventInternals.ByteArrayToStructure<ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT>(prq.Message);
                            eResult = (ScheduledEventCommon.eResultCodes)reply.result_code;
                        }

                    }
                    else
                    {
                        ErrorLog.Error("Register event group call failed error code " + eResult.ToString() + "\r\n");
                    }
                    // Local bookkeeping happens only after the scheduler has confirmed. The
                    // pending-timer lock is taken before the group lock, matching the other
                    // methods.
                    if (eResult == ScheduledEventCommon.eResultCodes.Success)
                    {
                        try
                        {
                            ScheduledEventInternals.PendingTimerEventsCriticalSection.Enter();
                            this.InternalScheduledEventsCriticalSection.Enter();
                            foreach (KeyValuePair<String, ScheduledEvent> i_key in this.InternalScheduledEvents)
                            {
                                ScheduledEvent SchTemp = null;

                                // An event is added to the shared table under its HashKey only
                                // when that key is not already present there.
                                ScheduledEventInternals.PendingTimerEvents.TryGetValue(i_key.Value.HashKey, out SchTemp);

                                if (SchTemp == null)
                                {
                                    ScheduledEventInternals.PendingTimerEvents.Add(i_key.Value.HashKey, i_key.Value);
                                }
                                else
                                {
                                    SchTemp = i_key.Value;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                            throw ex;
                        }
                        finally
                        {
                            this.InternalScheduledEventsCriticalSection.Leave();
                            ScheduledEventInternals.PendingTimerEventsCriticalSection.Leave();
                        }
                    }
                    ScheduledEventInternals.RemoveFromPendingRequestList(_eventstruct.header.message_handle);
                }
                catch (Exception ex)
                {
                    eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                    throw new Exception("Register event group: Exception Thrown = (" + ex.Message + ")");
                }
                finally
                {
                    // Released in finally so an exception anywhere in the exchange still frees the
                    // shared lock for other group operations.
                    ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
                }

                return eResult;
            }
        }

        /// <summary>
        /// Unregisters the group. On confirmation it removes each of its events from the shared
        /// pending-timer table and sets each one to Disabled. Unlike RegisterAllEvents it does not
        /// rethrow: exceptions inside the exchange are logged through Logger.Exception and
        /// GeneralError is returned. Only the disposed check throws, before the lock is taken.
        /// </summary>
        private ScheduledEventCommon.eResultCodes UnRegisterAllEvents()
        {
            unsafe
            {
                if (disposed)
                {
                    throw new ObjectDisposedException("Event group object was disposed and is no longer valid.");
                }

                ScheduledEventCommon.eResultCodes eResult = ScheduledEventCommon.eResultCodes.GeneralError;

                try
                {
                    ScheduledEventInternals.RetrieveEventCriticalSection.Enter();
                    // Built, sent and awaited exactly like the register request, with the
                    // unregister message and reply types.
                    ScheduledEventInternals.UNREGISTER_EVENTGROUP_REQ_STRUCT _eventstruct = new ScheduledEventInternals.UNREGISTER_EVENTGROUP_REQ_STRUCT();

                    _eventstruct.header.message_len = (ushort)Marshal.SizeOf(_eventstruct);
                    _eventstruct.header.message_type = (ushort)ScheduledEventInternals.eMessageTypes.UnRegisterEventGroupReq;
                    _eventstruct.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();

                    int i;

                    // Same name copy and terminator clamp as in RegisterAllEvents.
                    for (i = 0; i < this.Name.Length; i++)
                        _eventstruct.EventGroupName[i] = this.Name[i];

                    if (i >= 100)
                        i = 99;

                    _eventstruct.EventGroupName[i] = '\0';


                    // This handle is expected to come back as an UnRegisterEventGroupReply.
                    ScheduledEventInternals.CPendingRequest prq =
                        ScheduledEventInternals.AddToPendingRequestList(_eventstruct.header.message_handle, ScheduledEventInternals.eMessageTypes.UnRegisterEventGroupReply, null);

                    IntPtr ptr = new IntPtr();
                    // As above, the struct is boxed and pinned only after all its fields are set.
                    GCHandle gch = GCHandle.Alloc(_eventstruct, GCHandleType.Pinned);
                    ptr = gch.AddrOfPinnedObject();

                    eResult = (ScheduledEventCommon.eResultCodes)
                    ScheduledEventInternals.CrestronEventTimerRequest(ptr, (uint)Marshal.SizeOf(_eventstruct));
                    gch.Free();

                    if (eResult == ScheduledEventCommon.eResultCodes.Success)
                    {
                        eResult = ScheduledEventInternals.WaitForReplyMessage(prq, ScheduledEventInternals.HelperReplyTimeout);
                        if (eResult == ScheduledEventCommon.eResultCodes.Success)
                        {
                            ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT reply = new ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT();
                            reply = ScheduledEventInternals.ByteArrayToStructure<ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT>(prq.Message);
                            eResult = (ScheduledEventCommon.eResultCodes)reply.result_code;
                        }
                    }
                    else
                    {
                        ErrorLog.Error("UnRegister event group call failed error code " + eResult.ToString() + "\r\n");
                    }

                    // Runs only on a confirmed reply. A failed send, a timeout or a refusal leaves
                    // the events' states and the shared table as they were.
                    if (eResult == ScheduledEventCommon.eResultCodes.Success)
                    {
                        try
                        {
                            ScheduledEventInternals.PendingTimerEventsCriticalSection.Enter();
                            this.InternalScheduledEventsCriticalSection.Enter();
                            foreach (KeyValuePair<String, ScheduledEvent> i_key in this.InternalScheduledEvents)
                            {
                                // A hash key missing from the shared table is logged but does not
                                // stop the loop, and the event is still marked Disabled.
                                if (!ScheduledEventInternals.PendingTimerEvents.Remove(i_key.Value.HashKey))
                                {
                                    ErrorLog.Error("UnRegister event group - " + "callback entry removal for msg " + ScheduledEventInternals.eMessageTypes.RegisterEventReply + " failed. \r\n");
                                }
                                i_key.Value.EventState = ScheduledEventCommon.eEventState.Disabled;
                            }

                        }
                        catch (Exception ex)
                        {
                            eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                            throw ex;
                        }
                        finally
                        {
                            this.InternalScheduledEventsCriticalSection.Leave();
                            ScheduledEventInternals.PendingTimerEventsCriticalSection.Leave();
                        }
                    }
                    ScheduledEventInternals.RemoveFromPendingRequestList(_eventstruct.header.message_handle);
                }
                catch (Exception ex)
                {
                    eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                    Logger.Exception("UnregisterAllEvents:", ex);
                }
                finally 
                {
                    ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
                }

                return eResult;
            }
        }

        /// <summary>
        /// Reads the device time zone and hands back the base bias and the standard and daylight
        /// biases through the ref parameters. GMTOffset is set from tz.bias whatever the ID.
        /// StandardOffset and DayLightSaving start at zero and are filled in only for the unknown,
        /// standard and daylight IDs, which also return Success. TIME_ZONE_ID_INVALID or any
        /// unlisted value leaves them at zero and returns GeneralError.
        /// </summary>
        internal static ScheduledEventCommon.eResultCodes GetGMTDayLightSavingStdOffset(ref int GMTOffset, ref int DayLightSaving, ref int StandardOffset)
        {
            ScheduledEventCommon.eResultCodes eResult = ScheduledEventCommon.eResultCodes.GeneralError;
            NativeInterop.TimeZoneInformation tz = new NativeInterop.TimeZoneInformation();

            int result = NativeInterop.CoreDLL.GetTimeZoneInformation(out tz);
            StandardOffset = 0;
            DayLightSaving = 0;

            GMTOffset = tz.bias;
            switch (result)
            {
                case NativeInterop.CoreDLL.TIME_ZONE_ID_INVALID:
                    break;
                // The three recognised IDs are handled identically. Whether the standard or
                // daylight bias applies is decided later by the caller from the requested date,
                // not from this ID.
                case NativeInterop.CoreDLL.TIME_ZONE_ID_UNKNOWN:
                    {
                        StandardOffset = tz.standardBias;
                        DayLightSaving = tz.daylightBias;
                        eResult = ScheduledEventCommon.eResultCodes.Success;
                    }
                    break;
                case NativeInterop.CoreDLL.TIME_ZONE_ID_STANDARD:
                    {
                        StandardOffset = tz.standardBias;
                        DayLightSaving = tz.daylightBias;
                        eResult = ScheduledEventCommon.eResultCodes.Success;
                    }
                    break;
                case NativeInterop.CoreDLL.TIME_ZONE_ID_DAYLIGHT:
                    {
                        StandardOffset = tz.standardBias;
                        DayLightSaving = tz.daylightBias;
                        eResult = ScheduledEventCommon.eResultCodes.Success;
                    }
                    break;
            }

            return eResult;
        }
        /// <summary>
        /// Function to perform floating point modulus,
        /// where dividend may have a fractional part
        /// </summary>
        /// <param name="dividend">dividend</param>
        /// <param name="divisor">divisor</param>
        /// <returns>remainder</returns>
        internal static double FMODRemainder(double dividend, double divisor)
        {
            // Works on absolute values and then restores the dividend's sign, so the remainder
            // always carries the dividend's sign. For -7.5 and 2: 7.5 - 2 × Floor(3.75) = 1.5,
            // negated to -1.5. For 7.5 and -2 the result is 1.5. A zero divisor makes the result
            // NaN.
            double remainder = 0;

            remainder = ((System.Math.Abs(dividend) - System.Math.Abs(divisor) *
                     System.Math.Floor(System.Math.Abs(dividend) / System.Math.Abs(divisor))) * System.Math.Sign(dividend));

            return remainder;
        }


        /// <summary>
        /// Computes the requested astronomical time for the date and location, then adds HourOffset
        /// and MinuteOffset. A calculation result below zero is returned unchanged. An unknown
        /// event type, or a time already reached on a non-server platform, throws
        /// ArgumentOutOfRangeException. Otherwise the calculation's result is returned.
        /// </summary>
        internal static ScheduledEventCommon.eResultCodes AstroClockCheck(
            ScheduledEventCommon.eAstronomicalEvent AstroEvent,
            Int32 Year,
            Int32 Month,
            Int32 Day,
            Int32 HourOffset,
            Int32 MinuteOffset,
            Double Latitude,
            Double Longitude)
        {
            ScheduledEventCommon.eResultCodes eResult = ScheduledEventCommon.eResultCodes.Success;

            UInt16 MorningHour = 0;
            UInt16 MorningMinutes = 0;
            UInt16 NightHour = 0;
            UInt16 NightMinutes = 0;

            eResult = ScheduledEventGroup.AstroClockCalculation(AstroEvent, Year, Month, Day, Latitude, Longitude,
            ref MorningHour, ref MorningMinutes, ref NightHour, ref NightMinutes);

            if (eResult < 0)
            {
                return eResult;
            }

            DateTime DateTimeValue;
            // Dawn events and SolarNoon take the morning time; dusk events and Sunset take the
            // night time. For SolarNoon both times are equal because its span from noon is zero.
            switch (AstroEvent)
            {
                case ScheduledEventCommon.eAstronomicalEvent.AstronomicalDawn:
                case ScheduledEventCommon.eAstronomicalEvent.NauticalDawn:
                case ScheduledEventCommon.eAstronomicalEvent.CivilDawn:
                case ScheduledEventCommon.eAstronomicalEvent.Sunrise:
                case ScheduledEventCommon.eAstronomicalEvent.SolarNoon:
                    DateTimeValue = new DateTime(Year, Month, Day, MorningHour, MorningMinutes, 0);
                    break;
                case ScheduledEventCommon.eAstronomicalEvent.CivilDusk:
                case ScheduledEventCommon.eAstronomicalEvent.NauticalDusk:
                case ScheduledEventCommon.eAstronomicalEvent.AstronomicalDusk:
                case ScheduledEventCommon.eAstronomicalEvent.Sunset:
                    DateTimeValue = new DateTime(Year, Month, Day, NightHour, NightMinutes, 0);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("AstEvent", "Invalid astronomical event type.");
            }
            // Offsets are added after the date and time are built, so they can cross midnight:
            // 18:40 plus 6 hours becomes 00:40 of the next day, and negative offsets move the time
            // earlier.
            DateTimeValue = DateTimeValue.AddHours(HourOffset);
            DateTimeValue = DateTimeValue.AddMinutes(MinuteOffset);

            DateTime t_localTime = CrestronEnvironment.GetLocalTime();
            // The past-time check is skipped on server platforms, where any computed time is
            // accepted.
            if (CrestronEnvironment.DevicePlatform != eDevicePlatform.Server)
            {
                // A time equal to now counts as already reached: CompareTo returns 0 and the
                // method throws.
                if (t_localTime.CompareTo(DateTimeValue) >= 0)
                {
                    eResult = ScheduledEventCommon.eResultCodes.InvalidDateTimeSettings;
                    throw new ArgumentOutOfRangeException("DateTime", "Astronomical event datetime is invalid.");
                }
            }

            return eResult;
        }


        /// <summary>
        /// Calculates Morning and Nightime astronomical event times based on the specified date, GPS coordinates and event type
        /// </summary>
        /// <param name="AstroEvent">Which of the 9 astronomical events to calculate for</param>
        /// <param name="Latitude">Position of location on the earth relative to equator (-ve latitude is southern hemisphere)</param>
        /// <param name="Longitude">Position of location on the earth relative to meridian (-ve longitude is west of the meridian)</param>
        /// <param name="MorningHour">Morning hour (valid only for Astronomical, Civil, Nautical, SunRise and SunSet events)</param>
        /// <param name="MorningMinutes">Morning minutes (valid only for Astronomical, Civil, Nautical, SunRise and SunSet events)</param>
        /// <param name="NightHour">Night hour (valid only for CivilDusk, NauticalDusk, AstronomicalDusk and SunSet events)</param>
        /// <param name="NightMinutes">Night minutes (valid only for CivilDusk, NauticalDusk, AstronomicalDusk and SunSet events)</param>
        /// <returns>Calculation result; see eResultCodes</returns>
        internal static ScheduledEventCommon.eResultCodes AstroClockCalculation(
            ScheduledEventCommon.eAstronomicalEvent AstroEvent,
            Int32 Year,
            Int32 Month,
            Int32 Day,
            Double Latitude,
            Double Longitude,
            ref UInt16 MorningHour,
            ref UInt16 MorningMinutes,
            ref UInt16 NightHour,
            ref UInt16 NightMinutes)
        {
            // Replaced by the time-zone step's result, which is also what the method returns once
            // the four outputs are written.
            ScheduledEventCommon.eResultCodes eResult = ScheduledEventCommon.eResultCodes.GeneralError;


            // using the day within the year from Jan 1. 
            UInt16[] DaysToMonthArray = { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334 };

            // Added to the noon estimate below. On the server path it is local time minus UTC in
            // minutes.
            double TimeZoneOffset = 0;

            int GMTOffset = 0;
            int StandardOffset = 0;
            int DayLightSaving = 0;

            int nDayOfYear;
            double YearLength;

            double Declination = 0;
            double EOT = 0;

            double Lat = Latitude;
            double Lon = Longitude;

            // Day of year from the cumulative days before each month: Month 3, Day 5 gives 59 + 5
            // = 64. Month must lie in 1 to 12, otherwise indexing the array throws.
            int ndoy = Day + DaysToMonthArray[Month - 1];

            // On server platforms the offset comes from TimeZone.CurrentTimeZone for the requested
            // date at the current local hour and minute. A daylight-saving change on that date is
            // therefore reflected: -300 means five hours behind UTC.
            if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
            {
                TimeZone currTimeZone = TimeZone.CurrentTimeZone;

                DateTime t_localTime = CrestronEnvironment.GetLocalTime();
                DateTime t_testTime = new DateTime(Year, Month, Day, t_localTime.Hour, t_localTime.Minute, 0);
                TimeSpan ts = currTimeZone.GetUtcOffset(t_testTime);
                TimeZoneOffset = (double)ts.TotalMinutes;

                eResult = ScheduledEventCommon.eResultCodes.Success;
            }
            else
            {
                // On other platforms a failure reading the time zone ends the calculation early
                // and leaves all four ref outputs unchanged.
                eResult = ScheduledEventGroup.GetGMTDayLightSavingStdOffset(ref GMTOffset, ref DayLightSaving, ref StandardOffset);

                if (eResult != ScheduledEventCommon.eResultCodes.Success)
                    return eResult;

                TimeZoneOffset = GMTOffset;
                DateTime t_localTime = CrestronEnvironment.GetLocalTime();
                // The test time uses the requested date at the current hour, so daylight saving is
                // judged for that date rather than for today.
                DateTime t_testTime = new DateTime(Year, Month, Day, t_localTime.Hour, 0, 0);

                if (t_testTime.IsDaylightSavingTime() == true)
                    TimeZoneOffset += DayLightSaving;
                else
                    TimeZoneOffset += StandardOffset;

                // The summed biases are negated before entering the noon estimate. The server
                // branch uses its offset without negation.
                TimeZoneOffset *= -1;
            }

            // 2024 takes the first branch and 2000 the second, both giving 366 days and a day of
            // year one higher. 1900 and 2023 take neither and give 365.
            if (((Year % 4) == 0) && ((Year % 100) != 0))
            {
                // Leap year is every year evenly divisible by 4 unless the year is also evenly divisible by 100
                ndoy = ndoy + 1;
                YearLength = 366;
            }
            else if (((Year % 4) == 0) && ((Year % 400) == 0))
            {
                // Else leap year is every year evenly divisible by 4 unless the year is
                // evenly divisible by 100 unless the year is evenly divisible by 400
                ndoy = ndoy + 1;
                YearLength = 366;
            }
            else
            {
                YearLength = 365;
            }

            nDayOfYear = ndoy;


            // Declination in Radians - Varies from 0.4-(-0.4) radians.
            double x;
            double ZenAngle;
            double theDob;

            // x places the day in the year as an angle, from near 0 on the first day to near 2π on
            // the last. Day 1 of a 365-day year gives 2π × 0.5 / 365 ≈ 0.0086.
            x = ((2.0 * System.Math.PI) / YearLength)
                * ((double)nDayOfYear - 0.5);

            // EOT and Declination are both trigonometric series in x. EOT shifts TimeOfNoon, while
            // Declination feeds the per-event formula below.
            EOT = 229.18 * (0.000075 + 0.001868 *
                       System.Math.Cos(x) - 0.032077 * System.Math.Sin(x) -
                       0.014615 * System.Math.Cos(2.0 * x) - 0.040849 *
                       System.Math.Sin(2.0 * x));

            Declination = 0.006918 - 0.399912 * System.Math.Cos(x) + 0.070257 * System.Math.Sin(x) -
                  0.006758 * System.Math.Cos(2.0 * x) + 0.000907 * System.Math.Sin(2.0 * x) -
                  0.002697 * System.Math.Cos(3.0 * x) + 0.00148 * System.Math.Sin(3.0 * x);


            double MinutesAfterMidnight = 0;

            // Each dawn and dusk pair uses its own constant in the same formula. Acos of the
            // result is scaled into MinutesAfterMidnight, and the two events of a pair share that
            // value, one side subtracting it from noon and the other adding it. SolarNoon leaves
            // it at zero. Any other event value returns GeneralError before any output is written.
            switch (AstroEvent)
            {
                case ScheduledEventCommon.eAstronomicalEvent.Sunset:
                case ScheduledEventCommon.eAstronomicalEvent.Sunrise:
                    ZenAngle = System.Math.Cos(1.5853349194640092) /
                    (System.Math.Cos(Lat * 0.017453292519943295) * System.Math.Cos(Declination)) -
                         System.Math.Tan(Lat * 0.017453292519943295) * System.Math.Tan(Declination);

                    // Acos yields NaN when ZenAngle lies outside -1 to 1, and that NaN is carried
                    // into the minute calculations below.
                    theDob = System.Math.Acos(ZenAngle);
                    MinutesAfterMidnight = 57.29577951308232 * theDob;
                    break;
                case ScheduledEventCommon.eAstronomicalEvent.CivilDusk:
                case ScheduledEventCommon.eAstronomicalEvent.CivilDawn:
                    ZenAngle = System.Math.Cos(1.6755160819145563) /
                    (System.Math.Cos(Lat * 0.017453292519943295) * System.Math.Cos(Declination)) -
                         System.Math.Tan(Lat * 0.017453292519943295) * System.Math.Tan(Declination);

                    theDob = System.Math.Acos(ZenAngle);
                    MinutesAfterMidnight = 57.29577951308232 * theDob;
                    break;
                case ScheduledEventCommon.eAstronomicalEvent.NauticalDusk:
                case ScheduledEventCommon.eAstronomicalEvent.NauticalDawn:
                    ZenAngle = System.Math.Cos(1.780235837034216) /
                    (System.Math.Cos(Lat * 0.017453292519943295) * System.Math.Cos(Declination)) -
                         System.Math.Tan(Lat * 0.017453292519943295) * System.Math.Tan(Declination);

                    theDob = System.Math.Acos(ZenAngle);
                    MinutesAfterMidnight = 57.29577951308232 * theDob;
                    break;
                case ScheduledEventCommon.eAstronomicalEvent.AstronomicalDusk:
                case ScheduledEventCommon.eAstronomicalEvent.AstronomicalDawn:
                    ZenAngle = System.Math.Cos(1.8849555921538759) /
                    (System.Math.Cos(Lat * 0.017453292519943295) * System.Math.Cos(Declination)) -
                         System.Math.Tan(Lat * 0.017453292519943295) * System.Math.Tan(Declination);

                    theDob = System.Math.Acos(ZenAngle);
                    MinutesAfterMidnight = 57.29577951308232 * theDob;
                    break;
                case ScheduledEventCommon.eAstronomicalEvent.SolarNoon:
                    break;
                default:
                    return ScheduledEventCommon.eResultCodes.GeneralError;
            }

            // TimeOfNoon is in minutes after midnight. With Lon -75, EOT 0 and TimeZoneOffset -300
            // it is 720 + 300 - 0 - 300 = 720, that is 12:00.
            double TimeOfNoon = 720 + (4 * Lon * -1) - EOT
                       + TimeZoneOffset;

            // Morning and night are TimeOfNoon minus and plus four times MinutesAfterMidnight,
            // truncated to whole minutes. With MinutesAfterMidnight 90, morning is 720 - 360 = 360
            // and night is 720 + 360 = 1080.
            int morningMins = (int)(TimeOfNoon - (4 * MinutesAfterMidnight));
            int nightMins = (int)(TimeOfNoon + (4 * MinutesAfterMidnight));

            // Minutes within the hour come from the remainder by 60 and hours from integer
            // division: 1080 gives 18:00 and 1105 gives 18:25.
            int TheMorningMins = (int)FMODRemainder((int)(morningMins * 1), 60);
            int TheNightMins = (int)FMODRemainder((int)(nightMins * 1), 60);

            int morningHrs = morningMins / 60;
            int nightHrs = nightMins / 60;

            // A single 24-hour wrap is applied: a night value of 1500 minutes gives hour 25, which
            // is stored as 1.
            if (morningHrs >= 24)
                morningHrs = morningHrs - 24;
            if (nightHrs >= 24)
                nightHrs = nightHrs - 24;

            // Hours and minutes are narrowed to UInt16 for the caller, whichever event was asked
            // for.
            MorningHour = (UInt16)morningHrs;
            MorningMinutes = (UInt16)TheMorningMins;
            NightHour = (UInt16)nightHrs;
            NightMinutes = (UInt16)TheNightMins;

            return eResult;
        }


        /// <summary>
        /// Converts to 24 hour format
        /// </summary>
        /// <param name="hours">hours</param>
        /// <param name="AmPm">AM or PM</param>
        /// <returns>Returns time in 24hr format</returns>
        internal static UInt16 ConvertTo24HrFormat(UInt16 hours, ScheduledEventCommon.eAmPm AmPm)
        {
            // Only 1 to 12 are accepted; 0 and anything above 12 throw. PM adds 12 except at 12,
            // and AM maps 12 to 0. So 3 PM gives 15, 12 PM gives 12, 12 AM gives 0 and 9 AM gives
            // 9.
            if (hours > 12 || hours == 0)
            {
                throw new ArgumentOutOfRangeException("Hour value is out of range <1..12>");
            }

            if (AmPm == ScheduledEventCommon.eAmPm.PM)
            {
                if (hours < 12)
                    hours = (ushort)(hours + 12);
            }
            else //AM
            {
                if (hours == 12)
                    hours = 0;
            }

            return hours;
        }

        /// <summary>
        /// Delete a specified event (by specific hash key)
        /// </summary>
        /// <param name="sch">Specified event to delete</param>
        /// <returns>Deletion result; see eResultCodes</returns>
        public ScheduledEventCommon.eResultCodes DeleteEvent(ScheduledEvent sch)
        {
            // Deletion goes through the scheduler first. The local tables change only when the
            // reply result is Success or NotFound, so an event the scheduler no longer knows is
            // still cleared locally. Any exception, including one from a null sch, is rethrown as
            // a plain Exception carrying the original message. The disposed check throws before
            // the lock is taken.
            unsafe
            {
                ScheduledEventCommon.eResultCodes eResult = ScheduledEventCommon.eResultCodes.GeneralError;

                if (disposed)
                {
                    throw new ObjectDisposedException("Event group object was disposed and is no longer valid.");
                }

                try
                {
                    ScheduledEventInternals.RetrieveEventCriticalSection.Enter();

                    ScheduledEventInternals.DELETE_REQ_STR delstr = new ScheduledEventInternals.DELETE_REQ_STR();

                    delstr.header.message_len = (ushort)Marshal.SizeOf(delstr);
                    delstr.header.message_type = (ushort)ScheduledEventInternals.eMessageTypes.DeleteEventReq;
                    delstr.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();
                    // The scheduler identifies the event by HashKey, while the group dictionary is
                    // keyed by Name. Both keys are removed below.
                    delstr.HashKey = sch.HashKey;

                    ScheduledEventInternals.CPendingRequest prq =
                        ScheduledEventInternals.AddToPendingRequestList(delstr.header.message_handle, ScheduledEventInternals.eMessageTypes.DeleteEventReply, null);

                    IntPtr ptr = new IntPtr();
                    // Boxed and pinned only after HashKey and the header are set; freed right
                    // after the send.
                    GCHandle gch = GCHandle.Alloc(delstr, GCHandleType.Pinned);
                    ptr = gch.AddrOfPinnedObject();

                    eResult = (ScheduledEventCommon.eResultCodes)
                    ScheduledEventInternals.CrestronEventTimerRequest(ptr, (uint)Marshal.SizeOf(delstr));
                    gch.Free();
                    // Only a successful send leads to waiting for the DeleteEventReply expected
                    // for this handle.
                    if (eResult == ScheduledEventCommon.eResultCodes.Success)
                    {
                        eResult = ScheduledEventInternals.WaitForReplyMessage(prq, ScheduledEventInternals.HelperReplyTimeout);

                        if (eResult == ScheduledEventCommon.eResultCodes.Success)
                        {
                            ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT reply = new ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT();

                            reply = ScheduledEventInternals.ByteArrayToStructure<ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT>(prq.Message);
                            eResult = (ScheduledEventCommon.eResultCodes)reply.result_code;

                            // NotFound is treated as already deleted, so the local cleanup still
                            // runs.
                            if (eResult == ScheduledEventCommon.eResultCodes.Success || eResult == ScheduledEventCommon.eResultCodes.NotFound)
                            {
                                try
                                {
                                    ScheduledEventInternals.PendingTimerEventsCriticalSection.Enter();

                                    // A key missing from the shared table is logged at info level
                                    // only, and the group dictionary removal still runs.
                                    if (!ScheduledEventInternals.PendingTimerEvents.Remove(sch.HashKey))
                                    {
                                        ErrorLog.Info("Delete event error, " + sch.EventGroup.Name + " " + sch.Name + " not found in callback list. ");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                                    throw ex;
                                }
                                finally
                                {
                                    ScheduledEventInternals.PendingTimerEventsCriticalSection.Leave();
                                }

                                // The two locks are taken one after the other and never nested
                                // here, so this method holds at most one of them at a time.
                                try
                                {
                                    this.InternalScheduledEventsCriticalSection.Enter();
                                    if (!this.InternalScheduledEvents.Remove(sch.Name))
                                    {
                                        ErrorLog.Error("Delete event error, " + sch.EventGroup.Name + " " + sch.Name + " could not be removed from the event group list. ");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                                    throw ex;
                                }
                                finally
                                {
                                    this.InternalScheduledEventsCriticalSection.Leave();
                                }
                            }
                        }
                    }
                    else
                    {
                        ErrorLog.Error("Delete call failed error code " + eResult.ToString() + "\r\n");
                    }

                    ScheduledEventInternals.RemoveFromPendingRequestList(delstr.header.message_handle);
                }
                catch (Exception ex)
                {
                    eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                    throw new Exception("DeleteEvent: Exception Thrown = (" + ex.Message + ")");
                }
                finally
                {
                    ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
                }
                return eResult;
            }
        }

        /// <summary>
        /// Retrieve all the events related to the event group
        /// </summary>
        /// <returns>Result of retrieval; see eResultCodes</returns>
        public ScheduledEventCommon.eResultCodes RetrieveAllEvents()
        {
            // Fetches the group's events one at a time from the scheduler and creates or refreshes
            // the matching ScheduledEvent objects. The shared lock is held across the whole loop,
            // so no other exchange in this class that takes it can run between index requests.
            // Exceptions are logged and reported as GeneralError; only the disposed check throws.
            ScheduledEventCommon.eResultCodes eResult = ScheduledEventCommon.eResultCodes.Success;

            if (disposed)
            {
                throw new ObjectDisposedException("Event group object was disposed and is no longer valid.");
            }

            try
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Enter();
                Int32 EntriesFound;
                Int32 TotalEntries = 0;
                // Starts at 0 and is replaced by the index returned in each reply before the next
                // request.
                Int32 EventIndex = 0;
                Int32 EventCount = 0;
                // Stops at the first non-success, or once the number of successful replies reaches
                // the total from the latest reply. With a total of 3, three requests are made and
                // the check 3 > 3 ends the loop.
                do
                {
                    eResult = RetrieveNextEvent(out TotalEntries, ref EventIndex);
                    if (eResult != ScheduledEventCommon.eResultCodes.Success)
                        break;

                    EntriesFound = TotalEntries;
                    EventCount = EventCount + 1;
                } while (EntriesFound > EventCount);

                // An empty group answers the first request with NotFound and leaves TotalEntries
                // at 0, and that case is reported as Success.
                if (TotalEntries == 0 && eResult == ScheduledEventCommon.eResultCodes.NotFound)
                    eResult = ScheduledEventCommon.eResultCodes.Success;
            }
            catch (Exception ex)
            {
                eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                Logger.Exception("RetrieveAllEvents:", ex);
            }
            finally
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
            }

            return eResult;
        }

        /// <summary>
        /// Requests the event at EntryIndex and, on a successful reply, copies its stored settings
        /// into the ScheduledEvent with the same name, creating one if the group has none.
        /// TotalEntries and EntryIndex change only on a successful reply. Any exception is rethrown
        /// wrapped in a plain Exception, which RetrieveAllEvents then logs.
        /// </summary>
        private unsafe ScheduledEventCommon.eResultCodes RetrieveNextEvent(out Int32 TotalEntries, ref Int32 EntryIndex)
        {
            int ReturnCode = 0;
            ScheduledEventCommon.eResultCodes eResult = ScheduledEventCommon.eResultCodes.GeneralError;
            try
            {
                int i;

                ScheduledEventInternals.RETRIEVEEVENT_REQ_STR retreventstr = new ScheduledEventInternals.RETRIEVEEVENT_REQ_STR();

                // The out parameter is set before any other work, so a failed request hands the
                // caller a total of 0.
                TotalEntries = 0;

                retreventstr.header.message_len = (ushort)Marshal.SizeOf(retreventstr);
                retreventstr.header.message_type = (ushort)ScheduledEventInternals.eMessageTypes.RetrieveEventGroupReq;
                retreventstr.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();
                // The running index is narrowed to ushort for the request.
                retreventstr.SchObjIndex = (ushort)EntryIndex;
                retreventstr.EventGroupName[0] = '\0';

                for (i = 0; i < this.Name.Length; i++)
                    retreventstr.EventGroupName[i] = this.Name[i];

                // No clamp is needed here because the constructor keeps Name below 100 characters,
                // so the terminator index is at most 99.
                retreventstr.EventGroupName[i] = '\0';

                ScheduledEventInternals.CPendingRequest prq =
                    ScheduledEventInternals.AddToPendingRequestList(retreventstr.header.message_handle, ScheduledEventInternals.eMessageTypes.RetrieveEventGroupReply, null);


                IntPtr ptr = new IntPtr();
                GCHandle gch = GCHandle.Alloc(retreventstr, GCHandleType.Pinned);
                ptr = gch.AddrOfPinnedObject();

                ReturnCode = ScheduledEventInternals.CrestronEventTimerRequest(ptr, (uint)Marshal.SizeOf(retreventstr));
                gch.Free();
                // Zero means the request was sent. A nonzero code is logged and cast directly to a
                // result code.
                if (ReturnCode == 0)
                {
                    eResult = ScheduledEventInternals.WaitForReplyMessage(prq, ScheduledEventInternals.HelperReplyTimeout);

                    if (eResult == ScheduledEventCommon.eResultCodes.Success)
                    {
                        ScheduledEventInternals.RETREIVEEVENT_REPLY_STRUCT reply = new ScheduledEventInternals.RETREIVEEVENT_REPLY_STRUCT();
                        reply = ScheduledEventInternals.ByteArrayToStructure<ScheduledEventInternals.RETREIVEEVENT_REPLY_STRUCT>(prq.Message);

                        // Only a Success reply updates the event. The reply's result code is
                        // returned either way, and a NotFound here is what RetrieveAllEvents
                        // treats as an empty group.
                        if (reply.header.result_code == (UInt32)ScheduledEventCommon.eResultCodes.Success)
                        {
                            TotalEntries = reply.SchObjTotal;
                            // The index from the reply is what the next call sends.
                            EntryIndex = reply.SchObjIndex;

                            string EventName = new string(reply.schobj.EventName);
                            ScheduledEvent SchObj = null;
                            try
                            {
                                this.InternalScheduledEventsCriticalSection.Enter();

                                // An existing event of the same name is reused under the
                                // case-insensitive lookup, so repeated retrieval refreshes objects
                                // the caller already holds instead of replacing them.
                                if (!this.InternalScheduledEvents.TryGetValue(EventName, out SchObj))
                                {
                                    SchObj = new ScheduledEvent(EventName, this);
                                }
                            }
                            catch (Exception ex)
                            {
                                eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                                throw ex;
                            }
                            finally
                            {
                                this.InternalScheduledEventsCriticalSection.Leave();
                            }


                            // WriteLocked is cleared while the fields below are copied and set
                            // again once they are all written.
                            SchObj.WriteLocked = false;
                            SchObj.Persistent = (reply.schobj.persistent > 0 ? true : false);
                            SchObj.Acknowledgeable = (reply.schobj.acknowledge > 0 ? true : false);

                            SchObj.DateAndTime.Year = reply.schobj.dt.year;
                            SchObj.DateAndTime.Month = reply.schobj.dt.month;
                            SchObj.DateAndTime.Day = reply.schobj.dt.day;
                            SchObj.DateAndTime.Hour = reply.schobj.dt.hour;
                            SchObj.DateAndTime.Minute = reply.schobj.dt.minute;
                            // Numeric reply fields are cast to the matching enums without range
                            // checks, so an unknown value from the scheduler becomes an unnamed
                            // enum value rather than an error.
                            SchObj.DateAndTime.EventType = (ScheduledEventCommon.eEventType)reply.schobj.dt.eventtype;
                            SchObj.DateAndTime.AstronomicalEvent = (ScheduledEventCommon.eAstronomicalEvent)reply.schobj.dt.eAstronomicalEvent;
                            SchObj.DateAndTime.HourOffset = reply.schobj.dt.houroffset;
                            SchObj.DateAndTime.MinuteOffset = reply.schobj.dt.minuteoffset;
                            SchObj.DateAndTime.FirstDayOfWeek = (ScheduledEventCommon.eFirstDayOfWeek)reply.schobj.dt.firstdayofweek;

                            SchObj.Recurrence.Recurrence = (ScheduledEventCommon.eRecurrence)(int)reply.schobj.recur.Recurrence;
                            SchObj.Recurrence.Rate = reply.schobj.recur.Rate;
                            SchObj.Recurrence.RecurrenceDays = (ScheduledEventCommon.eWeekDays)(int)reply.schobj.recur.RecurrenceDays;
                            SchObj.Recurrence.RecurrenceMonthOfYear = reply.schobj.recur.RecurrenceMonthOfYear;
                            SchObj.Recurrence.RecurrenceDayOfYear = reply.schobj.recur.RecurrenceDayOfYear;
                            SchObj.Recurrence.RecurrenceDayOfMonth = (ScheduledEventCommon.eRecurrenceDayOfMonth)(int)reply.schobj.recur.RecurrenceDayOfMonth;
                            SchObj.Recurrence.RecurrenceMonthDates = (ScheduledEventCommon.eRecurrenceDate)(int)reply.schobj.recur.recurrence_month_dates;
                            SchObj.Recurrence.RecurrenceMaxNum = reply.schobj.recur.RecurrenceMaxNum;
                            SchObj.Recurrence.RecurrenceExpYear = reply.schobj.recur.RecurrenceExpYear;
                            SchObj.Recurrence.RecurrenceExpMonth = reply.schobj.recur.RecurrenceExpMonth;
                            SchObj.Recurrence.RecurrenceExpDay = reply.schobj.recur.RecurrenceExpDay;
                            SchObj.Recurrence.RecurrenceExpHour = reply.schobj.recur.RecurrenceExpHour;
                            SchObj.Recurrence.RecurrenceExpMinute = reply.schobj.recur.RecurrenceExpMinute;

                            // The scheduler's HashKey replaces any local one. It is the key used
                            // in the shared pending-timer table and in delete requests.
                            SchObj.HashKey = reply.schobj.HashKey;

                            SchObj.AcknowledgeExpirationTimeout.Hour = reply.schobj.exp.hour;
                            SchObj.AcknowledgeExpirationTimeout.Minute = reply.schobj.exp.minute;

                            SchObj.Location.Latitude = reply.schobj.loc.latitude;
                            SchObj.Location.Longitude = reply.schobj.loc.longtitude;

                            SchObj.Name = new string(reply.schobj.EventName);
                            SchObj.Description = new string(reply.schobj.EventDescription);

                            SchObj.WriteLocked = true;
                        }
                        eResult = (ScheduledEventCommon.eResultCodes)reply.header.result_code;
                    }
                    else
                    {
                        ErrorLog.Error("RetrieveAllEvents failed %d error occurred \r\n", eResult);
                    }
                }
                else
                {
                    ErrorLog.Error("RetrieveAllEvents call failed %d \r\n", ReturnCode);
                    eResult = (ScheduledEventCommon.eResultCodes)ReturnCode;
                }
                ScheduledEventInternals.RemoveFromPendingRequestList(retreventstr.header.message_handle);
            }
            catch (Exception ex)
            {
                eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                throw new Exception("RetrieveAllEvents: Exception Thrown = (" + ex.Message + ")");
            }
            return eResult;
        }

        /// <summary>
        /// Clear the event group -> deletes all events with in the event group.
        /// </summary>
        /// <returns>Clear result; see eResultCodes</returns>
        public ScheduledEventCommon.eResultCodes ClearAllEvents()
        {
            // Deletes every event of the group in the scheduler. On Success or NotFound it also
            // drops the group's events from the shared table and empties the local dictionary.
            return EventGroupAction(ScheduledEventInternals.eMessageTypes.ClearEventGroupReq, false);
        }

        /// <summary>
        /// Pause the event group
        /// </summary>
        /// <returns>result of pauseall; see eResultCodes</returns>
        public ScheduledEventCommon.eResultCodes PauseAllEvents()
        {
            // Once the scheduler confirms, only events currently Enabled are marked Paused.
            return EventGroupAction(ScheduledEventInternals.eMessageTypes.PauseEventGroupReq, false);
        }

        /// <summary>
        /// Resume the entire event group that was previously paused
        /// </summary>
        /// <returns>result of resumeing; see eResultCodes</returns>
        public ScheduledEventCommon.eResultCodes ResumeAllEvents()
        {
            // Once the scheduler confirms, only Paused events return to Enabled; Disabled events
            // stay Disabled.
            return EventGroupAction(ScheduledEventInternals.eMessageTypes.ResumeEventGroupReq, false);
        }

        private ScheduledEventCommon.eResultCodes AcknowledgeAllEvents()
        {
            // Always returns NotSupported without sending any request.
            return ScheduledEventCommon.eResultCodes.NotSupported;
        }

        /// <summary>
        /// Sends one group-wide request named by msgreq and then applies the local state change
        /// chosen by the reply's message type. msgreq also selects the reply type the pending entry
        /// expects and the label used when the send fails. Exceptions are rethrown. A failed send
        /// returns the send code cast to a result code.
        /// </summary>
        private unsafe ScheduledEventCommon.eResultCodes EventGroupAction(ScheduledEventInternals.eMessageTypes msgreq, bool emptyEventGroupnameok)
        {
            ScheduledEventCommon.eResultCodes eResult = ScheduledEventCommon.eResultCodes.GeneralError;
            ScheduledEventInternals.eMessageTypes msgrep = ScheduledEventInternals.eMessageTypes.NullEvent;
            int ReturnCode;


            if (disposed)
            {
                throw new ObjectDisposedException("Event group object was disposed and is no longer valid.");
            }

            try
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Enter();
                ScheduledEventInternals.DELETE_PAUSE_RESUME_BY_EVENTGROUPNAME_REQ_STR debystr = new ScheduledEventInternals.DELETE_PAUSE_RESUME_BY_EVENTGROUPNAME_REQ_STR();

                string msg = "unknown";

                switch (msgreq)
                {
                    case ScheduledEventInternals.eMessageTypes.PauseEventGroupReq:
                        {
                            msg = "PauseAllEvents";
                            msgrep = ScheduledEventInternals.eMessageTypes.PauseEventGroupReply;
                        }
                        break;
                    case ScheduledEventInternals.eMessageTypes.ResumeEventGroupReq:
                        {
                            msg = "ResumeAllEvents";
                            msgrep = ScheduledEventInternals.eMessageTypes.ResumeEventGroupReply;
                        }
                        break;
                    case ScheduledEventInternals.eMessageTypes.ClearEventGroupReq:
                        {
                            msg = "ClearAllEvents";
                            msgrep = ScheduledEventInternals.eMessageTypes.ClearEventGroupReply;
                        }
                        break;
                    // Any other request type keeps msgrep as NullEvent and labels a send failure
                    // with OtherEvents.
                    default:
                        msg = "OtherEvents";
                        break;
                }

                debystr.header.message_len = (ushort)Marshal.SizeOf(debystr);
                debystr.header.message_type = (ushort)msgreq;
                debystr.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();

                // Name is checked for null here. With a null name only the terminator at index 0
                // is written.
                debystr.EventGroupName[0] = '\0';
                int i = 0;
                if (this.Name != null)
                {
                    for (i = 0; i < this.Name.Length; i++)
                        debystr.EventGroupName[i] = this.Name[i];
                }
                debystr.EventGroupName[i] = '\0';

                // The pending entry expects the reply type chosen in the switch above, under this
                // request's handle.
                ScheduledEventInternals.CPendingRequest prq =
                    ScheduledEventInternals.AddToPendingRequestList(debystr.header.message_handle, msgrep, null);


                IntPtr ptr = new IntPtr();
                // Every field, including the name, is set before the struct is boxed and pinned.
                GCHandle gch = GCHandle.Alloc(debystr, GCHandleType.Pinned);
                ptr = gch.AddrOfPinnedObject();

                ReturnCode = ScheduledEventInternals.CrestronEventTimerRequest(ptr, (uint)Marshal.SizeOf(debystr));
                gch.Free();

                if (ReturnCode == 0)
                {
                    // Wait for the reply.
                    eResult = ScheduledEventInternals.WaitForReplyMessage(prq, ScheduledEventInternals.HelperReplyTimeout);
                    if (eResult == ScheduledEventCommon.eResultCodes.Success)
                    {
                        ScheduledEventInternals.DELETE_PAUSE_RESUME_BY_EVENTGROUPNAME_REPLY_STRUCT reply = new ScheduledEventInternals.DELETE_PAUSE_RESUME_BY_EVENTGROUPNAME_REPLY_STRUCT();

                        reply = ScheduledEventInternals.ByteArrayToStructure<ScheduledEventInternals.DELETE_PAUSE_RESUME_BY_EVENTGROUPNAME_REPLY_STRUCT>(prq.Message);

                        // The result comes from the reply before its type is checked. The
                        // follow-up is then chosen by the reply's message_type, not by msgreq, and
                        // an unexpected type overrides the result with InvalidMsg.
                        eResult = (ScheduledEventCommon.eResultCodes)reply.header.result_code;

                        // Lets make sure the reply messge is as expected.  If yes, we go on.
                        switch ((ScheduledEventInternals.eMessageTypes)reply.header.message_type)
                        {
                            case ScheduledEventInternals.eMessageTypes.ClearEventGroupReply:
                                {
                                    // not found is okay
                                    if (eResult == ScheduledEventCommon.eResultCodes.Success || eResult == ScheduledEventCommon.eResultCodes.NotFound)
                                    {
                                        try
                                        {
                                            ScheduledEventInternals.PendingTimerEventsCriticalSection.Enter();
                                            this.InternalScheduledEventsCriticalSection.Enter();

                                            // Remove all from callback table and local list
                                            foreach (KeyValuePair<String, ScheduledEvent> i_key in this.InternalScheduledEvents)
                                            {
                                                // Remove ignores keys already absent. The dictionary
                                                // is cleared only after the loop because it cannot
                                                // be modified while it is being enumerated.
                                                ScheduledEventInternals.PendingTimerEvents.Remove(i_key.Value.HashKey);
                                            }

                                            this.InternalScheduledEvents.Clear();
                                        }
                                        catch (Exception ex)
                                        {
                                            eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                                            throw ex;
                                        }
                                        finally
                                        {
                                            this.InternalScheduledEventsCriticalSection.Leave();
                                            ScheduledEventInternals.PendingTimerEventsCriticalSection.Leave();
                                        }
                                    }
                                }
                                break;
                            case ScheduledEventInternals.eMessageTypes.PauseEventGroupReply:
                                {
                                    if (eResult == ScheduledEventCommon.eResultCodes.Success)
                                    {
                                        try
                                        {
                                            this.InternalScheduledEventsCriticalSection.Enter();
                                            foreach (KeyValuePair<String, ScheduledEvent> i_key in this.InternalScheduledEvents)
                                            {
                                                // Events that are Disabled or already Paused are
                                                // left as they are.
                                                if (i_key.Value.EventState == ScheduledEventCommon.eEventState.Enabled)
                                                {
                                                    i_key.Value.EventState = ScheduledEventCommon.eEventState.Paused;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                                            throw ex;
                                        }
                                        finally
                                        {
                                            this.InternalScheduledEventsCriticalSection.Leave();
                                        }
                                    }
                                }
                                break;
                            case ScheduledEventInternals.eMessageTypes.ResumeEventGroupReply:
                                {
                                    if (eResult == ScheduledEventCommon.eResultCodes.Success)
                                    {
                                        try
                                        {
                                            this.InternalScheduledEventsCriticalSection.Enter();
                                            foreach (KeyValuePair<String, ScheduledEvent> i_key in this.InternalScheduledEvents)
                                            {
                                                if (i_key.Value.EventState == ScheduledEventCommon.eEventState.Paused)
                                                {
                                                    i_key.Value.EventState = ScheduledEventCommon.eEventState.Enabled;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                                            throw ex;
                                        }
                                        finally
                                        {
                                            this.InternalScheduledEventsCriticalSection.Leave();
                                        }
                                    }
                                }
                                break;
                            default:
                                eResult = ScheduledEventCommon.eResultCodes.InvalidMsg;
                                ErrorLog.Error("Unexpected msgtype.\r\n");
                                break;
                        }
                    }
                }
                else
                {
                    ErrorLog.Error(msg + " call failed %d \r\n", ReturnCode);
                    eResult = (ScheduledEventCommon.eResultCodes)ReturnCode;
                }

                ScheduledEventInternals.RemoveFromPendingRequestList(debystr.header.message_handle);
            }
            catch (Exception ex)
            {
                eResult = ScheduledEventCommon.eResultCodes.GeneralError;
                throw ex;
            }
            finally
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
            }

            return eResult;
        }

        #endregion Methods

        #region Cons

        /// <summary>
        /// Constructor for creating a new event group.
        /// </summary>
        /// <param name="EventGroupName">New event group name.</param>
        public ScheduledEventGroup(string EventGroupName)
        {
            // Validation checks null, then a length of 100 or more, then any '.', and each check
            // throws before any shared state is touched. A null name is reported as
            // ArgumentOutOfRangeException.
            if (EventGroupName == null)
            {
                throw new ArgumentOutOfRangeException("EventGroupName", "Event group name is null.");
            }

            if (EventGroupName.Length >= 100)
            {
                throw new ArgumentOutOfRangeException("EventGroupName", "Event group name is too long.");
            }

            if (EventGroupName.Contains("."))
            {
                throw new ArgumentException("Event group name should not contain the '.' character.", "EventGroupName");
            }
            this.userGroupCallBack = null;

            // Both shared initialisers run before the shared group list is used below.
            ScheduledEventCommon.Initialize();
            ScheduledEventInternals.Initialize();

            this.Name = EventGroupName;

            this.InternalScheduledEventsCriticalSection = new CCriticalSection();
            this.InternalScheduledEvents = new Dictionary<String, ScheduledEvent>(StringComparer.OrdinalIgnoreCase);
            // The public ScheduledEvents view is built over the same dictionary instance the class
            // updates.
            this.ScheduledEvents = new ReadOnlyDictionary<String, ScheduledEvent>(this.InternalScheduledEvents);

            try
            {
                ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Enter();

                // A name already in the shared list is rejected with ArgumentException, and the
                // lock is released in finally either way. The rejected object's finalizer only
                // calls Dispose(false), which does no work, so the existing group's entry stays in
                // place.
                if (!ScheduledEventInternals.ScheduledEventGroupList.ContainsKey(this.Name))
                {
                    ScheduledEventInternals.ScheduledEventGroupList.Add(this.Name, this);
                }
                else
                {
                    throw new ArgumentException("Event Group already exist.", "EventGroupName");
                }
            }
            finally
            {
                ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Leave();
            }
        }
        #endregion Cons

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after cleanup stops the finalizer from calling
            // Dispose(false) later.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Checked at the start of the enable, disable, delete, retrieve, clear, pause and resume
        /// operations, which throw ObjectDisposedException once it is set.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Marks the group disposed and removes its Name from the shared group list, freeing that
        /// name for a new group. No request goes to the scheduler and the group's events are left
        /// as they are. A second call, or a call with disposing false, does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // The flag is set before the removal, so the object counts as disposed even if
                    // the removal throws.
                    disposed = true;
                    try
                    {
                        ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Enter();
                        ScheduledEventInternals.ScheduledEventGroupList.Remove(this.Name);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Leave();
                    }
                }
            }
        }

        ~ScheduledEventGroup()
        {
            // Passing false skips all work, since cleanup runs only for an explicit Dispose.
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// Backing delegate for UserGroupCallBack. It is null until a handler is added, and
        /// RegisterAllEvents and OnUserEventGroupCallBack read it directly.
        /// </summary>
        private UserEventGroupCallBack userGroupCallBack;
    }
}
