/*
 * Defines the numeric codes an API client uses to name its calls to the auto-update service, and
 * the fixed layout of a scheduling event message. Calls that subscribe to a change come in
 * Add/Remove pairs with consecutive codes, and most settings have both a Get and a Set code.
 */
using System;

namespace Crestron.AutoUpdateApiCommon
{
	/// <summary>
	/// Every member has an explicit value, so reordering the members leaves each code unchanged;
	/// the highest code is 41.
	/// </summary>
	internal enum ApiCall
	{
		AutoUpdateStateGet = 0,
		AutoUpdateChangeAdd = 1,
		AutoUpdateChangeRemove = 2,
		InitialUpdateInformationChangeAdd = 3,
		InitialUpdateInformationChangeRemove = 4,
		RemoteServerToControlSystemUpdateProgressChangeAdd = 5,
		RemoteServerToControlSystemUpdateProgressChangeRemove = 6,
		ControlSystemToDeviceUpdateProgressChangeAdd = 7,
		ControlSystemToDeviceUpdateProgressChangeRemove = 8,
		TimeToPerformUpdateChangeAdd = 9,
		TimeToPerformUpdateChangeRemove = 10,
        GeneratedDeviceListsChangeAdd = 11,
        GeneratedDeviceListsChangeRemove = 12,
		EnabledGet = 13,
		EnabledSet = 14,
		ManifestUrlGet = 15,
		ManifestUrlSet = 16,
		PluginCatalogUrlGet = 17,
		PluginCatalogUrlSet = 18,
		PollIntervalTimeGet = 19,
		PollIntervalTimeSet = 20,
        SetTimeToPerformUpdate = 21,
		GetTimeToPerformUpdate = 22,
		CheckNow = 23,
		ForceUpdateNow = 24,
		UpdateInProgressGet = 25,
		RemoteServerLoginNameGet = 26,
		RemoteServerLoginNameSet = 27,
        RemoteServerLoginPasswordGet = 28,
		RemoteServerLoginPasswordSet = 29,
		DeviceConnectLoginNameGet = 30,
		DeviceConnectLoginNameSet = 31,
        DeviceConnectLoginPasswordGet = 32,
		DeviceConnectLoginPasswordSet = 33,
		PerformUpdateInResponseToEvent = 34,
        LastManifestDownloadDateTimeGet = 35,
		LastErrorReceivedGet = 36,
        LastManifestCheckDateTimeGet = 37,
        LastManifestCheckStatusGet = 38,
		LogFilesDirectoryGet = 39,
		ReleaseNotesFileGet = 40,
		CancelUpdate = 41
	}

    /// <summary>
    /// Sequential layout keeps the eight UInt32 fields in declared order with no padding between
    /// them, so the struct marshals as 32 bytes in field order; CharSet has no effect because there
    /// are no string fields.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public struct AutoUpdateEngineSchedulingEventStruct   
   {
        public UInt32 autoUpdateMessageLength;
        public UInt32 autoUpdateMessageType;
        public UInt32 autoUpdateMessageFlagsFromAPI;
        public UInt32 autoUpdateAppNumber;
        public UInt32 autoUpdateDayOfWeek;
        public UInt32 autoUpdateHours;
        public UInt32 autoUpdateMinutes;
        public UInt32 autoUpdateEventUID;
   }
}
