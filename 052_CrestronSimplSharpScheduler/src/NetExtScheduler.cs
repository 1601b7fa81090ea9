/*
 * Connects managed code to a native timer-event engine through one static class, which the static
 * constructor sets up once. Setup reads the settings, creates the locks, dictionaries and a
 * bounded queue, starts a callback thread, allocates an unmanaged buffer, registers
 * ScheduledEventHandlerfunc with the native init call and then sends a start-up packet. Requests
 * are pinned structs whose header carries a length, a type and a handle from
 * GetCommunicationHandle. A sender registers a CPendingRequest under that handle and waits on its
 * event; the native callback copies each packet out of the shared buffer and either signals the
 * matching waiter or queues trigger packets for the callback thread. When the program stops, a
 * null item ends that thread, the engine is cleaned up, and the buffer and delegate handle are
 * released.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;


namespace Crestron.SimplSharp.Scheduler
{
    /// <summary>
    /// Every member is static; Initialize exists only so callers can force the static constructor
    /// to run before any request is sent.
    /// </summary>
    internal static class ScheduledEventInternals
    {
        #region DLL Imports
        /// <summary>
        /// Hands the engine a callback and the unmanaged buffer it writes packets into. The
        /// callback gets only a byte count, and the packet itself is read from that buffer.
        /// </summary>
        [DllImport("CrestronTimerEventDLL.dll")]
        private static extern int CrestronEventTimerInit(
            [MarshalAs(UnmanagedType.FunctionPtr)]   ScheduledEventHandler pCallBack,
            [In][Out]  System.IntPtr   pQueue, UInt32  QueueLen, UInt32  AppNum);
        [DllImport("CrestronTimerEventDLL.dll")]
        private static extern int CrestronEventTimerCleanup();
        /// <summary>
        /// Sends one packet of PacketLen bytes. StartUpEvent casts the int result straight to
        /// eResultCodes and treats anything but Success as failure.
        /// </summary>
        [DllImport("CrestronTimerEventDLL.dll")]
        public static extern int CrestronEventTimerRequest(IntPtr Packet, uint PacketLen);
        #endregion // DLL Imports

        #region Constants

        const string nativeLibName = "CrestronTimerEventDLL.dll";

        /// <summary>
        /// These tunables start from their _Default constants but are not const, so they can change
        /// at run time. The static constructor reads MaxNumberOfMessages and
        /// MessageQueForUnmanagedCodeLen only after ReadConfigurationSettings has run.
        /// </summary>
        public static uint HelperReplyTimeout = HelperReplyTimeout_Default;
        public const uint HelperReplyTimeout_Default = 5000;
        /// <summary>
        /// Lengths are counted in chars of the fixed char buffers, with one slot kept for the
        /// terminating null. StartUpEvent, for example, keeps at most 20 of the 21 ProgramIDTag
        /// chars.
        /// </summary>
        public const int MaxEventGroupNameLen = 100;
        public const int MaxEventNameLen = 100;
        public const int MaxEventDescriptionMaxLen = 128;
        public const int MaxProgramIdTagLabelLen = 21;

        /// <summary>
        /// Size in bytes of the unmanaged buffer allocated in the static constructor and passed to
        /// the engine as QueueLen.
        /// </summary>
        public static uint MessageQueForUnmanagedCodeLen = MaxMessageQueForUnmanagedCodeSize_Default;
        public const uint MaxMessageQueForUnmanagedCodeSize_Default = 1024;
        /// <summary>
        /// Capacity of UserCallBackMessageQueue, the queue of trigger packets waiting for the
        /// callback thread.
        /// </summary>
        public static uint MaxNumberOfMessages = MaxNumberOfMessages_Default;
        public const uint MaxNumberOfMessages_Default = 500;
        /// <summary>
        /// Priority of the callback thread. On Unix the thread sets it on itself; elsewhere the
        /// static constructor sets it before the thread starts.
        /// </summary>
        public static uint UserCallBackThreadPriority = UserCallBackThreadPriority_Default;
        public const uint UserCallBackThreadPriority_Default = 145;

        /// <summary>
        /// The platform is checked once and cached, because both the thread setup and the thread
        /// body branch on it.
        /// </summary>
        private static readonly bool _isUnix = Environment.OSVersion.Platform == PlatformID.Unix;
        private static bool IsUnix
        {
            get
            {
                return _isUnix;
            }
        }
        #endregion //Constants
        
        #region eRequestTypes

        /// <summary>
        /// Each reply code is its request code plus 0x63, so CreateEventReq 0x01 pairs with
        /// CreateEventReply 0x64 and FriendlyNameChangeReq 0x15 with 0x78. TriggerEvent is
        /// unsolicited and is never matched to a handle.
        /// </summary>
        public enum eMessageTypes
        {
            NullEvent = 0x0000,
            CreateEventReq = 0x0001,
            RegisterEventReq = 0x0002,
            UnRegisterEventReq = 0x0003,
            PauseEventReq = 0x0004,
            ResumeEventReq = 0x0005,
            SnoozeEventReq = 0x0006,
            DeleteEventReq = 0x0007,
            AknowledgeEventReq = 0x0008,
            RetrieveEventGroupNamesReq = 0x0009,
            RetrieveEventGroupReq = 0x000A,
            ClearEventGroupReq = 0x000B,
            PauseEventGroupReq = 0x000C,
            ResumeEventGroupReq = 0x000D,
            ProgramStoppedEventReq = 0x000E,
            ProgramPauseEventReq = 0x000F,
            ProgramResumeEventReq = 0x0010,
            RegisterEventGroupReq = 0x0011,
            UnRegisterEventGroupReq = 0x0012,
            DoesEventGroupExistReq = 0x0013,
            StartUpPacketReq = 0x0014,
            FriendlyNameChangeReq = 0x0015,

            CreateEventReply = 0x0064,
            RegisterEventReply = 0x0065,
            UnRegisterEventReply = 0x0066,
            PauseEventReply = 0x0067,
            ResumeEventReply = 0x0068,
            SnoozeEventReply = 0x0069,
            DeleteEventReply = 0x006A,
            AcknowledgeEventReply = 0x006B,
            RetrieveEventGroupNamesReply = 0x006C,
            RetrieveEventGroupReply = 0x006D,
            ClearEventGroupReply = 0x006E,
            PauseEventGroupReply = 0x006F,
            ResumeEventGroupReply = 0x0070,
            ProgramStoppedEventReply = 0x0071,
            ProgramPauseEventReply = 0x0072,
            ProgramResumeEventReply = 0x0073,
            RegisterEventGroupReply = 0x0074,
            UnRegisterEventGroupReply = 0x0075,
            DoesEventGroupExistReply = 0x0076,
            StartUpPacketReply = 0x0077,
            FriendlyNameChangeReply = 0x0078,

            TriggerEvent = 0x0082,
        };
        #endregion //eRequestTypes

    #region AUX_STRUCTURES

    /// <summary>
    /// message_len is set to the struct's own marshalled size, and message_handle is the value the
    /// reply must echo to be matched in PendingRequestList.
    /// </summary>
    public struct TIMEREVENT_REQUEST_HEADER_STRUCT
    {
        public UInt16 message_len;
        public UInt16 message_type;
        public UInt32 message_handle;
    }
    /// <summary>
    /// On a type mismatch, ScheduledEventHandlerfunc overwrites result_code with -12, which becomes
    /// 65524 as a UInt16.
    /// </summary>
    public struct TIMEREVENT_REPLY_HEADER_STRUCT
    {
        public UInt16 message_len;
        public UInt16 message_type;
        public UInt32 message_handle;
        public UInt16 result_code;
    }
    public struct PROGRAM_STOP_PAUSE_RESUME_REQ_STRUCT
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
    }
    public unsafe struct FRIENDLYNAMECHANGE_REQ_STRUCT
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public fixed char UserProgramIDTag[MaxProgramIdTagLabelLen];
    }
    public struct FRIENDLYNAMECHANGE_REPLY_STRUCT
    {
        public TIMEREVENT_REPLY_HEADER_STRUCT header;
    }
    public unsafe struct STARTUP_REQ_STRUCT
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public fixed char ProgramIDTag[MaxProgramIdTagLabelLen];
    }
    /// <summary>
    /// Layout of a TriggerEvent packet. UserEventHandler uses HashKey to find the event and type as
    /// the callback reason, from 0 to 3.
    /// </summary>
    private struct ASYNCEVENT_TRIG_STRUCT
    {
        public TIMEREVENT_REPLY_HEADER_STRUCT header;
        public UInt32 HashKey;
        public UInt32 registered;
        public Int32 Par;
        public UInt32 type;
    };
    public struct DELETE_REQ_STR
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public UInt32 HashKey;    
    };
    public struct CREATEEVENT_REQ_STRUCT
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public SCHEDULE_OBJ_STRUCT sch_data;        
    };
    public struct CREATEEVENT_REPLY_STRUCT
    {
        public TIMEREVENT_REPLY_HEADER_STRUCT header;
        public UInt32 HashKey;
    };
    public struct REGISTER_REQ_STRUCT
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public UInt32 HashKey;
        public UInt32 registered;
        public Int32 param;
    };
    public unsafe struct REGISTER_EVENTGROUP_REQ_STRUCT
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public fixed char EventGroupName[MaxEventGroupNameLen];
        public UInt32 registered;
        public Int32 param;
    };
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct DELETE_PAUSE_RESUME_BY_EVENTGROUPNAME_REPLY_STRUCT
    {
        public TIMEREVENT_REPLY_HEADER_STRUCT header;
    }
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public unsafe struct DELETE_PAUSE_RESUME_BY_EVENTGROUPNAME_REQ_STR
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public fixed char EventGroupName[MaxEventGroupNameLen];
    };
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct EVENTGROUPNAME_CMD_REQ_STR
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public UInt16 EventGroupNameIndex;
    } 
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public unsafe struct RETREIVEEVENTGROUPNAMES_REPLY_STRUCT
    {
        public TIMEREVENT_REPLY_HEADER_STRUCT header;
        public UInt16 EventGroupNameTotal;
        public UInt16 EventGroupNameIndex;
        public UInt16 EventGroupNameCnt;
        public fixed char EventGroupName[MaxEventGroupNameLen];
    };
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public unsafe struct RETRIEVEEVENT_REQ_STR
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public UInt16 SchObjIndex;
        public fixed char EventGroupName[MaxEventGroupNameLen];
    };
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct RETREIVEEVENT_REPLY_STRUCT
    {
        public TIMEREVENT_REPLY_HEADER_STRUCT header;
        public UInt16 SchObjTotal;
        public UInt16 SchObjIndex;
        public UInt16 SchObjCnt; /* Would only be 0 or 1 */
        public SCHEDULE_OBJ_STRUCT schobj;
    };
    /// <summary>
    /// HashKey here shares the key space of PendingTimerEvents, which is keyed by the trigger
    /// packet's HashKey.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public unsafe struct SCHEDULE_OBJ_STRUCT
    {
        public fixed char EventGroupName[MaxEventGroupNameLen];

        public fixed char EventName[MaxEventNameLen];

        public fixed char EventDescription[MaxEventDescriptionMaxLen];
        public DATETIME_OBJ_STRUCT dt; // date/time of event - may be modified by recurrance
        public RECURRENCE_OBJ_STRUCT recur; // how often does this repeat
        public EXPIRATION_OBJ_STRUCT exp;  // when does this stop repeating
        public LOCATION_STRUCT loc; // location is needed for event calculation based upon solar Astronomical events
        public UInt32 HashKey;
        public byte persistent;
        public byte acknowledge;
        public UInt32 reserved1;
        public UInt32 reserved2;
    };
    public struct DATETIME_OBJ_STRUCT
    {
        public UInt16 year; //  0-9999
        public UInt16 month;  //  1-12
        public UInt16 day;   // day of month 1-31
        public UInt16 hour;      //  0-23
        public UInt16 minute;      // 0-59
        public UInt16 reserved1;
        public UInt16 eventtype; /* 0-Date/Time, 1-Astronomical */
        public UInt16 eAstronomicalEvent;
        public Int16 houroffset;
        public Int16 minuteoffset;
        public UInt16 firstdayofweek;  // Sunday is 0 to Saturday is 6
        public UInt16 reserved2;
        public UInt16 reserved3;
        public UInt16 reserved4;
    };
    public struct RECURRENCE_OBJ_STRUCT
    {
        public UInt32 Recurrence;
        public UInt32 Rate;  
        public UInt32 RecurrenceDays;
        public UInt32 recurrence_month_dates;
        public UInt32 RecurrenceDayOfMonth; // day of month 1 - 28/29/30/31 depending on month and year.  Leave 0 to specify all
        public UInt32 RecurrenceDayOfYear; // day of month 1 - 365/366 depending on the year.  Leave 0 to specify all
        public UInt32 RecurrenceMonthOfYear; // month 1 - 12 Leave 0 to specify all
        public UInt32 RecurrenceMaxNum;
        public UInt16 RecurrenceExpYear;
        public UInt16 RecurrenceExpMonth;
        public UInt16 RecurrenceExpDay;
        public UInt16 RecurrenceExpHour;
        public UInt16 RecurrenceExpMinute;
        public UInt16 Reserved1;
        public UInt16 Reserved2; 
    };
    public struct EXPIRATION_OBJ_STRUCT
    {
        public UInt16 hour;
        public UInt16 minute;
        public UInt16 reserved1;
        public UInt16 reserved2;
    };
    public struct LOCATION_STRUCT
    {
        public double latitude;
        public double longtitude;
    };
    public struct PAUSE_RESUME_REQ_STR
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public UInt32 HashKey; 
    };
    public struct UNREGISTER_REQ_STRUCT
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public UInt32 HashKey;
        public Int32 param;
    };
    public unsafe struct UNREGISTER_EVENTGROUP_REQ_STRUCT
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public fixed char EventGroupName[MaxEventGroupNameLen];
    };
    public struct ACKEVENT_REQ_STRUCT
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public UInt32 HashKey;
    };
    public struct ACKEVENT_REPLY_STRUCT
    {
        public TIMEREVENT_REPLY_HEADER_STRUCT header;
    };
    public struct SNOOZE_REQ_STRUCT
    {
        public TIMEREVENT_REQUEST_HEADER_STRUCT header;
        public UInt32 HashKey;
        public byte Minutes;
    };
    public struct SNOOZE_REPLY_STRUCT
    {
        public TIMEREVENT_REPLY_HEADER_STRUCT header;
    };
    #endregion // AUX_STRUCTURES

    #region Delegate Callbacks, they cannot be local to the calling functions
    /// <summary>
    /// Signature of the native callback: it receives the packet length and returns 0 or a negative
    /// error code.
    /// </summary>
    private delegate int ScheduledEventHandler(int len);
    #endregion //Delegate Callbacks, they cannot be local to the calling functions

    #region Unmanaged Code Support
    /// <summary>
    /// Holds the last issued request handle and is guarded by PendingRequestListCriticalSection.
    /// The value 0 is skipped, so a zero handle is never issued.
    /// </summary>
    public static UInt32 ComHandle = 0;
    /// <summary>
    /// Maps a request handle to its waiter. It is read and written only under
    /// PendingRequestListCriticalSection.
    /// </summary>
    public static Dictionary<UInt32, CPendingRequest> PendingRequestList;
    public static CCriticalSection PendingRequestListCriticalSection;
    public static CCriticalSection PendingTimerEventsCriticalSection;
    /// <summary>
    /// Maps an event hash key to its event and is guarded by PendingTimerEventsCriticalSection.
    /// UserEventHandler removes one-shot and dead events from it.
    /// </summary>
    public static Dictionary<UInt32, ScheduledEvent> PendingTimerEvents;
    /// <summary>
    /// Group names are compared with OrdinalIgnoreCase, so "Lights" and "LIGHTS" refer to the same
    /// group.
    /// </summary>
    public static Dictionary<String, ScheduledEventGroup> ScheduledEventGroupList;
    public static CCriticalSection ScheduledEventGroupListCriticalSection;
    public static CCriticalSection RetrieveEventCriticalSection;
    /// <summary>
    /// Hands trigger packets from the native callback to the callback thread. A null item is the
    /// stop signal enqueued when the program is stopping.
    /// </summary>
    static CrestronQueue<byte[]> UserCallBackMessageQueue = null;
    static Thread UserEventCallBackThread = null;

    /// <summary>
    /// Kept in a static field, and also held by gch_MessageCallBackFromUnmanagedCode, so the
    /// delegate stays alive while native code holds its pointer.
    /// </summary>
    private static ScheduledEventHandler MsgCallbackFn;
    /// <summary>
    /// Stays zero until the static constructor allocates it; while it is zero, the native callback
    /// rejects packets with -14.
    /// </summary>
    public static IntPtr MessageQueForUnmanagedCode = (IntPtr)0;
    public static GCHandle gch_MessageCallBackFromUnmanagedCode;

    /// <summary>
    /// Loops until it dequeues null. An exception from one packet is logged and the loop goes on,
    /// so later callbacks still run; ThreadAbortException is not logged.
    /// </summary>
    private static void UserEventCallBackThreadMethod(Object obj)
   {
        if (IsUnix)
        {
            // On Unix the priority can only be set from inside the running thread, so it is done
            // here rather than in the static constructor.
            NativeInterop.CoreDLL.SetCurrentThreadsPriority((Int32)UserCallBackThreadPriority);
        }
        byte[] item = null;
        while(true)
        {
            try
            {
                item = UserCallBackMessageQueue.Dequeue();
                if (item == null)
                    break;
                UserEventHandler(item);
            }
            catch (Exception ex)
            {
                if (!(ex is ThreadAbortException))
                    ErrorLog.Exception("UserEventCallBack Thread", ex);
            }
        }
   }
    /// <summary>
    /// Runs on the callback thread for each trigger packet. It validates the packet, finds the
    /// event by hash key, drops finished events, then calls the event's callback and falls back to
    /// the group's callback. Any exception is rethrown with only its message kept, and the thread
    /// loop logs it.
    /// </summary>
    private static ScheduledEventCommon.eResultCodes UserEventHandler(byte[] message)
    {
        // astruct.type is cast directly to eCallbackReason, so these numbers are also the reason
        // values the callbacks receive.
        const uint ReasonExpired = 0;
        const uint ReasonDeadEvent = 1;
        const uint ReasonAckPending = 2;
        const uint ReasonSnoozed = 3;
        ScheduledEventCommon.eResultCodes retcode = ScheduledEventCommon.eResultCodes.GeneralError;
        ScheduledEvent RequestedEvent = null;

     try
     {

         ScheduledEventInternals.ASYNCEVENT_TRIG_STRUCT astruct = new ScheduledEventInternals.ASYNCEVENT_TRIG_STRUCT();
         astruct = ByteArrayToStructure<ScheduledEventInternals.ASYNCEVENT_TRIG_STRUCT>(message);

        // A packet whose stated length differs from the marshalled trigger struct size, or whose
        // type is not TriggerEvent, is logged or ignored, and GeneralError is returned.
        if (astruct.header.message_len == (UInt16)(Marshal.SizeOf(astruct))
            && astruct.header.message_type == (UInt16)ScheduledEventInternals.eMessageTypes.TriggerEvent)
        {
             try
             {
                // The lock is held only for the lookup; the callbacks below run without it.
                PendingTimerEventsCriticalSection.Enter();
                PendingTimerEvents.TryGetValue(astruct.HashKey, out RequestedEvent);
             }
             catch (Exception ex)
             {
                retcode = ScheduledEventCommon.eResultCodes.GeneralError;
                throw ex;
             }
             finally
             {
                PendingTimerEventsCriticalSection.Leave();
             }
            // An unknown hash key does nothing and returns GeneralError.
            if (RequestedEvent != null)
            {
                    // Snoozed and acknowledge-pending triggers never remove the event; it stays
                    // registered for later firings.
                    if (astruct.type != ReasonSnoozed
                        && astruct.type != ReasonAckPending)
                    {
                        // && binds before ||, so the event is removed either when it is a
                        // non-acknowledgeable one-shot or when the reason is dead. An
                        // acknowledgeable one-shot that expires (reason 0) is kept.
                        if (RequestedEvent.Acknowledgeable == false
                            && RequestedEvent.Recurrence.Recurrence == ScheduledEventCommon.eRecurrence.NotSet
                            || astruct.type == ReasonDeadEvent)
                        {
                            try
                            {
                                // The event is removed from its group by Name and from
                                // PendingTimerEvents by HashKey. Each removal takes its own lock,
                                // so the two locks are never held together.
                                RequestedEvent.EventGroup.InternalScheduledEventsCriticalSection.Enter();
                                RequestedEvent.EventGroup.InternalScheduledEvents.Remove(RequestedEvent.Name);
                            }
                            catch (Exception ex)
                            {
                                retcode = ScheduledEventCommon.eResultCodes.GeneralError;
                                throw ex;
                            }
                            finally
                            {
                                RequestedEvent.EventGroup.InternalScheduledEventsCriticalSection.Leave();
                            }
                            try
                            {
                                PendingTimerEventsCriticalSection.Enter();
                                PendingTimerEvents.Remove(RequestedEvent.HashKey);
                            }
                            catch (Exception ex)
                            {
                                retcode = ScheduledEventCommon.eResultCodes.GeneralError;
                                throw ex;
                            }
                            finally
                            {
                                PendingTimerEventsCriticalSection.Leave();
                            }
                        }
                    }
                    // Reason 1, a dead event, is excluded here. Such an event is removed silently
                    // with no callback, and GeneralError is returned.
                    if ( astruct.type == ReasonExpired
                        || astruct.type == ReasonAckPending
                        || astruct.type == ReasonSnoozed)
                    {
                        retcode = RequestedEvent.OnUserCallBack(RequestedEvent, (ScheduledEventCommon.eCallbackReason)astruct.type);
                        // The group callback runs only when the event's own callback returns
                        // something other than Success and the event belongs to a group.
                        if ((retcode != ScheduledEventCommon.eResultCodes.Success) && (RequestedEvent.EventGroup != null))
                        {
                            retcode = RequestedEvent.EventGroup.OnUserEventGroupCallBack(RequestedEvent, (ScheduledEventCommon.eCallbackReason)astruct.type);
                        }

                        // Snoozed and acknowledge-pending triggers report Success whatever the
                        // callbacks returned; only reason 0 passes the callback result back.
                        if (astruct.type == ReasonSnoozed)
                        {
                            return ScheduledEventCommon.eResultCodes.Success;
                        }
                       
                        if (astruct.type == ReasonAckPending)
                        {
                            return ScheduledEventCommon.eResultCodes.Success;
                        }
                    }
                 }
             }
             else
             {
                 ErrorLog.Error("UserEventHandler: invalid packet len received " + astruct.header.message_len
                     + " expected %d \r\n" + Marshal.SizeOf(astruct));
             }
        }
        catch (Exception ex)
        {
            retcode = ScheduledEventCommon.eResultCodes.GeneralError;
            throw new Exception("UserEventHandler exception Thrown = (" + ex.Message + ")");
        }

        return retcode;
    }
    #endregion // Unmanaged Code Support

    /// <summary>
    /// Native callback entry point. It returns 0 on success, -13 for a packet shorter than a reply
    /// header, -14 when no buffer exists, -4 for an unknown handle and -12 for a type mismatch.
    /// Exceptions are logged and not passed back to native code.
    /// </summary>
    private static int ScheduledEventHandlerfunc(int len)
    {
        int retcode = 0;
        string ParseError = null;
        try
        {
            ScheduledEventInternals.TIMEREVENT_REPLY_HEADER_STRUCT TimerEventMessage = new TIMEREVENT_REPLY_HEADER_STRUCT();
            // Check to ensure that length is at least as big as message length.
            if (Marshal.SizeOf(TimerEventMessage) > len)
            {
                // For example, a len of 4 is smaller than the marshalled reply header, so the
                // packet is rejected before the shared buffer is touched.
                ErrorLog.Error("SimplSharpProCB: invalid packet len rcvd " + len + " expected len " + Marshal.SizeOf(TimerEventMessage) + "\r\n");
                return -13;
            }
            if (MessageQueForUnmanagedCode == (IntPtr)0)
            {
                ErrorLog.Error("SimplSharpProCB: null packet passed \r\n");
                return -14;
            }
            // The len bytes are copied into a managed array first, so all later work, including
            // queued trigger packets, uses that copy rather than the shared buffer.
            byte[] message = new byte[len];
            Marshal.Copy(MessageQueForUnmanagedCode, message, 0, (int)len);
            TimerEventMessage = ByteArrayToStructure<TIMEREVENT_REPLY_HEADER_STRUCT>(message);

            ScheduledEventInternals.CPendingRequest pendingrequest = null;

            // Trigger packets skip handle matching and are queued, so user callbacks run on the
            // callback thread instead of the native caller's thread.
            if (TimerEventMessage.message_type == (UInt16)ScheduledEventInternals.eMessageTypes.TriggerEvent)
            {
                UserCallBackMessageQueue.Enqueue(message);
                return retcode;
            }
            try
            {
                PendingRequestListCriticalSection.Enter();
                // A reply is matched by the handle echoed from its request; a handle with no
                // waiter is logged as unexpected and returns -4.
                PendingRequestList.TryGetValue(TimerEventMessage.message_handle, out pendingrequest);
                if (pendingrequest == null)
                {
                    ParseError = "CrestronTimerEvents: unexpected packet receieved from the timer engine" + " len[" + TimerEventMessage.message_len + "]"
                        + " type[" + TimerEventMessage.message_type + "]"
                        + " handle[" + TimerEventMessage.message_handle + "] " + "\r\n";
                    retcode = -4;
                }
                else
                {
                    // The waiter stores the reply type it expects, so a caller must register the
                    // reply code, for example CreateEventReply rather than CreateEventReq.
                    if (pendingrequest.MessageType != (ScheduledEventInternals.eMessageTypes)TimerEventMessage.message_type)
                    {
                        ParseError = "CrestronTimerEvents: packet receieved handle ok, packet type does not match" + " len[" + TimerEventMessage.message_len + "]"
                        + " type[" + TimerEventMessage.message_type + ":" + pendingrequest.MessageType + "]"
                        + " handle[" + TimerEventMessage.message_handle + "] " + "\r\n";
                        retcode = -12;
                        // The header is marshalled back over the first bytes of the copied packet
                        // through a temporary unmanaged block. The waiter then reads result_code
                        // 65524 instead of the engine's code.
                        TimerEventMessage.result_code = (UInt16)retcode;
                        IntPtr ptr = IntPtr.Zero;
                        ptr = Marshal.AllocHGlobal(Marshal.SizeOf(TimerEventMessage));
                        Marshal.StructureToPtr(TimerEventMessage, ptr, true);
                        Marshal.Copy(ptr, message, 0, Marshal.SizeOf(TimerEventMessage));
                        Marshal.FreeHGlobal(ptr);
                    }
                    // Even on a mismatch the waiter gets the packet and is signalled, so it sees
                    // the error at once instead of waiting for its timeout.
                    pendingrequest.Message = new byte[len];
                    message.CopyTo(pendingrequest.Message, 0);
                    pendingrequest.oSignalEvent.Set();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                PendingRequestListCriticalSection.Leave();
                // The error is logged only after the lock is released, so logging never runs while
                // the lock is held.
                if (ParseError != null)
                {
                    ErrorLog.Error(ParseError);
                }
            }
        }
        catch (Exception e)
        {
            ErrorLog.Exception("ScheduledEventHandlerfunc: ", e);
        }
        return retcode;
    }

    #region Functions used to assist messaging with the timer engine
    
    /// <summary>
    /// A request waiting for its reply packet from the timer engine.
    /// </summary>
    public class CPendingRequest
    {
        /// <summary>
        /// Set by ScheduledEventHandlerfunc when the reply arrives. An AutoResetEvent releases one
        /// wait and then resets itself.
        /// </summary>
        public AutoResetEvent oSignalEvent;
        /// <summary>
        /// Holds whatever was passed to AddToPendingRequestList until the reply arrives and
        /// replaces it with a copy of the reply packet.
        /// </summary>
        public byte[] Message;
        /// <summary>
        /// The reply type the matching packet must carry; any other type is turned into result code
        /// -12.
        /// </summary>
        public eMessageTypes MessageType;
    };

    /// <summary>
    /// Returns Success if the event is signalled within timeout milliseconds, ReplyTimedOut
    /// otherwise and NotFound for a null request. A reply that arrived before this call leaves the
    /// event set, so WaitOne returns at once. The entry is not removed here;
    /// RemoveFromPendingRequestList does that.
    /// </summary>
    internal static ScheduledEventCommon.eResultCodes WaitForReplyMessage(CPendingRequest lpc, uint timeout)
    {
        ScheduledEventCommon.eResultCodes eresult = ScheduledEventCommon.eResultCodes.GeneralError;
        try
        {
            if (lpc != null)
            {
                if (lpc.oSignalEvent.WaitOne((int)timeout, false))
                {
                    eresult = ScheduledEventCommon.eResultCodes.Success;
                }
                else // timedout
                {
                    eresult = ScheduledEventCommon.eResultCodes.ReplyTimedOut;
                }
            }
            else
            {
                eresult = ScheduledEventCommon.eResultCodes.NotFound;
            }
        }
        catch (Exception e)
        {
            eresult = ScheduledEventCommon.eResultCodes.GeneralError;
            throw new Exception("WaitForReplyMessage exception Thrown = (" + e.Message + ")");
        }
        return eresult;
    }

    /// <summary>
    /// Pause and resume are only forwarded. On stop, the null item ends the callback thread, and
    /// the engine is cleaned up before the buffer and delegate handle it was given are freed.
    /// </summary>
    static void ControlSystem_ControllerProgramEventHandler(eProgramStatusEventType programStatusEventType)
    {
        switch (programStatusEventType)
        {
            case (eProgramStatusEventType.Paused):
                ScheduledEventCommon.ProgramPaused();
                break;
            case (eProgramStatusEventType.Resumed):
                ScheduledEventCommon.ProgramResumed();
                break;
            case (eProgramStatusEventType.Stopping):
                ScheduledEventCommon.ProgramStopped();
                ScheduledEventInternals.UserCallBackMessageQueue.Enqueue(null);
                ScheduledEventInternals.CrestronEventTimerCleanup();
                if (ScheduledEventInternals.MessageQueForUnmanagedCode != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(ScheduledEventInternals.MessageQueForUnmanagedCode);
                }
                if (gch_MessageCallBackFromUnmanagedCode.IsAllocated)
                {
                    gch_MessageCallBackFromUnmanagedCode.Free();
                }
                
                break;
        }
    }

    /// <summary>
    /// The counter is incremented under the pending-request lock, so concurrent callers get
    /// distinct handles. At 0xFFFFFFFF the increment wraps to 0, which is skipped, so the next
    /// handle is 1.
    /// </summary>
    internal static uint GetCommunicationHandle()
    {
        uint temphandle = 0;
        try
        {
            PendingRequestListCriticalSection.Enter();
            if (++ComHandle == 0)
            {
                ++ComHandle;
            }
            temphandle = ComHandle;
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            PendingRequestListCriticalSection.Leave();
        }
        return temphandle;
    }

    /// <summary>
    /// Must run before the request is sent, so that a reply arriving quickly finds its waiter.
    /// Dictionary.Add throws on a handle that is already present, and the exception is rethrown.
    /// </summary>
    public static ScheduledEventInternals.CPendingRequest AddToPendingRequestList(UInt32 handle, eMessageTypes messagetype, byte[] message)
    {
        ScheduledEventInternals.CPendingRequest rcv;
        try
        {
            PendingRequestListCriticalSection.Enter();
            rcv = new ScheduledEventInternals.CPendingRequest();
            rcv.MessageType = messagetype;
            rcv.Message = message;
            rcv.oSignalEvent = new AutoResetEvent(false);
            PendingRequestList.Add(handle, rcv);
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            PendingRequestListCriticalSection.Leave();
        }
        return rcv;
    }
    /// <summary>
    /// A missing handle is logged and not thrown, so removing an entry twice is harmless.
    /// </summary>
    public static void RemoveFromPendingRequestList(UInt32 handle)
    {
        try
        {
            PendingRequestListCriticalSection.Enter();
            if (!PendingRequestList.Remove(handle))
            {
                ErrorLog.Error("RemoveFromPendingRequestList: Error could not remove entry from list ", handle);
            }
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            PendingRequestListCriticalSection.Leave();
        }
    }
    #endregion // Functions used to assist messaging with the timer engine

    /// <summary>
    /// The array is pinned so its address cannot move while PtrToStructure reads
    /// Marshal.SizeOf(STRUCT_TYPE) bytes from its start. The array must therefore be at least that
    /// long, and a null result yields default(STRUCT_TYPE).
    /// </summary>
    public static STRUCT_TYPE ByteArrayToStructure<STRUCT_TYPE>(Byte[] bytes) where STRUCT_TYPE: struct
	{
		GCHandle handle= GCHandle.Alloc(bytes, GCHandleType.Pinned); 
		object o= Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(STRUCT_TYPE)); 
		STRUCT_TYPE stuff = default(STRUCT_TYPE); 
		if(o != null)
			stuff = (STRUCT_TYPE)o;
		handle.Free();
		return stuff;
	}

    /// <summary>
    /// Any access to a static member runs the static constructor once, so this empty call is enough
    /// to bring up the engine connection.
    /// </summary>
    public static void Initialize()
    {
        // Forces a call to the static constructor.
    }

    /// <summary>
    /// Joins the three names with dots and feeds the raw UTF-16 code units, two bytes per char, to
    /// CRC32. For example, "P", "G" and "E" give "P.G.E", which is 5 chars or 10 bytes, and the
    /// hash depends on letter case.
    /// </summary>
    internal static UInt32 GenHashKey(String ProgramIDTag, String EventGroupName, String EventName)
    {
            String temp = ProgramIDTag + "." + EventGroupName + "." + EventName;
            byte[] pbCrcBits = new byte[temp.Length * 2];
            Buffer.BlockCopy(temp.ToCharArray(), 0, pbCrcBits, 0, pbCrcBits.Length);
            UInt32 iCrc = Infrastructure.CRC.GetCRC32(pbCrcBits, 0, pbCrcBits.Length);
            return iCrc;
    }
    // message functions
    unsafe public static ScheduledEventCommon.eResultCodes StartUpEvent()
    {
        // Sends the start-up packet carrying this program's ID tag. It checks only the immediate
        // result of the native call and registers no pending request, so no reply is awaited here.
        ScheduledEventCommon.eResultCodes retcode = ScheduledEventCommon.eResultCodes.GeneralError;
        try
        {
            RetrieveEventCriticalSection.Enter();
            ScheduledEventInternals.STARTUP_REQ_STRUCT cmd;
            cmd = new ScheduledEventInternals.STARTUP_REQ_STRUCT();
            cmd.header.message_len = (UInt16)(Marshal.SizeOf(cmd));
            cmd.header.message_type = (UInt16)ScheduledEventInternals.eMessageTypes.StartUpPacketReq;
            cmd.header.message_handle = ScheduledEventInternals.GetCommunicationHandle();
            // With an empty tag the loop below does not run, and this null at index 0 is the whole
            // string.
            cmd.ProgramIDTag[0] = '\0';
            int i;
            // Copies at most 21 chars. A 5-char tag leaves i at 5 with the null written at 5,
            // while a tag of 21 or more leaves i at 21, which is pulled back to 20 so the null
            // overwrites the 21st char.
            for (i = 0; i < InitialParametersClass.ProgramIDTag.Length && i < ScheduledEventInternals.MaxProgramIdTagLabelLen; ++i)
            {
                cmd.ProgramIDTag[i] = InitialParametersClass.ProgramIDTag[i];
            }
            if (i >= ScheduledEventInternals.MaxProgramIdTagLabelLen) // truncate with NULL
            {
                i = ScheduledEventInternals.MaxProgramIdTagLabelLen - 1;
            }
            cmd.ProgramIDTag[i] = '\0'; // null terminate the string.

            IntPtr ptr = IntPtr.Zero;
            // Alloc boxes a copy of the filled struct and pins it, giving native code a fixed
            // address. The pin is released as soon as the request call returns.
            GCHandle handle = GCHandle.Alloc(cmd, GCHandleType.Pinned);
            ptr = handle.AddrOfPinnedObject();
            retcode = (ScheduledEventCommon.eResultCodes)ScheduledEventInternals.CrestronEventTimerRequest(ptr, (uint)(Marshal.SizeOf(cmd)));
            handle.Free();
            if (retcode != ScheduledEventCommon.eResultCodes.Success)
            {
                ErrorLog.Error("StartUpEvent: Error call failed error code "
                                                + retcode 
                                                + "\r\n");
                return retcode;
            }
        retcode = ScheduledEventCommon.eResultCodes.Success;
        }
catch (Exception e)
{
retcode = ScheduledEventCommon.eResultCodes.GeneralError;
throw new Exception("StartUpEvent: Exception Thrown = (" + e.Message + ")");
}
	    finally
	    {
		    RetrieveEventCriticalSection.Leave();
	    }
        return retcode;

    }

    /// <summary>
    /// The order matters. Locks, dictionaries and the queue are created before the thread starts
    /// and before the engine can call back. The buffer and delegate exist before
    /// CrestronEventTimerInit, and StartUpEvent runs only after init succeeds. Any failure is
    /// wrapped and rethrown, which leaves the type uninitialised for later use.
    /// </summary>
    static ScheduledEventInternals()
    {
        try
        {
            ScheduledEventCommon.ReadConfigurationSettings();
            // The queue is sized only after ReadConfigurationSettings, so a configured
            // MaxNumberOfMessages takes effect.
            UserCallBackMessageQueue = new CrestronQueue<byte[]>((int) MaxNumberOfMessages);
            PendingRequestListCriticalSection = new CCriticalSection();
            PendingTimerEventsCriticalSection = new CCriticalSection ();
            ScheduledEventGroupListCriticalSection = new CCriticalSection();
            RetrieveEventCriticalSection = new CCriticalSection();
            PendingRequestList = new Dictionary<uint,CPendingRequest>();
            PendingTimerEvents = new Dictionary<uint, ScheduledEvent>();
            ScheduledEventGroupList = new Dictionary<String,ScheduledEventGroup>(StringComparer.OrdinalIgnoreCase);
            CrestronEnvironment.ProgramStatusEventHandler += new ProgramStatusEventHandler(ControlSystem_ControllerProgramEventHandler);
            UserEventCallBackThread = new Thread (p => UserEventCallBackThreadMethod(0));
            if (UserEventCallBackThread != null)
            {
                if (!IsUnix)
                {
                    // On non-Unix platforms the priority is set on the Thread object before Start;
                    // on Unix the thread sets it on itself.
                    NativeInterop.CoreDLL.SetThreadPriority(UserEventCallBackThread, (Int32)UserCallBackThreadPriority);
                }
                UserEventCallBackThread.Name = "User event callback thread";
                UserEventCallBackThread.Start();
                
            }
            else
            {
                throw new ArgumentNullException("Null thread argument.");
            }
            // The same delegate instance is stored, pinned by a GCHandle and passed to init, so
            // the pointer native code holds stays valid until the program stops.
            ScheduledEventInternals.MsgCallbackFn = ScheduledEventInternals.ScheduledEventHandlerfunc;
            // The buffer is MessageQueForUnmanagedCodeLen bytes, 1024 by default; the engine
            // writes each packet here before invoking the callback with its length.
            MessageQueForUnmanagedCode = Marshal.AllocHGlobal((int)MessageQueForUnmanagedCodeLen);
            gch_MessageCallBackFromUnmanagedCode = GCHandle.Alloc(MsgCallbackFn, GCHandleType.Normal);
    
            ScheduledEventCommon.eResultCodes retcode = (ScheduledEventCommon.eResultCodes)ScheduledEventInternals.CrestronEventTimerInit(MsgCallbackFn, MessageQueForUnmanagedCode, MessageQueForUnmanagedCodeLen, InitialParametersClass.ApplicationNumber);
            if (retcode != ScheduledEventCommon.eResultCodes.Success)
            {
                throw new Exception(" error " + retcode + " in DLL initialization");
            }
            else
            {
                retcode = StartUpEvent();
                if (retcode != ScheduledEventCommon.eResultCodes.Success)
                {
                    throw new Exception(" error " + retcode + " application did not register with timer engine properly");
                }
            }
        }
        catch (Exception e)
        {
            throw new Exception("ScheduledEventComm constructor: Exception Thrown = (" + e.ToString() + ")");
        }
    }
  }
}
