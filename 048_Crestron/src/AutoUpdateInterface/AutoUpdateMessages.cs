/*
 * Defines the binary layout of messages passed on queues between the AutoUpdate engine and the
 * API. Every message starts with the same four 32-bit words: length, type, flags and app number,
 * 16 bytes in all, as AutoUpdateMessageSize.AutoUpdateStruct records. The type word holds an
 * AutoUpdateMessageTypes value, and the flags word holds a combination of AutoUpdateMessageFlags
 * bits. Each struct then appends its own payload: nothing, one integer, a fixed 512-byte string, a
 * day-and-time schedule, or transfer counters with a name buffer. Sequential layout keeps the
 * fields in their declared order, matching the word order of the message.
 */
using System;
using System.Runtime.InteropServices;

namespace Crestron.AutoUpdateInterface
{
	/// <summary>
	/// Message types on the queues between the AutoUpdate engine and the API; the type is the second 32-bit word of
	/// every message.
	/// </summary>
	public enum AutoUpdateMessageTypes : uint
	{
		/// <summary>
		/// Each later name counts up by one in declared order, so Enable is 1 and ManifestUrl is 2.
		/// Inserting or reordering a name shifts the type number of every name after it.
		/// </summary>
		UpdateStateNone = 0,
		Enable, ManifestUrl, PollIntervalTime, RemoteServerLoginName, RemoteServerLoginPassword, PluginCatalogUrl,
		DeviceConnectUsername, DeviceConnectPassword, VerifySignature, DisAllowDowngrade,
		CheckNow, ForceUpdate, CancelUpdate, PerformUpdateInResponseToEvent, GenerateDeviceLists,
		UpdateIsAvailable, UpdateStarted, UpdateRunning, UpdateWaiting, UpdateFinished, UpdateCancellationComplete,
		UpdateCancellationInProgress, UpdateCancellationThroughForceInProgress, UpdateStartedWithNoConfirmation,
		UpdateConfirmed, UpdateDenied, UpdateConfirmedViaTimeout, UpdateDownloadingPlugins, UpdateRunningDiscovery,
		UpdateInitializing, UpdateInitialized,
		InitialInformationStruct, RemoteServerToControlSystemUpdateProgress, ControlSystemToDeviceUpdateProgress,
		EngineSchedulingEvent, TimeToPerformUpdate, TimeToPerformDiscovery,
		LastManifestDownloadDateTime, LastManifestCheckDateTime, LastManifestCheckStatus,
		InitialStateSyncForApiStart, InitialStateSyncForApiEnd, AutoUpdateState, ErrorMessage,
		GeneratingDeviceLists, GeneratingDeviceListsFinished, GeneratedDeviceListInfo,
		UpdateStateError
	}

	/// <summary>Bits of autoUpdateMessageFlagsFromAPI. A query is sent with 1, and its answer raises no event.</summary>
	[Flags]
	public enum AutoUpdateMessageFlags : uint
	{
		/// <summary>
		/// Each flag is a single bit so flags can be combined; for example, NoNotification |
		/// DeviceType is 0x09.
		/// </summary>
		NoNotification = 0x01,
		MultiPartMessage = 0x02,
		InitializeDeviceListBuffer = 0x04,
		DeviceType = 0x08
	}

	public enum AutoUpdateMessageSize : uint
	{
		/// <summary>The common header: length, type, flags, app number.</summary>
		AutoUpdateStruct = 16
	}

