using System.Collections.Generic;
using System.Linq;

namespace Crestron.AutoUpdateApiCommon
{
    /// <summary>
    /// Names and sizes shared by the auto update interface and engine. Both sides open events and
    /// queues by these names, so a changed string makes each side wait on a different object.
    /// </summary>
    public static class AutoUpdateConstants
    {
        /// <summary>
        /// Internal file that holds the previously discovered Lb's that in the AUI have seen in the past.
        /// </summary>
        public const string PreviouslyDiscoveredList = "\\Sys\\AutoUpdate\\PreviouslyDiscoveredList.txt";

        /// <summary>
        /// Engine plugin name for .pch files and AvfInterface
        /// </summary>
        public const string auFriendlyNameForPythagoras = "CrestronAuInterface";

        /// <summary>
        /// Registry path of the interface settings; the value names below are read under it.
        /// </summary>
        public const string auInterfaceRegistryPathStr = @"Crestron\Start\AutoUpdateInterface\";
        public const string auDefaultLogPath = @"\AutoUpdateLogs\";
        public const string auReleaseNotesFilename = "AutoUpdateReleaseNotes.txt";

        public const string auMaxAppMessageQSizeStr = "maxAppMessageQSize";
        public const string auMaxAppMessageSizeStr = "maxAppMessageSize";
        public const string auLogFilesDirectoryStr = "LogFilesDirectory";
        public const string auServerLoginNameStr = "ServerLoginName";
        public const string auServerLoginPasswordStr = "ServerLoginPassword";
        public const string auDeviceLoginNameStr = "DeviceLoginName";
        public const string auDeviceLoginPasswordStr = "DeviceLoginPassword";
        public const string auEnabledStr = "Enabled";
        public const string auVerifySignatureStr = "VerifySignature";
        public const string auDisAllowDowngradeStr = "DisAllowDowngrade";
        public const string auManifestUrlStr = "ManifestURL";
        public const string auPluginCatalogUrlStr = "PluginCatalogURL";
        public const string auCloudDiagTimeIntervalStr = "CloudAutodiscoveryInterval";
        public const string auPollIntervalStr = "PollInterval";
        public const string auEngineAppNumberStr = "EngineAppNumber";
        public const string auPerAppThreadPriority = "PerAppThreadPriority";
        public const string auMsgHandlerThreadPriority = "auMsgHandlerThreadPriority";
        public const string auAuiEngineExitThreadPriority = "AuiEngineExitThreadPriority";

        /// <summary>
        /// Registry value name for the write timeout on the two shared queues named below.
        /// </summary>
        public const string auQueueWriteTimeout = "QueueWriteTimeout"; //For the to and from shared queues.
        public const string auConfirmUpdateTimeout = "ConfirmUpdateTimeout";
        /// <summary>
        /// Used when no confirm timeout is configured; 30000 ms is 30 seconds.
        /// </summary>
        public const int auDefaultConfirmationUpdateTimeout = 30000;       //This is in milliseconds
        public const string auApiSyncWaitTimeout = "ApiWaitSyncTimeout";
        public const string auLogFilePath = "LogFilePath";

        /// <summary>
        /// The confirm and deny events are signaled by the API side and waited on by the engine.
        /// </summary>
        public const string auConfirmUpdateEventName = "AU_CONFIRM_UPDATE_TO_ENGINE_EVENT"; //Signaled from API interface.
        public const string auDenyUpdateEventName = "AU_DENY_UPDATE_TO_ENGINE_EVENT";  //Signaled from API interface.
        public const string auTimerEventEngineGroupNameForAutoUpdate = "AUTO_UPDATE_GROUP";
        public const string auTimerEventEngineGroupNameForEngineEvents = "AUTO_UPDATE_GROUP_FOR_ENGINE";
        public const string auTimerEventEngineAuCloudDiscoveryName = "AUCLOUDDISCOVERY_EVENT";
        /// <summary>
        /// Two poll interval event names, one per slot of this array; code indexes it, so the count
        /// matters.
        /// </summary>
        public static readonly string[] auTimerEventEngineAupollintervalName = new string[] { "AUPOLLINTERVAL_EVENT1", "AUPOLLINTERVAL_EVENT2" };
        public const string auTimerEventEngineAutimeName = "AUTIME_EVENT";

        //This is for structs in both interface and engine.
        public const int AutoUpdateStringStructSize = 512;

        //Queue Names
        public const string FromEngineQueue = "AU_FROM_ENGINE_QUEUE";
        /// <summary>
        /// Each queue is named from the engine's point of view: the interface writes to this one
        /// and reads FromEngineQueue.
        /// </summary>
        public const string ToEngineQueue = "AU_TO_ENGINE_QUEUE";

