/*
 * Names the AutoUpdate engine states, the file transfer outcomes, and the integer ids of
 * AutoUpdateChange events. The two transfer enums share one numbering, so casting a value from one
 * to the other keeps its name. The AutoUpdateChange ids run from 1 to 31 with no gaps.
 */
namespace Crestron.SimplSharp.AutoUpdate
{
	/// <summary>The AutoUpdate engine's state, as it reports it in AutoUpdateState messages.</summary>
	public enum eAutoUpdateState : uint
	{
		/// <summary>
		/// This numbering differs from AutoUpdateMessageTypes. UpdateIsAvailable is 3 here but 16
		/// there, so a numeric cast between the two enums lands on the wrong name.
		/// </summary>
		UpdateStateNone = 0,
		UpdateInitializing, UpdateInitialized, UpdateIsAvailable, UpdateWaiting, UpdateConfirmed, UpdateDenied,
		UpdateConfirmedViaTimeout, UpdateStarted, UpdateStartedWithNoConfirmation, UpdateDownloadingPlugins,
		UpdateRunningDiscovery, UpdateRunning, UpdateFinished, UpdateCancellationInProgress,
		UpdateCancellationThroughForceInProgress, UpdateCancellationComplete, GeneratingDeviceLists,
		GeneratingDeviceListsFinished
	}

	/// <summary>State of a file transfer; numbered like eRemoteServer2CSFileTransferResult, which is passed as one.</summary>
	public enum eCurrentTransferStatus : uint
	{
		/// <summary>
		/// Same order as eRemoteServer2CSFileTransferResult, from Unknown = 0 through
		/// AlreadyUpToDate = 5.
		/// </summary>
		Unknown = 0, InProgress, Complete, Configured, Failed, AlreadyUpToDate
	}

	public enum eRemoteServer2CSFileTransferResult : uint
	{
		Unknown = 0, InProgress, Complete, Configured, Failed, AlreadyUpToDate
	}

	/// <summary>The EventId values of the AutoUpdateChange event.</summary>
	public static class AutoUpdateChange
	{
		/// <summary>
		/// The ids start at 1, so an EventId of 0 matches no constant here.
		/// </summary>
		public const int Enabled = 1;
		public const int ManifestUrl = 2;
		public const int PollIntervalTime = 3;
		public const int RemoteServerLoginName = 4;
		public const int RemoteServerLoginPassword = 5;
		public const int PluginCatalogUrl = 6;
		public const int DeviceConnectUsername = 7;
		public const int DeviceConnectPassword = 8;
		public const int VerifySignature = 9;
		public const int DisAllowDowngrade = 10;
		public const int UpdateIsAvailable = 11;
		public const int UpdateStarted = 12;
		public const int UpdateRunning = 13;
		public const int UpdateWaiting = 14;
		public const int UpdateHasFinished = 15;
		public const int UpdateCancelInProgress = 16;
		public const int UpdateCancelComplete = 17;
		public const int UpdateCancellationThroughForceInProgress = 18;
		public const int UpdateStartedWithNoConfirmation = 19;
		public const int UpdateConfirmed = 20;
		public const int UpdateDenied = 21;
		public const int UpdateConfirmedViaTimeout = 22;
		public const int UpdateDownloadingPlugins = 23;
		public const int UpdateRunningDiscovery = 24;
		public const int UpdateInitialized = 25;
		public const int LastManifestDownloadDateTime = 26;
		public const int LastManifestCheckDateTime = 27;
		public const int LastManifestCheckStatus = 28;
		public const int ErrorMessage = 29;
		public const int GeneratingDeviceLists = 30;
		public const int GeneratingDeviceListsFinished = 31;
	}
}
