/*
 * Logs one account into the cloud API, discovers its panels and publishes each panel's connection
 * details to NanoleafDeviceRegistry as BridgeSettings, which panel objects listen for. Those
 * BridgeSettings fields are reused: Host holds the device id, ApiKey the IP, Name the token,
 * Username the MAC without colons and Timeout this account id. Initialise must run first, with
 * HandleLoginResponse and HandleLicenceInfoUpdate assigned, since both are invoked without null
 * checks. The first Initialise also checks the licence and subscribes to EventHub; later calls
 * only re-run cloud setup. Dispose undoes the timer, subscriptions and cloud client.
 */
using System;
using System.Collections.Generic;
using Crestron.SimplSharp;

using Newtonsoft.Json.Linq;
using Zenvatix.SimplSharp.Nanoleaf.Common;

namespace Zenvatix.SimplSharp.Nanoleaf
{
	/// <summary>
	/// This class represents a nanoleaf cloud account that contains multiple panels
	/// </summary>
	public class NanoleafAccount : IDisposable
	{
		private CloudClient _cloudApi;
		private string _email;
		private string _password;
		private IDictionary<string, NanoleafShapePanel> _shapePanels = new Dictionary<string, NanoleafShapePanel>();

		/// <summary>
		/// Also written into each BridgeSettings Timeout slot, so panels can tell which account
		/// registered them.
		/// </summary>
		private int _accountId;

		/// <summary>
		/// Separates the first Initialise call, which subscribes to EventHub, from repeat calls,
		/// which only refresh the registration.
		/// </summary>
		internal bool isInitialised;

		internal CTimer licenceTimer;

		/// <summary>
		/// Starts true; LicenceCheck leaves it true, and only the evaluation timer turns it false.
		/// </summary>
		internal bool licenceActive = true;

		private NanoleafDelegate _handleLicenceInfoUpdate;
		private NanoleafUShortDelegate _handleLoginResponse;
		private CCriticalSection _moduleLock = new CCriticalSection();

		public NanoleafAccount()
		{
			
		}

		public NanoleafDelegate HandleLicenceInfoUpdate
		{
			get => _handleLicenceInfoUpdate;
			set => _handleLicenceInfoUpdate = value;
		}

		public NanoleafUShortDelegate HandleLoginResponse
		{
			get => _handleLoginResponse;
			set => _handleLoginResponse = value;
		}

		/// <summary>
		/// The cast wraps ids above 65535, e.g. 65536 reads back as 0.
		/// </summary>
		public ushort GetAccountId() => (ushort) _accountId;
		
		public ushort IsLicenceActive() => IsLicenced() ? (ushort) 1 : (ushort) 0;

		public void SetAccountId(int accountId) => _accountId = accountId;

		public void Initialise(string email, string password, string licence, int accountModuleId)
		{
			if (isInitialised)
			{
				// Removal runs before _accountId is overwritten below, so it uses the previous id.
				NanoleafDeviceRegistry.RemoveAccount(_accountId);
			}
			else
			{
				LicenceCheck(licence);
				
				EventHub.AddPanelUpdatedHandler(ModulePanelUpdate);
				EventHub.SetLogUpdate(EventHub.GetLogUpdate() + new NanoleafLogDelegate(IgnoreLogUpdate));
				EventHub.SetDebugLogUpdate(EventHub.GetDebugLogUpdate() + new NanoleafLogDelegate(IncomingDebugLogUpdate));
				EventHub.Initialise();
			}
			
			_email = email;
			_password = password;
			_accountId = accountModuleId;
		
			SetupCloudApi();
		
			NanoleafDeviceRegistry.RegisterAccount(this);

			isInitialised = true;
		}

		/// <summary>
		/// Reports 0 while connecting, then 1 or 0 from the login result; panel updates are skipped
		/// when discovery returns null.
		/// </summary>
		private void SetupCloudApi()
		{
			HandleLoginResponse(0);

			_cloudApi = new CloudClient(_email, _password, "YOUR_CLIENT_ID",
				"YOUR_CLIENT_SECRET");
			
			_cloudApi.SetLogger(_cloudApi.GetLogger() + new NanoleafLogDelegate(IncomingDebugLogUpdate));
			_cloudApi.ConnectToApi();

			HandleLoginResponse(_cloudApi.IsLoggedIn() ? (ushort) 1 : (ushort) 0);
			
			var panelStatuses = _cloudApi.DiscoverDevices();
			
			if (panelStatuses != null)
			{
				UpdateNanoleafShapePanels(panelStatuses);
			}
		}

		private void CleanUpCloudApi()
		{
			_cloudApi = null;
		}
		
		/// <summary>
		/// Refreshes a registry entry when EventHub reports a known device id: address and port
		/// come from the event, name and host stay as stored.
		/// </summary>
		private void ModulePanelUpdate(object sender, PanelEventArgs args)
		{
			var mac = args.GetData()["id"];

			if (NanoleafDeviceRegistry.HasDeviceNamed(mac))
			{
				var recordToUpdate = NanoleafDeviceRegistry.LookupDevice(mac);
				var panelRecord = new BridgeSettings();

				panelRecord.SetApiKey(args.GetAddress().ToString());
				panelRecord.SetPort((int) args.GetPort());
				panelRecord.SetName(recordToUpdate.GetName());
				panelRecord.SetHost(recordToUpdate.GetHost());
				panelRecord.SetUsername(recordToUpdate.GetUsername().Replace(":", ""));
				// Account id travels in the Timeout slot.
				panelRecord.SetTimeout(_accountId);

				NanoleafDeviceRegistry.RegisterDevice(panelRecord);
			}
		}