        //Exit security events
        public const string EngineWantsToExitEventName = "AU_ENGINE_WANTS_TO_EXIT";
        /// <summary>
        /// Each "wants to exit" event is paired with an answering exit event below, one pair per
        /// cancel or force path.
        /// </summary>
        public const string EngineWantsToExitFromApiCancelEventName = "AU_ENGINE_WANTS_TO_EXIT_API_CANCEL";
        public const string EngineWantsToExitFromConsoleCancelEventName = "AU_ENGINE_WANTS_TO_EXIT_CONSOLE_CANCEL";
        public const string EngineWantsToExitFromConsoleForceEventName = "AU_ENGINE_WANTS_TO_FORCE_VIA_CONSOLE";
        public const string EngineWantsToExitFromApiForceEventName = "AU_ENGINE_WANTS_TO_FORCE_VIA_API";
        public const string EngineWantsToExitFromGenerateDeviceListsEventName = "AU_ENGINE_WANTS_TO_EXIT_FROM_DEVICE_LISTS_GENERATION";
        public const string EngineExitOkEventName = "AU_ENGINE_EXIT_OK";
        public const string EngineExitCancelViaApiEventName =      "AU_ENGINE_EXIT_CANCEL_API";
        public const string EngineExitCancelViaConsoleEventName =  "AU_ENGINE_EXIT_CANCEL_CONSOLE";
        public const string EngineExitFromConsoleForceEventName =  "AU_ENGINE_EXIT_CONSOLE_FORCE";
        public const string EngineExitFromApiForceEventName = "AU_ENGINE_EXIT_API_FORCE";
        public const string EngineIsRunningEventName = "AU_ENGINE_IS_RUNNING";
        public const string AUForceEventHandled = "_AU_INDICATES_RESTORE_DONE";

        public const string AvfStartedEvent = "AU_ENGINE_AVF_RUNNING";
        public const string AvfStopedEvent = "AU_ENGINE_AVF_STOPPED";

        //Engine Events
        public const string AuEngineStartedEvent = "AU_ENGINE_RUNNING";
        public const string AuEngineStopedEvent = "AU_ENGINE_STOPPED";

        //Plugin Catalogs
		public const string auDefaultPluginCatalogUrl = @"https://updates.example/autofwupdates/AU-Plugin-Catalog.txt";

        /// <summary>
        /// When the engine leaves suddenly due to an abort/cancel-from-remote event, it will not already be ready
        /// to leave, so we have to let it get ready.
        /// </summary>
        public const int TimeoutForEngineAbortSuccess = -1;
        /// <summary>
        /// We want an upper bound here, because the situation this is to handle they could get into would become more
        /// painful if we waited for them forever...but yes, technically, waiting until the user gets impatient would
        /// be a better strategy.
        /// </summary>
        public const int TimeoutAfterEngineIsToldToExitUntilItActuallyExits = 20000;

        /// <summary>
        /// Separator used by all AutoUpdate CSV style strings that we work with.
        /// </summary>
        public const char ParseSeparator = ',';
        /// <summary>
        /// Signaled when the registry or file settings for sleepy devices change, so listeners can
        /// reload them.
        /// </summary>
        public const string AnyChangeToSleepyParametersEventName = "AU_GRUMPY_REGISTRY_OR_FILE";
        /// <summary>
        /// Win32 values kept here so results from native event and wait calls can be compared
        /// without headers. WAIT_ABANDONED and WAIT_ABANDONED_0 are equal, and WAIT_FAILED equals
        /// INFINITE, so context decides which one a 0xFFFFFFFF means.
        /// </summary>
        public const uint ERROR_ALREADY_EXISTS = 0x000000B7;
        public const uint WAIT_OBJECT_0 = 0x00000000;
        public const uint WAIT_ABANDONED = 0x00000080;
        public const uint WAIT_ABANDONED_0 = 0x00000080;
        public const uint WAIT_FAILED = 0xFFFFFFFF;
        public const uint INFINITE = 0xFFFFFFFF;
        //AU properties.
		public const string auErSleepyDeviceFileName = @"\sys\AutoUpdate\ErSleepyDevices.txt"; // This is a csv file in which the first column is fqid.

        //Structures
        public const uint StringStructOverhead = 16;
        /// <summary>
        /// Struct sizes are a 16-byte header plus 4 bytes per 32-bit field. For example, the
        /// integer value struct is 16 + 4 = 20.
        /// </summary>
        public const uint AutoUpdateNoValueStruct = StringStructOverhead;
        public const uint AutoUpdateIntegerValueStruct = StringStructOverhead + 4;
        public const uint AutoUpdateInitialInformationStructOverhead = StringStructOverhead + (4 * 3);
        public const uint RemoteServerToControlSystemUpdateProgressStructOverhead = StringStructOverhead + (4 * 4);
        /// <summary>
        /// 16 + 5 * 4 + 8 = 44; the extra 8 bytes hold one 64-bit field. These sizes must match the
        /// layout on both sides of the queues.
        /// </summary>
        public const uint ControlSystemToDeviceUpdateProgressStructOverhead = StringStructOverhead + (4 * 5) + 8;
        public const uint AutoUpdateTimeToPerformUpdateStruct = StringStructOverhead + (4 * 3);
        public const uint AutoUpdateEngineSchedulingEventStruct = StringStructOverhead + (4 * 4);
        public const uint AutoUpdateTimeToPerformDiscoveryStruct = StringStructOverhead + (4 * 3);
    }
}
