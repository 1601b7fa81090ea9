/*
 * Holds the in-process side of the auto-update API. It caches configuration and schedule values,
 * and it forwards each change as a typed message through an
 * AutoUpdateInterfaceAUItoAPIMessageParser. Its events are raised through the public Trigger
 * methods. The constructor first decides from the firmware version whether the instance starts
 * already initialized, then reads queue limits and timeouts from the registry, and only then
 * builds the parser that every setter and command sends through. Commands check the Initializing
 * and CancelIssued flags, and some also check AutoUpdate.UpdateInProgress, throwing
 * AutoUpdateException instead of sending. QueryForInitialStates pairs a request message with a
 * blocking wait on ApiSync.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Crestron.SimplSharp;					  
using Crestron.SimplSharp.AutoUpdate;
using Crestron.Infrastructure;
using Crestron.AutoUpdateApiCommon;
using Crestron.AutoUpdateInterface;
using Crestron.SimplSharp.Scheduler;

namespace Crestron.AutoUpdateApiInternal
{
	/// <summary>
	/// Keeps a local copy of every value it sends, so getters answer from that copy without a round
	/// trip; the copy shows what was last sent, not any reply.
	/// </summary>
	internal class AutoUpdateInternal

	{
		public event AutoUpdate.InitialUpdateInformationChangeEventHandler InitialUpdateInformationChange;
		/// <summary>
		/// Default instance with an empty device list from the parameterless constructor;
		/// TriggerInitialUpdateInformationChangeEvent builds fresh arguments and does not update
		/// this field.
		/// </summary>
		internal InitialUpdateInformationEventArgs InitialUpdateInformation;
		/// <summary>
		/// Handlers get a read-only wrapper around devicesFound itself, so later changes the caller
		/// makes to that list show through the wrapper.
		/// </summary>
		public void TriggerInitialUpdateInformationChangeEvent(uint numberOfFilesToGetFromRemoteServer,
															   uint numberOfFilesToSendFromControlSystemToDevices, 
															   List<string> devicesFound)
		{
			if (InitialUpdateInformationChange != null)
					InitialUpdateInformationChange(new InitialUpdateInformationEventArgs(numberOfFilesToGetFromRemoteServer, numberOfFilesToSendFromControlSystemToDevices, devicesFound));
		}
		public event AutoUpdate.AutoUpdateChangeEventHandler AutoUpdateChange;
		public void TriggerAutoUpdateChangeEvent(int EventId)
		{
			if (AutoUpdateChange != null)
				AutoUpdateChange(new AutoUpdateEventArgs(EventId));
		}
		public event AutoUpdate.RemoteServerToControlSystemUpdateProgressChangeEventHandler RemoteServerToControlSystemUpdateProgressChange;
		/// <summary>
		/// autoUpdateStatus is cast straight to eCurrentTransferStatus with no range check; a
		/// number with no named member still becomes an enum value.
		/// </summary>
		public void TriggerRemoteServerToControlSystemUpdateProgressChangeEvent(uint currentFileNumberBeingTransferredFromRemoteServer,
																				 uint numberOfFilesToGetFromRemoteServer,
																				 uint autoUpdateStatus, string currentFileNameBeingTransferredFromRemoteServer)
		{
			if (RemoteServerToControlSystemUpdateProgressChange != null)
				RemoteServerToControlSystemUpdateProgressChange(new RemoteServerToControlSystemUpdateProgressEventArgs(currentFileNumberBeingTransferredFromRemoteServer, numberOfFilesToGetFromRemoteServer, (eCurrentTransferStatus)autoUpdateStatus, currentFileNameBeingTransferredFromRemoteServer));
		}
		public event AutoUpdate.ControlSystemToDeviceUpdateProgressChangeEventHandler ControlSystemToDeviceUpdateProgressChange;
		/// <summary>
		/// Both status arguments are cast to eCurrentTransferStatus the same way, and the ten
		/// values go to the event args constructor in this order.
		/// </summary>
		public void TriggerControlSystemToDeviceUpdateProgressChangeEvent(uint currentDeviceNumber, uint numberOfDevices,
																			uint numberOfFilesToSendFromControlSystemToSpecificDevice,
																			uint currentFileNumberBeingTransferredFromControlSystemToSpecificDevice,
																			uint currentFileSizeBeingTransferredToSpecificDevice,
																			uint currentAutoUpdateStatus, string currentFileNameBeingTransferredToSpecificDevice,
																			string currentNameOfDeviceBeingTransferredTo, string currentSubcomponentDevicename, uint currentSubcomponentFileTransferStatus)
		{
			if (ControlSystemToDeviceUpdateProgressChange != null)
				ControlSystemToDeviceUpdateProgressChange(new ControlSystemToDeviceUpdateProgressEventArgs(currentDeviceNumber, numberOfDevices,
																											 numberOfFilesToSendFromControlSystemToSpecificDevice,
																											 currentFileNumberBeingTransferredFromControlSystemToSpecificDevice,
																											 currentFileSizeBeingTransferredToSpecificDevice,
																											 (eCurrentTransferStatus)currentAutoUpdateStatus, currentFileNameBeingTransferredToSpecificDevice,
																											 currentNameOfDeviceBeingTransferredTo, currentSubcomponentDevicename, (eCurrentTransferStatus)currentSubcomponentFileTransferStatus));
		}


		
		/// <summary>
		/// Built last in the constructor from the registry-derived limits; every setter and command
		/// below sends through it.
		/// </summary>
		public AutoUpdateInterfaceAUItoAPIMessageParser msgParser;

		private eAutoUpdateState _autoUpdateState = eAutoUpdateState.UpdateInitializing;
		/// <summary>
		/// Starts as UpdateInitializing; in this class only PerformUpdateInResponseToEvent reads
		/// it, and only UpdateIsAvailable lets that call send.
		/// </summary>
		internal eAutoUpdateState AutoUpdateState
		{
			get
			{
				return _autoUpdateState;
			}

			set
			{
				_autoUpdateState = value;
			}
		}

		/// <summary>
		/// In the constructor we initialize the list and identify the maximum number of characters
		/// that we have to work with.
		/// </summary>
		internal AutoUpdateInternal()
		{

			//Set 1.501.0023 as the version which should return what the control system's native firmware version is
			Version sixDotFourOrLaterVersion = new Version("1.501.0023");
			// While Initializing is true, the command methods throw; the firmware check below is
			// the only place here that clears it.
			Initializing = true;
			AutoUpdateState = eAutoUpdateState.UpdateInitializing;

			// An empty or missing firmware string skips the version comparison and marks
			// initialization as done at once.
			if (string.IsNullOrEmpty(InitialParametersClass.FirmwareVersion))
			{
				ErrorLog.Warn("Auto update API is unable to detect firmware version of control system.");
				Initializing = false;
				AutoUpdateState = eAutoUpdateState.UpdateInitialized;
			}
			else
			{
				// Version's constructor throws if the string is not in
				// major.minor[.build[.revision]] form, so an unparsable firmware string fails
				// construction.
				var firmwareVersion = new Version(InitialParametersClass.FirmwareVersion);
				// Older firmware is also marked initialized immediately; newer firmware leaves
				// Initializing true until it is cleared outside this constructor.
				if (firmwareVersion < sixDotFourOrLaterVersion)
				{
					ErrorLog.Warn(string.Format("Auto update API has detected an older firmware ({0}), please upgrade to {1} or later for better API synchronization.", firmwareVersion, sixDotFourOrLaterVersion));
					Initializing = false;
					AutoUpdateState = eAutoUpdateState.UpdateInitialized;
				}
			}
			// Must exist before QueryForInitialStates is called, since that method waits on it.
			ApiSync = new CEvent(false, false);
			
			RegistryKey rKey;
			// Opened read-only; if the key is missing, the field initializers below stay in
			// effect.
			rKey = rKey = Registry.LocalMachine?.OpenSubKey("Crestron\\Start\\AutoUpdateInterface\\", false);
			if (rKey != null)
			{
                // A GetValue default applies only when the key exists but the value does not.
                // Convert.ToUInt32 throws on negative or non-numeric entries, and a stored value
                // above int.MaxValue wraps in the cast, e.g. 4294967295 becomes -1.
                _maxAppMessageQSize = (int)Convert.ToUInt32(rKey.GetValue("maxAppMessageQSize", 250));
                _maxAppMessageSize = (int)Convert.ToUInt32(rKey.GetValue("maxAppMessageSize", 4196));

                // Defaults here and in the field initializers differ: with the key present but no
                // value, priority is 150 and the queue timeout 10000; with no key, they are 155
                // and 1000.
                _perAppThreadPriority = (int)Convert.ToUInt32(rKey.GetValue("auMsgHandlerThreadPriority", 150));
                _queueWriteTimeout = (int)Convert.ToUInt32(rKey.GetValue("QueueWriteTimeout", 10000));
				// Milliseconds that QueryForInitialStates waits on ApiSync.
				_apiSyncWaitTimeout = (int) Convert.ToUInt32(rKey.GetValue("ApiWaitSyncTimeout", 20000));
				rKey.Close();
			}

			InitialUpdateInformation = new InitialUpdateInformationEventArgs();
			GeneratedDeviceLists = new GeneratedDeviceListsEventArgs();
            // The parser is given the application number, the four registry-derived limits and
            // this instance.
            msgParser = new AutoUpdateInterfaceAUItoAPIMessageParser((int)InitialParametersClass.ApplicationNumber, _maxAppMessageQSize, _maxAppMessageSize, _queueWriteTimeout, _perAppThreadPriority, this);
		}

		/// <summary>
		/// The setter sends 1 for true and 0 for false as an integer message; the getter only
		/// returns the cached field. VerifySignature and DisAllowDowngrade follow the same pattern.
		/// </summary>
		internal bool Enable
		{
			get
			{
				return _enable;
			}

			set
			{
				_enable = value;
                msgParser.CreateAndSendIntegerStruct(AutoUpdateMessageTypes.Enable, _enable ? (uint)1 : (uint)0, false);
			}
		}
		internal bool _enable;

		internal bool VerifySignature
		{
			get
			{
				return _verifySignature;
			}

			set
			{
				_verifySignature = value;
                msgParser.CreateAndSendIntegerStruct(AutoUpdateMessageTypes.VerifySignature, _verifySignature ? (uint)1 : (uint)0, false);
			}
		}
		internal bool _verifySignature;

		internal bool DisAllowDowngrade
		{
			get
			{
				return _disAllowDowngrade;
			}

			set
			{
				_disAllowDowngrade = value;
                msgParser.CreateAndSendIntegerStruct(AutoUpdateMessageTypes.DisAllowDowngrade, _disAllowDowngrade ? (uint)1 : (uint)0, false);
			}
		}
		internal bool _disAllowDowngrade;

		internal string ManifestURL
		{
			get
			{
				return _manifestURL;
			}

			set
			{
				string testFilename = value;
				bool lettersOnlyBeforeColon;
				bool illegalFilenameCharacters;
                // TestFilename may rewrite testFilename through ref, so the length limit and the
                // stored value apply to the rewritten string, not to the caller's.
                bool filenameOrUrlIsValid = AuiUtils.TestFilename(ref testFilename, true, out lettersOnlyBeforeColon, out illegalFilenameCharacters);
				// Length is tested before validity, so a 600-character illegal string reports the
				// length error; nothing is stored or sent when either check throws.
				if (testFilename.Length > 512)
				{
					throw new ArgumentOutOfRangeException("ManifestURL",string.Format("Manifest URL cannot be greater than {0} characters.", 512));
				}
				if (!filenameOrUrlIsValid)
				{
                    throw new ArgumentOutOfRangeException("ManifestURL", "Manifest is not a legal URL or filename.");
				}
				_manifestURL = testFilename;
				msgParser.CreateAndSendStringStruct(AutoUpdateMessageTypes.ManifestUrl, _manifestURL, false);
			}
		}
		internal string _manifestURL;

		internal string PluginCatalogURL
		{
			get
			{
				return _pluginCatalogURL;
			}

			set
			{
				string testFilename = value;
                bool lettersOnlyBeforeColon, illegalFilenameCharacters;
                // Same checks, limit and order as ManifestURL.
                bool filenameOrUrlIsValid = AuiUtils.TestFilename(ref testFilename, true, out lettersOnlyBeforeColon, out illegalFilenameCharacters);
				if (testFilename.Length > 512)
				{
					throw new ArgumentOutOfRangeException("PluginCatalogURL",string.Format("Plugin Catalog URL cannot be greater than {0} characters.", 512));
				}
				if (!filenameOrUrlIsValid)
				{
					throw new ArgumentOutOfRangeException("PluginCatalogURL", "Plugin Catalog URL is not a legal URL or filename.");
				}
				_pluginCatalogURL = testFilename;
                msgParser.CreateAndSendStringStruct(AutoUpdateMessageTypes.PluginCatalogUrl, _pluginCatalogURL, false);
			}
		}
		internal string _pluginCatalogURL;

		internal string RemoteServerLoginName
		{
			get
			{
				return _remoteServerLoginName;
			}

			set
			{
				// No validation here; whatever string is given, including null or empty, is cached
				// and sent as is. The other login and device-connect setters behave the same way.
				_remoteServerLoginName = value;
                msgParser.CreateAndSendStringStruct(AutoUpdateMessageTypes.RemoteServerLoginName, _remoteServerLoginName, false);
			}
		}
		internal string _remoteServerLoginName;

		internal string RemoteServerLoginPassword
		{
			get
			{
				return _remoteServerLoginPassword;
			}

			set
			{
				_remoteServerLoginPassword = value;
                msgParser.CreateAndSendStringStruct(AutoUpdateMessageTypes.RemoteServerLoginPassword, _remoteServerLoginPassword, false);
			}
		}
		internal string _remoteServerLoginPassword;

        internal string DeviceConnectUsername
        {
            get
            {
                return _deviceConnectUsername;
            }

            set
            {
                _deviceConnectUsername = value;
                msgParser.CreateAndSendStringStruct(AutoUpdateMessageTypes.DeviceConnectUsername, _deviceConnectUsername, false);
            }
        }
        internal string _deviceConnectUsername;

        internal string DeviceConnectPassword
        {
            get
            {
                return _deviceConnectPassword;
            }

            set
            {
                _deviceConnectPassword = value;
                msgParser.CreateAndSendStringStruct(AutoUpdateMessageTypes.DeviceConnectPassword, _deviceConnectPassword, false);
            }
        }
        internal string _deviceConnectPassword;

		
        /// <summary>
        /// These four are plain storage; unlike the backed properties above, setting them sends no
        /// message.
        /// </summary>
        internal string LastManifestDownloadDateTime{get; set;}
        
		internal string LastErrorReceived { get; set; }

		internal string LastManifestCheckDateTime { get; set; }

		internal string LastManifestCheckStatus { get; set; }

		/// <summary>
		/// Set by CancelUpdate and not cleared in this class; while true, every command here except
		/// PerformUpdateInResponseToEvent throws.
		/// </summary>
		internal bool CancelIssued;

		internal void CancelUpdate()
		{
			if (Initializing)
			{
				throw new AutoUpdateException("Auto update is still initializing");
			}
			// A second cancel is rejected rather than resent.
			if (CancelIssued)
			{
				throw new AutoUpdateException("Cancellation is already in progress");
			}
			CancelIssued = true;
            msgParser.CreateAndSendNoValueStruct(AutoUpdateMessageTypes.CancelUpdate, false);
		}
		/// <summary>
		/// Unlike CheckNow and GenerateDeviceLists, does not check AutoUpdate.UpdateInProgress, so
		/// it can be sent while an update runs.
		/// </summary>
		internal void ForceUpdateNow()
		{
			if (Initializing)
			{
				throw new AutoUpdateException("Auto update is still initializing");
			}
			if (CancelIssued)
			{
				throw new AutoUpdateException("Cancellation is already in progress");
			}
            msgParser.CreateAndSendNoValueStruct(AutoUpdateMessageTypes.ForceUpdate, false);
		}
		internal void CheckNow()
		{
			if (Initializing)
			{
				throw new AutoUpdateException("Auto update is still initializing");
			}
			if (CancelIssued)
			{
				throw new AutoUpdateException("Cancellation is already in progress");
			}
			// Checks run in this order, so during initialization the caller sees the initializing
			// message even if an update is also running.
			if (AutoUpdate.UpdateInProgress)
			{
				throw new AutoUpdateException("Auto update is currently running");
			}
            msgParser.CreateAndSendNoValueStruct(AutoUpdateMessageTypes.CheckNow, false);
		}
		internal void GenerateDeviceLists()
		{
			if (Initializing)
			{
				throw new AutoUpdateException("Auto update is still initializing");
			}
			if (CancelIssued)
			{
				throw new AutoUpdateException("Cancellation is already in progress");
			}
			if (AutoUpdate.UpdateInProgress)
			{
				throw new AutoUpdateException("Auto update is currently running");
			}
            msgParser.CreateAndSendNoValueStruct(AutoUpdateMessageTypes.GenerateDeviceLists, false);
		}
		internal void PerformUpdateInResponseToEvent(bool performUpdate)
		{
			// In any other state the call is ignored without error, so a response that arrives
			// after the state changes sends nothing.
			if (this.AutoUpdateState == eAutoUpdateState.UpdateIsAvailable)
			{
                msgParser.CreateAndSendIntegerStruct(AutoUpdateMessageTypes.PerformUpdateInResponseToEvent, performUpdate ? (uint)1 : (uint)0, false);
			}
		}

		/// <summary>
		/// Public fields written by ChangeTimeToPerformUpdate; until then they hold default values
		/// (enum value zero, hour 0, minute 0).
		/// </summary>
		public ScheduledEventCommon.eWeekDays AuTimeDayToPerformUpdate;
		public uint AuTimeHour;
		public uint AuTimeMinute;

		/// <summary>
		/// No range check on hour or minute; the values are cached first, then sent cast to int.
		/// </summary>
		public void ChangeTimeToPerformUpdate(ScheduledEventCommon.eWeekDays dayToPerformUpdate, uint hour, uint minute)
		{
      
			AuTimeDayToPerformUpdate = dayToPerformUpdate;
			AuTimeHour = hour;
			AuTimeMinute = minute;
			this.msgParser.CreateAndSendTimeToPerformUpdateStruct(dayToPerformUpdate, (int)hour, (int)minute, false);

		}
		/// <summary>
		/// Returns the cached fields and does not query the other side.
		/// </summary>
		public void GetTimeToPerformUpdate(out ScheduledEventCommon.eWeekDays scheduledDay , out uint hours , out uint minutes)
		{
            scheduledDay = AuTimeDayToPerformUpdate;
			hours = AuTimeHour;
			minutes = AuTimeMinute;
			
		}
		public event AutoUpdate.TimeToPerformUpdateChangeEventHandler TimeToPerformUpdateChange;

		/// <summary>
		/// Does not update the Au* fields, so GetTimeToPerformUpdate keeps returning the last
		/// values stored by ChangeTimeToPerformUpdate or by direct field writes.
		/// </summary>
		public void TriggerTimeToPerformUpdateChangeEvent(ScheduledEventCommon.eWeekDays dayToPerformUpdate, uint hour, uint minute)
		{
			if (TimeToPerformUpdateChange != null)
				TimeToPerformUpdateChange(new TimeToPerformUpdateEventArgs(dayToPerformUpdate, hour, minute));
		}
			
		


		internal uint PollIntervalTime
		{
			get
			{
				return _pollIntervalTime;
			}

			set
			{
				_pollIntervalTime = value;
                // Sends the uint unchanged, with no unit conversion or range check here.
                msgParser.CreateAndSendIntegerStruct(AutoUpdateMessageTypes.PollIntervalTime, _pollIntervalTime, false);
			}
		}
		internal uint _pollIntervalTime;

		internal bool ChangePollIntervalTime(uint intervalInHours)
		{
            return false;
		}
		public event AutoUpdate.GeneratedDeviceListsChangeEventHandler GeneratedDeviceListsChange;
		/// <summary>
		/// Default instance with two empty lists; TriggerGeneratedDeviceListsChangeEvent does not
		/// replace it.
		/// </summary>
		internal GeneratedDeviceListsEventArgs GeneratedDeviceLists;
		public void TriggerGeneratedDeviceListsChangeEvent(List<string> allDiscoveredDevices, List<string> discoveredDevicesFilteredByManifest)
		{
			if (GeneratedDeviceListsChange != null)
				GeneratedDeviceListsChange(new GeneratedDeviceListsEventArgs(allDiscoveredDevices, discoveredDevicesFilteredByManifest));
		}

		/// <summary>
		/// Blocks the calling thread. The request carries the ApiCall value as a uint. Wait returns
		/// false after _apiSyncWaitTimeout ms (20000 unless the registry overrides it), and that
		/// failure is only logged, so the caller continues with whatever is cached.
		/// </summary>
		internal void QueryForInitialStates(ApiCall fromWhichApiCall)
		{
            msgParser.CreateAndSendIntegerStruct(AutoUpdateMessageTypes.InitialStateSyncForApiStart, (uint)fromWhichApiCall, false);
			if (!ApiSync.Wait(this._apiSyncWaitTimeout))
			{
                // {0:d2} pads the application number to two digits, e.g. 1 becomes App01.
                Logger.Error(string.Format("Could not sync App{0:d2} within timeout period", InitialParametersClass.ApplicationNumber));
			}
		}

		/// <summary>
		/// Public, so it can be signalled from outside this class; QueryForInitialStates is the
		/// only waiter here.
		/// </summary>
		public CEvent ApiSync;

		/// <summary>
		/// These initializers hold unless the registry key exists, in which case the constructor
		/// replaces all five.
		/// </summary>
		private int _maxAppMessageQSize = 250;
		private int _maxAppMessageSize = 4196;
		private int _perAppThreadPriority = 155;
		private int _queueWriteTimeout = 1000;
		private int _apiSyncWaitTimeout = 20000;
	/// <summary>
	/// Starts true; the constructor clears it only for unknown or older firmware.
	/// </summary>
	internal bool Initializing = true;
	
	}
}