	/// <summary>
	/// Only the common 16-byte header, for message types that carry no value.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct AutoUpdateNoValueStruct
	{
		public UInt32 autoUpdateMessageLength;
		public UInt32 autoUpdateMessageType;
		public UInt32 autoUpdateMessageFlagsFromAPI;
		public UInt32 autoUpdateAppNumber;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct AutoUpdateIntegerValueStruct
	{
		public UInt32 autoUpdateMessageLength;
		public UInt32 autoUpdateMessageType;
		public UInt32 autoUpdateMessageFlagsFromAPI;
		public UInt32 autoUpdateAppNumber;
		/// <summary>
		/// One payload word after the header, making the struct 20 bytes.
		/// </summary>
		public UInt32 autoUpdateValue;
	}

	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct AutoUpdateStringValueStruct
	{
		public UInt32 autoUpdateMessageLength;
		public UInt32 autoUpdateMessageType;
		public UInt32 autoUpdateMessageFlagsFromAPI;
		public UInt32 autoUpdateAppNumber;
		/// <summary>
		/// A fixed inline buffer keeps the struct a constant 16 + 512 = 528 bytes. Fixed-size
		/// buffers require the struct to be marked unsafe.
		/// </summary>
		public fixed byte autoUpdateValue[512];
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct AutoUpdateTimeToPerformUpdateStruct
	{
		public UInt32 autoUpdateMessageLength;
		public UInt32 autoUpdateMessageType;
		public UInt32 autoUpdateMessageFlagsFromAPI;
		public UInt32 autoUpdateAppNumber;
		public UInt32 autoUpdateDayOfWeek;
		public UInt32 autoUpdateHours;
		public UInt32 autoUpdateMinutes;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct AutoUpdateTimeToPerformDiscoveryStruct
	{
		public UInt32 autoUpdateMessageLength;
		public UInt32 autoUpdateMessageType;
		public UInt32 autoUpdateMessageFlagsFromAPI;
		public UInt32 autoUpdateAppNumber;
		public UInt32 autoUpdateInterval;
		public UInt32 autoUpdateHours;
		public UInt32 autoUpdateMinutes;
	}

	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct AutoUpdateInitialInformationStruct
	{
		public UInt32 autoUpdateMessageLength;
		public UInt32 autoUpdateMessageType;
		public UInt32 autoUpdateMessageFlagsFromAPI;
		public UInt32 autoUpdateAppNumber;
		public UInt32 NumberOfFilesToGetFromRemoteServer;
		public UInt32 NumberOfFilesToSendFromControlSystemToDevices;
		/// <summary>
		/// Gives how many bytes of DeviceNameBuffer hold data; the buffer itself is always 4096
		/// bytes.
		/// </summary>
		public UInt32 DeviceNameBufferLength;
		public fixed byte DeviceNameBuffer[4096];
	}

	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct RemoteServerToControlSystemUpdateProgressStruct
	{
		public UInt32 autoUpdateMessageLength;
		public UInt32 autoUpdateMessageType;
		public UInt32 autoUpdateMessageFlagsFromAPI;
		public UInt32 autoUpdateAppNumber;
		public UInt32 CurrentFileNumberBeingTransferredFromRemoteServer;
		public UInt32 NumberOfFilesToGetFromRemoteServer;
		public UInt32 autoUpdateStatus;
		/// <summary>
		/// Gives the number of used bytes in the 512-byte name buffer that follows.
		/// </summary>
		public UInt32 CurrentFileNameBeingTransferredFromRemoteServerLength;
		public fixed byte CurrentFileNameBeingTransferredFromRemoteServer[512];
	}

	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct ControlSystemToDeviceUpdateProgressStruct
	{
		public UInt32 autoUpdateMessageLength;
		public UInt32 autoUpdateMessageType;
		public UInt32 autoUpdateMessageFlagsFromAPI;
		public UInt32 autoUpdateAppNumber;
		public UInt32 CurrentDeviceNumberToSendTo;
		public UInt32 NumberOfDevicesToSendTo;
		public UInt32 NumberOfFilesToSendFromControlSystemToSpecificDevice;
		public UInt32 CurrentFileNumberBeingTransferredFromControlSystemToSpecificDevice;
		public UInt32 CurrentFileSizeBeingTransferredToSpecificDevice;
		public UInt32 autoUpdateStatus;
		public UInt32 CurrentFileNameAndDeviceNameBufferLength;
		/// <summary>
		/// CurrentFileNameAndDeviceNameBufferLength gives how many bytes of this 1024-byte buffer
		/// are in use.
		/// </summary>
		public fixed byte CurrentFileNameAndDeviceNameBuffer[1024];
	}
}
