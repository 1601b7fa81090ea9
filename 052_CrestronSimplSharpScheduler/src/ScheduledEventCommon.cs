/*
 * Holds the scheduler's shared static state and its request and reply exchanges with the event
 * timer helper. Each exchange fills a request struct with its length, type and a fresh handle, and
 * registers a pending request under that handle. It then pins and sends the struct, waits up to
 * HelperReplyTimeout, and decodes the reply bytes. The reply's result code becomes the return
 * value. RetrieveEventCriticalSection serializes these round trips, and walks over events take the
 * group-list lock before each group's lock. Astronomical helpers turn date and location into
 * trigger times, and the enums define result codes, states and recurrence bit fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Crestron.SimplSharp;
using Crestron.SimplSharp.Scheduler.Astronomy;

using Microsoft.Win32;

namespace Crestron.SimplSharp.Scheduler
{
    /// <summary>
    /// The static constructor fills the day maps and the location defaults before any member is
    /// used. ReadConfigurationSettings therefore only replaces values that already hold defaults,
    /// and code that runs without it still sees a full set of defaults.
    /// </summary>
    public static class ScheduledEventCommon
    {
        //Maximum value for the HourOffset.
        internal const int MaxAstronomicalHourOffset = 12;

        //Maximum value for the MinuteOffset.
        internal const int MaxAstronomicalMinuteOffset = 59;

        //Defines Default Latitude for Helper
        private const Double Latitude_Default = 41.0;
        //Defines Default Longitude for Helper
        private const Double Longitude_Default = -73.933333;

        /// <summary>
        /// Stays null until the helper accepts a name through the UserFriendlyName setter; the
        /// getter returns it as it is, null included.
        /// </summary>
        private static string userfriendlyname = null;

        private static Dictionary<System.DayOfWeek, eWeekDays> _SystemDayOfWeekToWeekDays;
        /// <summary>
        /// Built over the private dictionary above in the static constructor, so callers can read
        /// entries but cannot add or change them.
        /// </summary>
        public static ReadOnlyDictionary<System.DayOfWeek, eWeekDays> SystemDayOfWeekToWeekDays;

        private static Dictionary<eWeekDays, System.DayOfWeek> _WeekDaysToSystemDayOfWeek;
        /// <summary>
        /// Reverse of SystemDayOfWeekToWeekDays. Its keys are only the seven single-day flags, so
        /// NotSet, Workdays, Weekends, All, Daily and Onetime have no entry in it.
        /// </summary>
        public static ReadOnlyDictionary<eWeekDays, System.DayOfWeek> WeekDaysToSystemDayOfWeek;

        /// <summary>
        /// Location used by the module for astronomical work. The static constructor seeds it from
        /// the defaults, and ReadConfigurationSettings may replace it with the registry's Latitude
        /// and Longitude values.
        /// </summary>
        internal static Double ComLatitude;
        internal static Double ComLongitude;
        internal static int MaxSnoozeTime;

        public static string UserFriendlyName
        {
            get
            {
                return userfriendlyname;
            }
            // Validation, the helper request and the local rehash happen in that order. Nothing
            // changes locally unless the helper answers Success, and a thrown exception leaves the
            // stored name as it was.
            set
            {
                // Accepts 1 to 21 characters. A null, empty or 22-character name throws here
                // before any helper request is made.
                if ((String.IsNullOrEmpty(value) == true) ||
                    (value.Length > 21))
                {
                    throw new ArgumentOutOfRangeException("UserFriendlyName", "User friendly name length is invalid.");
                }
                else
                {
                    // The helper decides whether the name can be used; only its result code is
                    // looked at here.
                    eResultCodes r = SetFriendlyName(value);
                    // There are three outcomes. Success stores the name and rehashes every event.
                    // NotFound returns quietly and keeps the previous name. Any other code, a
                    // reply timeout included, is raised as an ArgumentException worded as a name
                    // already in use.
                    if (r == eResultCodes.Success)
                    {
                        // Stored before the rehash because GenHashKey receives the new program
                        // name along with the group and event names. Every event's hash key
                        // therefore changes in the same pass.
                        userfriendlyname = value;
                        try
                        {
                            // The group-list lock is always taken before each group's own event
                            // lock. The pause, resume, stop and display walks in this file use the
                            // same order, and any new walk over groups and events should keep it.
                            ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Enter();

                            foreach (KeyValuePair<string, ScheduledEventGroup> groupitem in ScheduledEventInternals.ScheduledEventGroupList)
                            {
                                try
                                {
                                    groupitem.Value.InternalScheduledEventsCriticalSection.Enter();
                                    foreach (KeyValuePair<string, ScheduledEvent> eventitem in groupitem.Value.ScheduledEvents)
                                    {
                                        eventitem.Value.HashKey = ScheduledEventInternals.GenHashKey(userfriendlyname, groupitem.Value.Name, eventitem.Value.Name);
                                    }
                                }
                                catch (Exception e)
                                {
                                    throw e;
                                }
                                finally
                                {
                                    groupitem.Value.InternalScheduledEventsCriticalSection.Leave();
                                }
                            }
                        }
                        catch (Exception e2)
                        {
                            throw e2;
                        }
                        finally
                        {
                            ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Leave();
                        }
                    }
                    else if (r != eResultCodes.NotFound)
                    {
                        // if not found, we can ignore that
                        throw new ArgumentException(String.Format("User friendly name {0} is already in use.", value), "UserFriendlyName");
                    }
                }
            }
        }

  
        /// <summary>
        /// Sends one FriendlyNameChangeReq to the helper and returns either the send or wait
        /// failure code or the result code from the helper's reply. It holds
        /// RetrieveEventCriticalSection for the whole round trip so it does not interleave with the
        /// other helper exchanges here. Any exception is rethrown as a plain Exception that carries
        /// only the original message.
        /// </summary>
        private static unsafe eResultCodes SetFriendlyName(String newName)
        {
            eResultCodes r = eResultCodes.GeneralError;
            try
            {
                // The code set here is replaced with GeneralError by the catch below, which
                // rethrows, so the caller gets an exception rather than this code.
                if ((newName == null) || (newName.Length == 0))
                {
                    r = eResultCodes.ProgramIDTagInvalidLength;
                    throw new ArgumentOutOfRangeException("UserFriendlyName", "User friendly name length is invalid.");
                }
                ScheduledEventInternals.RetrieveEventCriticalSection.Enter();

                ScheduledEventInternals.FRIENDLYNAMECHANGE_REQ_STRUCT friendlynamestr;
                friendlynamestr = new ScheduledEventInternals.FRIENDLYNAMECHANGE_REQ_STRUCT();

                //Set up name change request structure
                friendlynamestr.header.message_len = (UInt16)Marshal.SizeOf(friendlynamestr);
                friendlynamestr.header.message_type = (UInt16)ScheduledEventInternals.eMessageTypes.FriendlyNameChangeReq;
                // Each request takes a new handle. The pending-request entry and the helper's
                // reply are matched to each other through it.
                friendlynamestr.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();

                ScheduledEventInternals.CPendingRequest pendingrequest;

                //Get new Friendly name and check its validity
                int friendlylen;
                // Copies one character per slot. For a 5-character name, slots 0 to 4 hold the
                // text and the terminator lands in slot 5.
                for (friendlylen = 0; (friendlylen < newName.Length); friendlylen++)
                {
                    friendlynamestr.UserProgramIDTag[friendlylen] = newName[friendlylen];
                }
                // At the 21-character maximum the terminator goes into slot 20, so the helper
                // receives the first 20 characters. Shorter names keep their terminator right
                // after their last character.
                if (friendlylen >= 21)
                {
                    // friendly name too long, adjust it
                    friendlylen = 20;
                }
                // terminate the string
                friendlynamestr.UserProgramIDTag[friendlylen] = '\0';

                //Add to pending list.

                pendingrequest = ScheduledEventInternals.AddToPendingRequestList(friendlynamestr.header.message_handle,
                                                                             ScheduledEventInternals.eMessageTypes.FriendlyNameChangeReply, null);

                //Send request to helper
                IntPtr msg1ptr;
                // The struct is pinned so its address stays fixed while CrestronEventTimerRequest
                // reads it. The handle is freed as soon as the call returns.
                GCHandle msg1 = GCHandle.Alloc(friendlynamestr, GCHandleType.Pinned);
                msg1ptr = msg1.AddrOfPinnedObject();
                // The pending entry was registered before this send, so a reply that arrives at
                // once still finds a request waiting for it.
                r = (eResultCodes)ScheduledEventInternals.CrestronEventTimerRequest(msg1ptr, (UInt32)Marshal.SizeOf(friendlynamestr));
                msg1.Free();
                if (r == eResultCodes.Success)
                {
                    // Blocks for up to HelperReplyTimeout, which ReadConfigurationSettings sets to
                    // 5000 when the registry holds no value. If the wait fails, its code is
                    // returned unchanged.
                    r = ScheduledEventInternals.WaitForReplyMessage(pendingrequest, ScheduledEventInternals.HelperReplyTimeout);
                    if (r == eResultCodes.Success)
                    {
                        ScheduledEventInternals.FRIENDLYNAMECHANGE_REPLY_STRUCT friendlynamechange;
                        friendlynamechange = new ScheduledEventInternals.FRIENDLYNAMECHANGE_REPLY_STRUCT();
                        friendlynamechange.header.message_len = 0;
                        // Lays the raw reply bytes over the reply struct. Only the header's result
                        // code is used, so a rejection by the helper surfaces as that code.
                        friendlynamechange = ScheduledEventInternals.ByteArrayToStructure<ScheduledEventInternals.FRIENDLYNAMECHANGE_REPLY_STRUCT>(pendingrequest.Message);
                        r = (eResultCodes)friendlynamechange.header.result_code;
                    }
                }
                else
                {
                    ErrorLog.Error("SetFriendlyName call failed %d \r\n", r);
                }
            }
            catch (Exception e)
            {
                r = eResultCodes.GeneralError;
                throw new Exception("SetFriendlyName: Exception Thrown = (" + e.Message + ")");
            }
            finally
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
            }
            return r;
        }
        

        /// <summary>
        /// Debug aid: logs the group, name, description and hash key of each event waiting on a
        /// timer. The pending-events lock is held so the collection cannot change during the walk.
        /// </summary>
        internal static void DisplayCallBackList()
        {
            try
            {
                ScheduledEventInternals.PendingTimerEventsCriticalSection.Enter();

                foreach (KeyValuePair<uint, ScheduledEvent> kvp in ScheduledEventInternals.PendingTimerEvents)
                {
                    ErrorLog.Notice("CallBack List: " + kvp.Value.EventGroup.Name + "   " + kvp.Value.Name + "  " + kvp.Value.Description + "  hash" + kvp.Value.HashKey);
                }
            }
            finally
            {
                ScheduledEventInternals.PendingTimerEventsCriticalSection.Leave();
            }
        }

        /// <summary>
        /// Logs each outstanding helper request by its handle and the reply type it waits for. An
        /// entry stays listed until RemoveFromPendingRequestList drops it.
        /// </summary>
        internal static void DisplayPacketPendingList()
        {
            try
            {
                ScheduledEventInternals.PendingRequestListCriticalSection.Enter();

                foreach (KeyValuePair<uint, ScheduledEventInternals.CPendingRequest> kvp in ScheduledEventInternals.PendingRequestList)
                {
                    ErrorLog.Notice("Pending List: hnd " + kvp.Key + "  msg reply  " + kvp.Value.MessageType);
                }
            }
            finally
            {
                ScheduledEventInternals.PendingRequestListCriticalSection.Leave();
            }
        }

        /// <summary>
        /// Logs every group's key and name, then the key and name of each event inside it. It takes
        /// the group-list lock first and then each group's lock, the same order used elsewhere in
        /// this file.
        /// </summary>
        internal static void DisplayEventGroupList()
        {
            try
            {
                ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Enter();

                foreach (KeyValuePair<string, ScheduledEventGroup> kvp in ScheduledEventInternals.ScheduledEventGroupList)
                {
                    ErrorLog.Notice("EventGroup List: key <" + kvp.Key + "> name <" + kvp.Value.Name + ">");
                    try
                    {
                        kvp.Value.InternalScheduledEventsCriticalSection.Enter();

                        foreach (KeyValuePair<string, ScheduledEvent> eventjvp in kvp.Value.InternalScheduledEvents)
                        {
                            ErrorLog.Notice("   Event List: key <" + eventjvp.Key + "> name <" + eventjvp.Value.Name + ">");
                        }
                    }
                    finally
                    {
                        kvp.Value.InternalScheduledEventsCriticalSection.Leave();
                    }
                }
            }
            finally
            {
                ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Leave();
            }
        }


        /// <summary>
        /// Only zero is rejected, so any nonzero 32-bit value passes; a key of 1 counts as valid.
        /// </summary>
        internal static bool IsHashKeyValid(UInt32 HashKey)
        {
            // 0 is never a valid hash.  It is reserved to use to indicate when one is not initialized.
            if (HashKey == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Attempts to Get the EventGroup from the List, Will not Fail, but may return Null...
        /// </summary>
        /// <param name="GroupName"></param>
        /// <param name="EventGroup"></param>
        /// <returns>true if GroupName is found, otherwise false</returns>
        public static bool TryGetEventGroup(String GroupName, out ScheduledEventGroup EventGroup)
        {
            // When the group is absent the out value is the default null and false is returned.
            // The lock covers only the lookup, so another thread can remove the returned group
            // from the list afterward.
            bool r = false;
            try
            {
                ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Enter();

                r = ScheduledEventInternals.ScheduledEventGroupList.TryGetValue(GroupName, out EventGroup);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Leave();
            }
            return r;
        }

        /// <summary>
        /// Collects the helper's group names one reply at a time. The first reply's total sizes the
        /// array, and names fill it in order until it is full. For example, a total of 3 gives a
        /// 3-slot array, and the loop stops with Success after the third name. A total of 0 returns
        /// NotFound with a null array. An error part way through returns that error with only the
        /// slots filled so far.
        /// </summary>
        internal static eResultCodes RetrieveEventGroupNames(out String[] EventGroupNames)
        {
            eResultCodes r = eResultCodes.Success;
            try
            {
                // Holds the helper-exchange lock across every per-name request, so no other
                // exchange is interleaved with the index sequence.
                ScheduledEventInternals.RetrieveEventCriticalSection.Enter();

                int totalentrieschecker = 0;
                int entryindex = 0;
                int strindex = 0;

                EventGroupNames = null;

                while (r == eResultCodes.Success)
                {
                    string egroupname;
                    // entryindex is passed by ref, and each reply writes back the index to send
                    // next. The loop therefore follows whatever position the helper reports rather
                    // than counting on its own.
                    r = RetrieveNextEventGroupName(out egroupname, out totalentrieschecker, ref entryindex);
                    if (r != eResultCodes.Success)
                        break;

                    // A reported total of 0 ends the loop with NotFound before any array is
                    // created.
                    if (totalentrieschecker == 0)
                    {
                        r = eResultCodes.NotFound;
                        break;
                    }

                    // The array is sized once from the first reply. Later totals are read but
                    // never resize it.
                    if (EventGroupNames == null)
                    {
                        EventGroupNames = new String[totalentrieschecker];
                    }

                    EventGroupNames[strindex] = egroupname;
                    strindex = strindex + 1;

                    // The loop stops on the count, not on any end marker from the helper.
                    if (EventGroupNames.Length <= strindex)
                    {
                        // Reached the maximum length
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                r = eResultCodes.GeneralError;
                throw e;
            }
            finally
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
            }
            return r;
        }

        /// <summary>
        /// Makes one helper round trip for the group name at entryindex. The outputs start as an
        /// empty string and 0, so they are defined on every failure path. The pending entry is
        /// removed at the end whether or not a reply arrived; an exception is rewrapped with its
        /// message only.
        /// </summary>
        internal static unsafe eResultCodes RetrieveNextEventGroupName(out string EventGroupName, out int totalentries, ref int entryindex)
        {
            eResultCodes r = eResultCodes.GeneralError;
            try
            {
                EventGroupName = string.Empty;
                totalentries = 0;

                ScheduledEventInternals.EVENTGROUPNAME_CMD_REQ_STR retrieveeventgroup;
                retrieveeventgroup = new ScheduledEventInternals.EVENTGROUPNAME_CMD_REQ_STR();

                retrieveeventgroup.header.message_len = (UInt16)Marshal.SizeOf(retrieveeventgroup);
                retrieveeventgroup.header.message_type = (UInt16)ScheduledEventInternals.eMessageTypes.RetrieveEventGroupNamesReq;
                retrieveeventgroup.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();
                // The index travels as a UInt16 and the cast is unchecked, so 65536 would be sent
                // as 0.
                retrieveeventgroup.EventGroupNameIndex = (UInt16)entryindex;

                IntPtr msg1ptr;
                GCHandle msg1 = GCHandle.Alloc(retrieveeventgroup, GCHandleType.Pinned);
                msg1ptr = msg1.AddrOfPinnedObject();

                // Registered before sending, as in SetFriendlyName, so the reply can be matched by
                // its handle.
                ScheduledEventInternals.CPendingRequest r1 = ScheduledEventInternals.AddToPendingRequestList(retrieveeventgroup.header.message_handle, ScheduledEventInternals.eMessageTypes.RetrieveEventGroupNamesReply, null);

                // Sends message_len bytes, which was set above to Marshal.SizeOf of this request.
                r = (eResultCodes)ScheduledEventInternals.CrestronEventTimerRequest(msg1ptr, retrieveeventgroup.header.message_len);
                msg1.Free();
                if (r == eResultCodes.Success)
                {
                    r = ScheduledEventInternals.WaitForReplyMessage(r1, ScheduledEventInternals.HelperReplyTimeout);
                    if (r == eResultCodes.Success)
                    {
                        ScheduledEventInternals.RETREIVEEVENTGROUPNAMES_REPLY_STRUCT reply;
                        reply = new ScheduledEventInternals.RETREIVEEVENTGROUPNAMES_REPLY_STRUCT();

                        reply = ScheduledEventInternals.ByteArrayToStructure<ScheduledEventInternals.RETREIVEEVENTGROUPNAMES_REPLY_STRUCT>(r1.Message);
                        // The name is copied only when the result code is zero. Otherwise
                        // EventGroupName stays empty, while the total and the next index still
                        // take the reply's values.
                        if (reply.header.result_code == 0)
                        {
                            EventGroupName = new string(reply.EventGroupName);
                        }
                        r = (eResultCodes)reply.header.result_code;
                        totalentries = reply.EventGroupNameTotal;
                        entryindex = reply.EventGroupNameIndex;
                    }
                    else
                    {
                        ErrorLog.Error("RetrieveEventGroupNames failed error code " + r + "\r\n");
                    }
                }
                else
                {
                    ErrorLog.Error("RetrieveEventGroupNames call failed " + r + "\r\n");
                }

                ScheduledEventInternals.RemoveFromPendingRequestList(retrieveeventgroup.header.message_handle);
            }
            catch (Exception e)
            {
                r = eResultCodes.GeneralError;
                throw new Exception("RetrieveEventGroupNames: Exception Thrown = (" + e.Message + ")");
            }
            return r;
        }

 
        /// <summary>
        /// Reads Configuration Settings from the Registery and uses them for operation
        /// </summary>
        public static void ReadConfigurationSettings()
        {
            RegistryKey helperkey = null;

            try
            {
                // The path is relative to the local machine hive and is opened read-only. If the
                // key is absent, nothing is changed and the static-constructor defaults stay in
                // effect.
                helperkey = Registry.LocalMachine?.OpenSubKey(@"Crestron\Start\CrestronTimerEventEngine", false);
                if ((helperkey != null))
                {
                    // Each value falls back to the default given here when that named value is
                    // missing, so a partly filled key still sets all six settings. For example,
                    // with no HelperReplyTimeout value the timeout becomes 5000.
                    ScheduledEventInternals.HelperReplyTimeout = Convert.ToUInt32(helperkey.GetValue("HelperReplyTimeout", (UInt32)5000));
                    ComLatitude = Convert.ToDouble(helperkey.GetValue("Latitude", Latitude_Default));
                    ComLongitude = Convert.ToDouble(helperkey.GetValue("Longitude", Longitude_Default));
                    // MaxMessageSize feeds MessageQueForUnmanagedCodeLen with a default of 1024.
                    // The message count defaults to 500 and the callback thread priority to 145.
                    ScheduledEventInternals.MessageQueForUnmanagedCodeLen  = Convert.ToUInt32(helperkey.GetValue("MaxMessageSize", (UInt32)1024));
                    ScheduledEventInternals.MaxNumberOfMessages = Convert.ToUInt32(helperkey.GetValue("MaxNumberOfMessages", (UInt32)500));
                    ScheduledEventInternals.UserCallBackThreadPriority = Convert.ToUInt32(helperkey.GetValue("UserCallBackThreadPriority", (UInt32)145));
                }
            }
            catch (Exception e)
            {
                // A failing conversion stops the sequence at that value. Settings read before it
                // keep their new values, later ones keep their previous values, and the error is
                // only logged.
                ErrorLog.Error("Unable to read event timer helper properties. Exception is " + e.ToString());
            }
            finally
            {
                if (helperkey != null)
                    helperkey.Close();
            }

        }

 
       /// <summary>
       /// Shared body for program stop, pause and resume. It maps the request to the reply type it
       /// waits for and sends one header-only request to the helper. When the reply is a success of
       /// a matching kind, it applies the change to local event states. Every exception, including
       /// one for an unsupported request type, becomes GeneralError instead of being thrown.
       /// </summary>
       private static eResultCodes ProgramStopPauseResumeEvent(ScheduledEventInternals.eMessageTypes eventtype)
        {
            eResultCodes r = eResultCodes.GeneralError;
            ScheduledEventInternals.eMessageTypes senttype = ScheduledEventInternals.eMessageTypes.NullEvent;
            String eventtypestr;

            try
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Enter();

                ScheduledEventInternals.PROGRAM_STOP_PAUSE_RESUME_REQ_STRUCT stopreq;
                stopreq = new ScheduledEventInternals.PROGRAM_STOP_PAUSE_RESUME_REQ_STRUCT();

                // Only the three program-state requests are accepted. Anything else throws, and
                // the catch below turns that into a GeneralError return.
                switch (eventtype)
                {
                    case ScheduledEventInternals.eMessageTypes.ProgramStoppedEventReq:
                        senttype = ScheduledEventInternals.eMessageTypes.ProgramStoppedEventReply;
                        eventtypestr = "ProgramStop";
                        break;
                    case ScheduledEventInternals.eMessageTypes.ProgramPauseEventReq:
                        senttype = ScheduledEventInternals.eMessageTypes.ProgramPauseEventReply;
                        eventtypestr = "ProgramPause";
                        break;
                    case ScheduledEventInternals.eMessageTypes.ProgramResumeEventReq:
                        senttype = ScheduledEventInternals.eMessageTypes.ProgramResumeEventReply;
                        eventtypestr = "ProgramResume";
                        break;
                    default:
                        r = eResultCodes.GeneralError;
                        throw new ArgumentOutOfRangeException("Invalid message exception in " + eventtype);
                }

                stopreq.header.message_len = (UInt16)Marshal.SizeOf(stopreq);
                stopreq.header.message_type = (UInt16)eventtype;
                stopreq.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();

                // Registers the handle together with the reply type chosen above before the
                // request is sent.
                ScheduledEventInternals.CPendingRequest stopreq1 = ScheduledEventInternals.AddToPendingRequestList(stopreq.header.message_handle, senttype, null);

                IntPtr msg1ptr;
                GCHandle msg1 = GCHandle.Alloc(stopreq, GCHandleType.Pinned);
                msg1ptr = msg1.AddrOfPinnedObject();

                //Send Request to helper
                r = (eResultCodes)ScheduledEventInternals.CrestronEventTimerRequest(msg1ptr, (UInt32)Marshal.SizeOf(stopreq));
                msg1.Free();
                if (r == eResultCodes.Success)
                {
                    r = ScheduledEventInternals.WaitForReplyMessage(stopreq1, ScheduledEventInternals.HelperReplyTimeout);
                    if (r == eResultCodes.Success)
                    {
                        ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT eventreply;
                        eventreply = new ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT();

                        // The reply's message_type decides which local update runs; the request
                        // type is not checked again.
                        eventreply = ScheduledEventInternals.ByteArrayToStructure<ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT>(stopreq1.Message);
                        r = (eResultCodes)eventreply.result_code;

                        // Pause moves only Enabled events to Paused. Disabled events stay as they
                        // are, so a later resume leaves them disabled.
                        if (eventreply.message_type == (UInt16)ScheduledEventInternals.eMessageTypes.ProgramPauseEventReply)
                        {
                            //Pause all enabled events
                            if (r == eResultCodes.Success)
                            {
                                // walk all events
                                try
                                {
                                    ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Enter();

                                    foreach (KeyValuePair<string, ScheduledEventGroup> groupitem in ScheduledEventInternals.ScheduledEventGroupList)
                                    {
                                        try
                                        {
                                            groupitem.Value.InternalScheduledEventsCriticalSection.Enter();
                                            foreach (KeyValuePair<string, ScheduledEvent> eventitem in groupitem.Value.ScheduledEvents)
                                            {
                                                if (eventitem.Value.EventState == eEventState.Enabled)
                                                {
                                                    eventitem.Value.EventState = eEventState.Paused;
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            groupitem.Value.InternalScheduledEventsCriticalSection.Leave();
                                        }
                                    }
                                }
                                finally
                                {
                                    ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Leave();
                                }
                            }
                        }
                        else if (eventreply.message_type == (UInt16)ScheduledEventInternals.eMessageTypes.ProgramResumeEventReply)
                        {
                            // resume all events
                            if (r == eResultCodes.Success)
                            {
                                // walk all events
                                try
                                {
                                    ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Enter();

                                    foreach (KeyValuePair<string, ScheduledEventGroup> groupitem in ScheduledEventInternals.ScheduledEventGroupList)
                                    {
                                        try
                                        {
                                            groupitem.Value.InternalScheduledEventsCriticalSection.Enter();
                                            foreach (KeyValuePair<string, ScheduledEvent> eventitem in groupitem.Value.ScheduledEvents)
                                            {
                                                // Resume turns every Paused event back to Enabled,
                                                // whatever paused it. Disabled events are untouched.
                                                if (eventitem.Value.EventState == eEventState.Paused)
                                                {
                                                    eventitem.Value.EventState = eEventState.Enabled;
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            groupitem.Value.InternalScheduledEventsCriticalSection.Leave();
                                        }
                                    }
                                }
                                finally
                                {
                                    ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Leave();
                                }
                            }
                        }

                        // A separate if rather than an else-if, but the three reply types are
                        // distinct values, so at most one of these blocks runs per reply.
                        if (eventreply.message_type == (UInt16)ScheduledEventInternals.eMessageTypes.ProgramStoppedEventReply)
                        {
                            //delete any events not marked as persitant
                            if (r == eResultCodes.Success)
                            {
                                // walk all events
                                try
                                {
                                    ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Enter();

                                    foreach (KeyValuePair<string, ScheduledEventGroup> groupitem in ScheduledEventInternals.ScheduledEventGroupList)
                                    {
                                        try
                                        {
                                            groupitem.Value.InternalScheduledEventsCriticalSection.Enter();
                                            foreach (KeyValuePair<string, ScheduledEvent> eventitem in groupitem.Value.ScheduledEvents)
                                            {
                                                // Events marked Persistent survive a program stop,
                                                // and all others are deleted through their group. A
                                                // delete that throws is skipped, so the walk goes on
                                                // to the next event.
                                                if (eventitem.Value.Persistent == false)
                                                {
                                                    try
                                                    {
                                                        groupitem.Value.DeleteEvent(eventitem.Value);
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            groupitem.Value.InternalScheduledEventsCriticalSection.Leave();
                                        }
                                    }
                                }
                                finally
                                {
                                    ScheduledEventInternals.ScheduledEventGroupListCriticalSection.Leave();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Logged only when the send itself fails. A reply timeout or a rejection by
                    // the helper returns its code without a log line here.
                    ErrorLog.Error(eventtypestr + " call failed error code " + r + "\r\n");
                }
                // Runs on every path that does not throw, so the pending list does not keep this
                // handle.
                ScheduledEventInternals.RemoveFromPendingRequestList(stopreq.header.message_handle);
            }
            catch (Exception)
            {
                r = eResultCodes.GeneralError;
            }
            finally
            {
                ScheduledEventInternals.RetrieveEventCriticalSection.Leave();
            }
            return r;
        }


        /// <summary>
        /// Tells the helper the program stopped. On success, every event not marked Persistent is
        /// deleted locally.
        /// </summary>
        internal static eResultCodes ProgramStopped()
        {
            return ProgramStopPauseResumeEvent(ScheduledEventInternals.eMessageTypes.ProgramStoppedEventReq);
        }

        /// <summary>
        /// Tells the helper the program paused. On success, all Enabled events become Paused.
        /// </summary>
        internal static eResultCodes ProgramPaused()
        {
            return ProgramStopPauseResumeEvent(ScheduledEventInternals.eMessageTypes.ProgramPauseEventReq);
        }

        /// <summary>
        /// Tells the helper the program resumed. On success, all Paused events become Enabled.
        /// </summary>
        internal static eResultCodes ProgramResumed()
        {
            return ProgramStopPauseResumeEvent(ScheduledEventInternals.eMessageTypes.ProgramResumeEventReq);
        }
 
        /// <summary>
        /// Checks to see if an event's astronomical clock calculation is returning a valid result.
        /// This is useful during the development of a program when you might want to be notified
        /// of the invalid time immediately.
        /// </summary>
        /// <param name="AstronomicalEvent"></param>
        /// <returns>true if the event is astronomical and its check succeeds, otherwise false</returns>
        public static bool isAstronomicalEventValid(ScheduledEvent AstronomicalEvent)
        {
            eResultCodes r = eResultCodes.GeneralError;
            bool valid = false;

            // An event that is not astronomical returns false without calling the check.
            if (AstronomicalEvent.DateAndTime.EventType != eEventType.AstronomicalEvent)
            {
                return false;
            }

            // AstroClockCheck receives the event's astronomical type, date, hour and minute
            // offsets, and location, and only its Success code counts as valid.
            try
            {
                //Check AstronomicalEvent to make sure it's in a valid state

                r = ScheduledEventGroup.AstroClockCheck(AstronomicalEvent.DateAndTime.AstronomicalEvent, AstronomicalEvent.DateAndTime.Year, AstronomicalEvent.DateAndTime.Month,
                                                    AstronomicalEvent.DateAndTime.Day, AstronomicalEvent.DateAndTime.HourOffset, AstronomicalEvent.DateAndTime.MinuteOffset,
                                                    AstronomicalEvent.Location.Latitude, AstronomicalEvent.Location.Longitude);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Range errors count as invalid. Other exception types are not caught here and
                // reach the caller.
                return false;
            }

            valid = (r == eResultCodes.Success);
            return valid;
        }


        /// <summary>
        /// Calculates the trigger time for the specified astronomical event at the specified date and location.
        /// 
        /// ScheduledEvent.Aststronomical event specifies which astronomical event to check.
        /// 
        /// ScheduledEvent.Year, Month and Day specify the date to check for.
        /// 
        /// ScheduledEvent.Location.Latitude, Longitude specify the location IN DECIMAL DEGREES [-90,90]
        /// for latitude locate between the equator and the north or south pole.  Most locations will be between 25N and 50N latitudes.
        /// For example: the greater NYC area is roughly 41N.
        /// 
        /// or  [-180, 180) for longitude relative to the prime meridian (at Greenwich) , with negative
        /// numbers to the West and positive to the East.  For example, NYC is at [-74.0, 40.4].
        /// 
        /// The event's hour and minute offsets are added to the calculated time.
        /// </summary>
        /// <param name="AstronomicalEvent">ScheduledEvent to calculate</param>
        /// <param name="triggerHour">out triggerHour</param>
        /// <param name="triggerMinute">out triggerMinute</param>
        /// <returns>Result of the calculation</returns>
        public static eResultCodes CalculateAstronomicalTime(ScheduledEvent AstronomicalEvent, out UInt16 triggerHour, out UInt16 triggerMinute)
        {
            // The outputs start at 0:00 and stay there unless AstroClockCalculation succeeds. A
            // failing calculation returns its code with triggerHour and triggerMinute both 0.
            eResultCodes r = eResultCodes.Success;

            int clocksettriggerHour = 0;
            int clocksettriggerMinute = 0;

            UInt16 dawnHour = 0;
            UInt16 dawnMinute = 0;
            UInt16 duskHour = 0;
            UInt16 duskMinute = 0;

            triggerHour = 0;
            triggerMinute = 0;

            try
            {

                // The calculation fills both a dawn-side and a dusk-side time, and the switch
                // below picks one of them by event type.
                r = ScheduledEventGroup.AstroClockCalculation(AstronomicalEvent.DateAndTime.AstronomicalEvent,
                                                              AstronomicalEvent.DateAndTime.Year, AstronomicalEvent.DateAndTime.Month, AstronomicalEvent.DateAndTime.Day,
                                                              AstronomicalEvent.Location.Latitude, AstronomicalEvent.Location.Longitude,
                                                              ref dawnHour, ref dawnMinute,
                                                              ref duskHour, ref duskMinute);

                if (r == eResultCodes.Success)
                {
                    switch (AstronomicalEvent.DateAndTime.AstronomicalEvent)
                    {
                        case eAstronomicalEvent.AstronomicalDawn:
                        case eAstronomicalEvent.NauticalDawn:
                        case eAstronomicalEvent.CivilDawn:
                        case eAstronomicalEvent.Sunrise:
                        // SolarNoon takes its time from the dawn-side outputs, not the dusk-side
                        // ones.
                        case eAstronomicalEvent.SolarNoon:
                            // Offsets are added here; the minutes carry into hours below.
                            clocksettriggerHour = dawnHour + AstronomicalEvent.DateAndTime.HourOffset;
                            clocksettriggerMinute = dawnMinute + AstronomicalEvent.DateAndTime.MinuteOffset;
                            break;
                        case eAstronomicalEvent.CivilDusk:
                        case eAstronomicalEvent.NauticalDusk:
                        case eAstronomicalEvent.AstronomicalDusk:
                        case eAstronomicalEvent.Sunset:
                            clocksettriggerHour = duskHour + AstronomicalEvent.DateAndTime.HourOffset;
                            clocksettriggerMinute = duskMinute + AstronomicalEvent.DateAndTime.MinuteOffset;
                            break;
                        // NotSet and any unlisted value throw. The catch below passes the
                        // exception on to the caller unchanged.
                        default:
                            throw new ArgumentOutOfRangeException("AstronomicalEvent", "Invalid astronomical event type.");
                    }

                    // The outputs are written only after a supported event type has been matched.
                    // Minutes carry into hours and the time wraps within the day. For example, a
                    // 6:50 result with MinuteOffset 20 gives 7:10, an offset of 12 on an 18:00
                    // result gives 6:00, and MinuteOffset -20 on 0:10 gives 23:50.
                    int minuteOfDay = ((clocksettriggerHour * 60 + clocksettriggerMinute) % 1440 + 1440) % 1440;
                    triggerHour = (UInt16)(minuteOfDay / 60);
                    triggerMinute = (UInt16)(minuteOfDay % 60);
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Rethrown with its original stack; exceptions of other types are not caught here
                // either.
                throw;
            }
            return r;
        }


        /// <summary>
        /// The body is empty, but a call still runs the static constructor first if it has not yet
        /// run, which puts the defaults and day maps in place.
        /// </summary>
        internal static void Initialize()
        {
        }

        /// <summary>
        /// Builds both day maps as one-to-one pairs of the seven days and wraps each in a read-only
        /// view. It then seeds the location from the constants and MaxSnoozeTime with 250. A later
        /// call to ReadConfigurationSettings may overwrite the location.
        /// </summary>
        static ScheduledEventCommon()
        {
            Dictionary<System.DayOfWeek, eWeekDays> SystemDayOfWeekTemp = new Dictionary<System.DayOfWeek, eWeekDays>();
            SystemDayOfWeekTemp.Add(System.DayOfWeek.Sunday, eWeekDays.Sunday);
            SystemDayOfWeekTemp.Add(System.DayOfWeek.Monday, eWeekDays.Monday);
            SystemDayOfWeekTemp.Add(System.DayOfWeek.Tuesday, eWeekDays.Tuesday);
            SystemDayOfWeekTemp.Add(System.DayOfWeek.Wednesday, eWeekDays.Wednesday);
            SystemDayOfWeekTemp.Add(System.DayOfWeek.Thursday, eWeekDays.Thursday);
            SystemDayOfWeekTemp.Add(System.DayOfWeek.Friday, eWeekDays.Friday);
            SystemDayOfWeekTemp.Add(System.DayOfWeek.Saturday, eWeekDays.Saturday);
            _SystemDayOfWeekToWeekDays = SystemDayOfWeekTemp;
            SystemDayOfWeekToWeekDays = new ReadOnlyDictionary<System.DayOfWeek, eWeekDays>(_SystemDayOfWeekToWeekDays);

            Dictionary<eWeekDays, System.DayOfWeek> WeekDaysToSystemDayOfWeekTemp = new Dictionary<eWeekDays, System.DayOfWeek>();
            WeekDaysToSystemDayOfWeekTemp.Add(eWeekDays.Sunday, System.DayOfWeek.Sunday);
            WeekDaysToSystemDayOfWeekTemp.Add(eWeekDays.Monday, System.DayOfWeek.Monday);
            WeekDaysToSystemDayOfWeekTemp.Add(eWeekDays.Tuesday, System.DayOfWeek.Tuesday);
            WeekDaysToSystemDayOfWeekTemp.Add(eWeekDays.Wednesday, System.DayOfWeek.Wednesday);
            WeekDaysToSystemDayOfWeekTemp.Add(eWeekDays.Thursday, System.DayOfWeek.Thursday);
            WeekDaysToSystemDayOfWeekTemp.Add(eWeekDays.Friday, System.DayOfWeek.Friday);
            WeekDaysToSystemDayOfWeekTemp.Add(eWeekDays.Saturday, System.DayOfWeek.Saturday);
            _WeekDaysToSystemDayOfWeek = WeekDaysToSystemDayOfWeekTemp;
            WeekDaysToSystemDayOfWeek = new ReadOnlyDictionary<eWeekDays, System.DayOfWeek>(_WeekDaysToSystemDayOfWeek);

            ComLatitude = Latitude_Default;
            ComLongitude = Longitude_Default;
            MaxSnoozeTime = 250;

        }

        /// <summary>
        /// Helper replies are cast straight into this enum, so a code it does not list, such as -3
        /// or -22, stays an unnamed numeric value. Success is zero, the positive values are
        /// non-error outcomes, and the negative values are failures.
        /// </summary>
        public enum eResultCodes : short
        {
            AlreadyDefined = 2,
            Pending = 1,
            Success = 0,
            GeneralError = -1,
            NotRegistered = -2,
            NotFound = -4,
            NotPaused = -5,
            MemoryAllocError = -6,
            NotActive = -7,
            GroupNameTooLong = -8,
            EventNameTooLong = -9,
            InvalidDateTimeSettings = -10,
            ReplyTimedOut = -11,
            ReplyDoesNotMatch = -12,
            InvalidLength = -13,
            InvalidPointer = -14,
            SaveToFileFailed = -15,
            ReplyMsgNotSent = -16,
            InvalidMsg = -17,
            InvalidIndex = -18,
            InvalidType = -19,
            NotUpdated = -20,
            InvalidValue = -21,
            Expired = -23,
            NotSupported = -24,
            FileDelFailed = -25,
            InvalidAppNum = -26,
            SendQueueUnDef = -27,
            NullMsg = -28,
            SendFailed = -29,
            InitError = -30,
            TimerEngineNotRunning = -31,
            MsgPostFailed = -32,
            TimerNotTriggered = -33,
            AllZeros = -34,
            DoesNotHaveCallBack = -35,
            ProgramIDTagNotFound = -36,
            ProgramIDTagInvalidLength = -37
        }

        /// <summary>
        /// DiscardEvent has no explicit value, so it takes 1, one past NormalEvent's 0. That is the
        /// one number between 0 and 3 that eCallbackReason leaves unused. The other three values,
        /// 0, 2 and 3, equal their callback reasons.
        /// </summary>
        internal enum eAsyncTrigType
        {
            NormalEvent = (int)ScheduledEventCommon.eCallbackReason.NormalExpiration,
            DiscardEvent,
            SnoozeEvent = (int)ScheduledEventCommon.eCallbackReason.SnoozeExpiration,
            ManualEvent = (int)ScheduledEventCommon.eCallbackReason.ManualTrigger
        }

        public enum eAmPm
        {
            AM,
            PM
        }

        /// <summary>
        /// 
        /// Every variant of this list describes one of the events the Astronomical clock will calculate and return
        /// for the event defined at a particular day and longitude/latitude. 
        /// 
        /// </summary>
        public enum eAstronomicalEvent
        {
            /// <summary>
            /// Values 1 to 3 are dusk kinds and 4 to 6 dawn kinds, followed by Sunrise 7, Sunset 8
            /// and SolarNoon 9. CalculateAstronomicalTime groups SolarNoon with the dawn side.
            /// </summary>
            NotSet = 0,
            CivilDusk = 1,
            NauticalDusk,
            AstronomicalDusk,
            AstronomicalDawn,
            NauticalDawn,
            CivilDawn,              //Sun 6 deg below horizon = end of nautical twilight
            Sunrise,                // Daylight - First upper limb visible above the horizon
            Sunset,                 // End of daylight - Last upper limb visible above the horizon      
            SolarNoon
        }


        public enum eEventType
        {
            /// <summary>
            /// Only AstronomicalEvent passes the type test in isAstronomicalEventValid; the other
            /// kinds return false there.
            /// </summary>
            EventNotSet = 0,
            RelativeEvent = 1,
            AbsoluteEvent = 2,
            AstronomicalEvent = 3
        }

        /// <summary>
        /// Days of the week an event can occur on, as a bit field.
        /// SystemDayOfWeekToWeekDays and WeekDaysToSystemDayOfWeek map between these values and System.DayOfWeek.
        /// </summary>
        [Flags]
        public enum eWeekDays
        {
            /// <summary>
            /// The single days take bits 0 to 6, from Sunday to Saturday.
            /// </summary>
            NotSet = 0x00,
            Sunday = 0x01,
            Monday = 0x02,
            Tuesday = 0x04,
            Wednesday = 0x08,
            Thursday = 0x10,
            Friday = 0x20,
            Saturday = 0x40,
            /// <summary>
            /// Monday to Friday: 0x02 + 0x04 + 0x08 + 0x10 + 0x20 = 62.
            /// </summary>
            Workdays = 62,
            /// <summary>
            /// Sunday plus Saturday: 0x01 + 0x40 = 65.
            /// </summary>
            Weekends = 65,
            /// <summary>
            /// All seven day bits together, 0x7F.
            /// </summary>
            All = 127,
            /// <summary>
            /// Daily and Onetime sit above the seven day bits, so All does not include them.
            /// </summary>
            Daily = 0x80,
            Onetime = 0x100
        }

        /// <summary>
        /// 
        /// This enumeration defines the bitfield that corresponds to the date each day that an event should occur on.
        /// So, depending on the month, this could happen between the first and thirty-first day of the month.
        /// 
        /// </summary>
        [Flags]
        public enum eRecurrenceDate
        {
            RecurrenceMonthNotSet = 0,
            /// <summary>
            /// Day n uses bit n, so FirstOfTheMonth is 2 and bit 0 is never a day. The 31st needs
            /// bit 31.
            /// </summary>
            FirstOfTheMonth = 1 << 1,
            SecondOfTheMonth = 1 << 2,
            ThirdOfTheMonth = 1 << 3,
            FourthOfTheMonth = 1 << 4,
            FifthOfTheMonth = 1 << 5,
            SixthOfTheMonth = 1 << 6,
            SeventhOfTheMonth = 1 << 7,
            EighthOfTheMonth = 1 << 8,
            NinthOfTheMonth = 1 << 9,
            TenthOfTheMonth = 1 << 10,
            EleventhOfTheMonth = 1 << 11,
            TwelfthOfTheMonth = 1 << 12,
            ThirteenthOfTheMonth = 1 << 13,
            FourteenthOfTheMonth = 1 << 14,
            FifteenthOfTheMonth = 1 << 15,
            SixteenthOfTheMonth = 1 << 16,
            SeventeenthOfTheMonth = 1 << 17,
            EighteenthOfTheMonth = 1 << 18,
            NineteenthOfTheMonth = 1 << 19,
            TwentiethOfTheMonth = 1 << 20,
            TwentyFirstOfTheMonth = 1 << 21,
            TwentySecondOfTheMonth = 1 << 22,
            TwentyThirdOfTheMonth = 1 << 23,
            TwentyFourthOfTheMonth = 1 << 24,
            TwentyFifthOfTheMonth = 1 << 25,
            TwentySixthOfTheMonth = 1 << 26,
            TwentySeventhOfTheMonth = 1 << 27,
            TwentyEighthOfTheMonth = 1 << 28,
            TwentyNinthOfTheMonth = 1 << 29,
            ThirtiethOfTheMonth = 1 << 30,
            /// <summary>
            /// 1 &lt;&lt; 31 is the sign bit of int, so this member's value is negative, equal to
            /// int.MinValue.
            /// </summary>
            ThirtyFirstOfTheMonth = unchecked((1 << 31))
        }

        /// <summary>
        /// 
        /// This enumeration defines week and day of the month that Events can be set to occur on
        ///
        /// So, for example..."Every Fourth Tuesday"
        ///
        /// </summary>
        public enum eRecurrenceDayOfMonth
        {
            /// <summary>
            /// Seven values per week in Sunday-to-Saturday order, so each value is the week index
            /// times 7 plus the day. ThirdWednesdayOfTheMonth is 2 × 7 + 3 = 17, and the Last block
            /// runs from 28 to 34.
            /// </summary>
            FirstSundayOfTheMonth,
            FirstMondayOfTheMonth,
            FirstTuesdayOfTheMonth,
            FirstWednesdayOfTheMonth,
            FirstThursdayOfTheMonth,
            FirstFridayOfTheMonth,
            FirstSaturdayOfTheMonth,
            SecondSundayOfTheMonth,
            SecondMondayOfTheMonth,
            SecondTuesdayOfTheMonth,
            SecondWednesdayOfTheMonth,
            SecondThursdayOfTheMonth,
            SecondFridayOfTheMonth,
            SecondSaturdayOfTheMonth,
            ThirdSundayOfTheMonth,
            ThirdMondayOfTheMonth,
            ThirdTuesdayOfTheMonth,
            ThirdWednesdayOfTheMonth,
            ThirdThursdayOfTheMonth,
            ThirdFridayOfTheMonth,
            ThirdSaturdayOfTheMonth,
            FourthSundayOfTheMonth,
            FourthMondayOfTheMonth,
            FourthTuesdayOfTheMonth,
            FourthWednesdayOfTheMonth,
            FourthThursdayOfTheMonth,
            FourthFridayOfTheMonth,
            FourthSaturdayOfTheMonth,
            LastSundayOfTheMonth,
            LastMondayOfTheMonth,
            LastTuesdayOfTheMonth,
            LastWednesdayOfTheMonth,
            LastThursdayOfTheMonth,
            LastFridayOfTheMonth,
            LastSaturdayOfTheMonth
        }

        /// <summary>
        /// This enumeration defines the weekday that weekly events should occur on.
        ///
        /// Also, this variable defines the first day of the week on a weekly schedule.
        /// </summary>
        public enum eFirstDayOfWeek
        {
            /// <summary>
            /// Starts at 1, whereas System.DayOfWeek has Sunday 0 and Monday 1, so these values do
            /// not map across by a plain cast.
            /// </summary>
            Sunday = 1,
            Monday = 2
        }

        /// <summary>
        /// This enumeration defines callback reasons... 
        /// </summary>
        public enum eCallbackReason
        {
            /// <summary>
            /// Value 1 is not used here; eAsyncTrigType assigns it to DiscardEvent.
            /// </summary>
            NormalExpiration = 0,
            SnoozeExpiration = 2,
            ManualTrigger = 3
        }

        /// <summary>
        /// This enumeration defines event states of all evetns...
        /// </summary>
        public enum eEventState
        {
            /// <summary>
            /// Program pause and resume only move events between Enabled and Paused; neither ever
            /// changes Disabled.
            /// </summary>
            Enabled = 0,
            Disabled,
            Paused
        }

        /// <summary>
        /// 
        /// This enumeration specifies the frequency for evetns that are supposed to recur...
        /// 
        /// </summary>
        public enum eRecurrence
        {
            NotSet = 0,
            /// <summary>
            /// The Nth kinds are 1 to 4, followed by Daily 5, Weekly 6, Monthly 7 and Yearly 8.
            /// </summary>
            EveryNthDay = 1,
            EveryNthWeek,
            EveryNthMonth,
            EveryNthYear,
            Daily,
            Weekly,
            Monthly,
            Yearly
        }

        /// <summary>
        /// This enumeration is used to limit the frequency of events by their type.
        /// </summary>
        public enum eRecurrenceMaxLimits
        {
            /// <summary>
            /// One upper bound for N per Nth-kind recurrence, for example every 365th day or every
            /// 100th year at most.
            /// </summary>
            MaxRecurrenceNthDay = 365,
            MaxRecurrenceNthWeek = 52,
            MaxRecurrenceNthMonth = 12,
            MaxRecurrenceNthYear = 100,
        }

        /// <summary>
        /// 
        /// This enumeration is used for events that are supposed to happen relative to the time the event is created.
        /// 
        /// These variants define future dates as specific as weekdays or generic as tomorrow...
        /// 
        /// </summary>
        public enum eRelativeDay
        {
            NotSet = 0,
            /// <summary>
            /// Upcoming days run from Monday 1 to Sunday 7, with Tomorrow 8. This order differs
            /// from both System.DayOfWeek and eWeekDays.
            /// </summary>
            UpcomingMonday,
            UpcomingTuesday,
            UpcomingWednesday,
            UpcomingThursday,
            UpcomingFriday,
            UpcomingSaturday,
            UpcomingSunday,
            Tomorrow
        }
    }
}