		private void UpdateNanoleafShapePanels(List<DiscoveredPanel> panelConnections)
		{
			try
			{
				if (panelConnections == null)
				{
					DebugLog.LogNotice("NanoleafAccount", "UpdateShapePanels",
						"No panel connections found via mDNS");
					return;
				}

				if (_shapePanels == null || _shapePanels.Values == null)
				{
					DebugLog.LogError("NanoleafAccount", "UpdateShapePanels",
						"No panels connected to platform driver");
					return;
				}

				// Mark all nanoleaf shape panels as not present before running an update on them
				foreach (var nanoleafShapePanel in _shapePanels.Values)
				{
					nanoleafShapePanel.IsPresent = false;
				}

				foreach (var panelConnection in panelConnections)
				{
					if (NanoleafDeviceRegistry.HasDeviceNamed(panelConnection.GetId()))
					{
						var recordToUpdate = NanoleafDeviceRegistry.LookupDevice(panelConnection.GetId());

						var updatePanelRecord = new BridgeSettings();
						updatePanelRecord.SetHost(panelConnection.GetId());
						updatePanelRecord.SetApiKey(panelConnection.GetIp());
						updatePanelRecord.SetPort(panelConnection.GetPort());
						updatePanelRecord.SetName(panelConnection.GetToken());
						updatePanelRecord.SetUsername(recordToUpdate.GetUsername().Replace(":", ""));
						updatePanelRecord.SetTimeout(_accountId);

						NanoleafDeviceRegistry.RegisterDevice(updatePanelRecord);

						DebugLog.LogNotice("NanoleafAccount", "UpdateShapePanels",
							"Panel " + panelConnection.GetId() + " updated.");
					}
					else
					{
						var updatePanelRecord = new BridgeSettings();
						updatePanelRecord.SetHost(panelConnection.GetId());
						updatePanelRecord.SetApiKey(panelConnection.GetIp());
						updatePanelRecord.SetUsername(panelConnection.GetMac().Replace(":", ""));
						updatePanelRecord.SetPort(panelConnection.GetPort());
						updatePanelRecord.SetName(panelConnection.GetToken());
						updatePanelRecord.SetTimeout(_accountId);

						NanoleafDeviceRegistry.RegisterDevice(updatePanelRecord);

						DebugLog.LogNotice("NanoleafAccount", "CreateShapePanel",
							"Shape panel " + panelConnection.GetMac() + " added.");
					}
				}
			}
			catch (Exception ex)
			{
				DebugLog.LogError("NanoleafAccount", "UpdateShapePanels",
					"{0} - {1}", ex.Message, ex.StackTrace);
			}
		}

		public bool IsLicenced() => licenceActive;

		/// <summary>
		/// A null licence is checked as an empty string. Either result leaves licenceActive true: a
		/// failed check starts a 3,600,000 ms (one hour) evaluation timer, a valid one disposes any
		/// running timer. Listeners are notified in both cases.
		/// </summary>
		private void LicenceCheck(string licence)
		{
			var checkLicence = string.IsNullOrEmpty(licence) ? "" : licence;
			licenceActive =
				LicenceChecker.Check("Nanoleaf", "DanceDanceRevolutionOnYourWall",
					checkLicence, true);

			// Start an evaluation mode timer if there is no valid licence
			if (!licenceActive)
			{
				licenceActive = true;
				licenceTimer = new CTimer(EvaluationModeTimer, 3600000);
			}
			else
			{
				// Make sure the licenced device can work without evaluation mode
				licenceActive = true;
				// A licence does not need an evaluation mode timer.
				if (licenceTimer != null)
				{
					licenceTimer.Stop();
					if (!licenceTimer.Disposed)
					{
						licenceTimer.Dispose();
					}

					licenceTimer = null;
				}
			}

			HandleLicenceInfoUpdate();
		}

		/// <summary>
		/// Runs once, when the hour ends: clears licenceActive, notifies listeners, then disposes
		/// the timer.
		/// </summary>
		private void EvaluationModeTimer(object userSpecific)
		{
			DebugLog.LogError("NanoleafAccount", "Trial Period", "Trial mode has expired.");
			licenceActive = false;
			HandleLicenceInfoUpdate();
			CleanUpEvaluationModeTimer();
		}

		private void CleanUpEvaluationModeTimer()
		{
			if (licenceTimer != null)
			{
				licenceTimer.Stop();
				licenceTimer.Dispose();
				licenceTimer = null;
			}
		}

		public void Dispose()
		{
			// Stop the evaluation mode timer
			CleanUpEvaluationModeTimer();
			
			// Remove module level subscriptions
			EventHub.RemovePanelUpdatedHandler(ModulePanelUpdate);
			
			// Remove log event subscriptions
			EventHub.SetLogUpdate(EventHub.GetLogUpdate() - new NanoleafLogDelegate(IgnoreLogUpdate));
			// Delegate removal compares target and method, so a fresh delegate instance detaches
			// the one added in Initialise.
			EventHub.SetDebugLogUpdate(EventHub.GetDebugLogUpdate() - new NanoleafLogDelegate(IncomingDebugLogUpdate));

			// Dispose of cloud api
			CleanUpCloudApi();
			
			// Stop the critical section
			_moduleLock.Dispose();
			_moduleLock = null;
		}

		/// <summary>
		/// Every cloud and EventHub debug message is written at error level.
		/// </summary>
		private void IncomingDebugLogUpdate(string category, string type, string logMessage,
			params object[] logMessageParams)
		{
			DebugLog.LogError(category, type, logMessage, logMessageParams);
		}

		/// <summary>
		/// Subscribed to the general log so those messages are discarded.
		/// </summary>
		private void IgnoreLogUpdate(string category, string type, string logMessage,
			params object[] logMessageParams)
		{
			
		}
	}
}
