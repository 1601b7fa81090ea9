/*
 * Represents one panel, identified by an uppercased MAC, for a control system. It waits for a
 * NanoleafDeviceRegistry entry whose username equals that MAC, then builds a
 * NanoleafLocalTransport from the entry's ApiKey (IP), port and Name (token), starts its event
 * stream and loads the current state. Transport events flow through Handle/Update methods that
 * rescale values and raise the public delegates; public setters scale the other way and call the
 * transport. Most paths are gated on the registry's licence state for the owning account, and
 * delegates are invoked without null checks, so all must be assigned before Initialise.
 */
using System;
using System.Collections.Generic;
using Crestron.SimplSharp;
using Zenvatix.SimplSharp.Nanoleaf.Common;

namespace Zenvatix.SimplSharp.Nanoleaf
{
	public class NanoleafShapePanel : IDisposable
	{
		private NanoleafLocalTransport _panelTransport;

		private NanoleafLogDelegate _shapeError;
		private NanoleafLogDelegate _shapeWarning;

		private NanoleafUShortDelegate _handlePanelStatusUpdate;
		private NanoleafUShortDelegate _handleConnectionUpdate;
		private NanoleafDelegate _handleTempRangeUpdate;
		private NanoleafSceneDelegate _handleSceneListUpdate;
		private NanoleafSimplSharpStringDelegate _handleCurrentSceneUpdate;
		private NanoleafUShortDelegate _handlePanelGesture;
		private NanoleafUShortDelegate _handleBrightnessUpdate;
		private NanoleafUShortDelegate _handleColorTemperatureUpdate;
		private NanoleafUShortDelegate _handleHueUpdate;
		private NanoleafUShortDelegate _handleSaturationUpdate;
		
		// LIGHT
		private bool _isLightOn;
		/// <summary>
		/// Brightness ratio (0 to 1) to restore on SetOn; saved when the panel reports power off.
		/// </summary>
		private double _lightBrightness;
		/// <summary>
		/// Last brightness ratio reported by the panel.
		/// </summary>
		private double _currentBrightness;
		private string _panelManufacturer;
		private string _panelMacAddress;
		/// <summary>
		/// Default fade in seconds, used when a brightness call passes no fade.
		/// </summary>
		private int _panelSceneTransitions = 5;
		private string _panelModel;
		private string _panelSerialNo;
		/// <summary>
		/// Compared with BridgeSettings Timeout to accept removals only from this panel's account.
		/// </summary>
		private ushort _panelRegisteredAccount;
		/// <summary>
		/// Cleared by NanoleafAccount before a discovery pass.
		/// </summary>
		public bool IsPresent;
		private string _currentPanelScene;
		/// <summary>
		/// Scene name mapped to whether it is the current scene; null until the panel first sends a
		/// list.
		/// </summary>
		private IDictionary<string, bool> _sceneList;
		/// <summary>
		/// Null until the panel reports a colour temperature range.
		/// </summary>
		private Range<int> _tempRange;

		public NanoleafShapePanel()
		{
			
		}

		public NanoleafLogDelegate ShapeError
		{
			get => _shapeError;
			set => _shapeError = value;
		}

		public NanoleafLogDelegate ShapeWarning
		{
			get => _shapeWarning;
			set => _shapeWarning = value;
		}

		public NanoleafUShortDelegate HandlePanelStatusUpdate
		{
			get => _handlePanelStatusUpdate;
			set => _handlePanelStatusUpdate = value;
		}

		public NanoleafUShortDelegate HandleConnectionUpdate
		{
			get => _handleConnectionUpdate;
			set => _handleConnectionUpdate = value;
		}

		public NanoleafDelegate HandleTempRangeUpdate
		{
			get => _handleTempRangeUpdate;
			set => _handleTempRangeUpdate = value;
		}

		public NanoleafSceneDelegate HandleSceneListUpdate
		{
			get => _handleSceneListUpdate;
			set => _handleSceneListUpdate = value;
		}

		public NanoleafSimplSharpStringDelegate HandleCurrentSceneUpdate
		{
			get => _handleCurrentSceneUpdate;
			set => _handleCurrentSceneUpdate = value;
		}

		public NanoleafUShortDelegate HandlePanelGesture
		{
			get => _handlePanelGesture;
			set => _handlePanelGesture = value;
		}

		public NanoleafUShortDelegate HandleBrightnessUpdate
		{
			get => _handleBrightnessUpdate;
			set => _handleBrightnessUpdate = value;
		}

		public NanoleafUShortDelegate HandleColorTemperatureUpdate
		{
			get => _handleColorTemperatureUpdate;
			set => _handleColorTemperatureUpdate = value;
		}

		public NanoleafUShortDelegate HandleHueUpdate
		{
			get => _handleHueUpdate;
			set => _handleHueUpdate = value;
		}

		public NanoleafUShortDelegate HandleSaturationUpdate
		{
			get => _handleSaturationUpdate;
			set => _handleSaturationUpdate = value;
		}

		public string SerialNo => _panelSerialNo;
		private void SetSerialNo(string serialNo) => _panelSerialNo = serialNo;

		public string Manufacturer => _panelManufacturer;
		private void SetManufacturer(string manufacturer) => _panelManufacturer = manufacturer;

		public string Model => _panelModel;
		private void SetModel(string model) => _panelModel = model;

		/// <summary>
		/// Reports 1 only when a transport exists and the stream says connected.
		/// </summary>
		public void UpdateConnectionState(bool connected)
		{
			if (_panelTransport != null & connected)
			{
				HandleConnectionUpdate(1);
			}
			else
			{
				HandleConnectionUpdate(0);
			}
		}

		public void Initialise(ushort accountModuleId, string panelMacAddress)
		{
			NanoleafDeviceRegistry.AddDeviceAddedHandler(PanelUpdateEvent);
			NanoleafDeviceRegistry.AddDeviceRemovedHandler(AccountRemoved);

			_panelRegisteredAccount = accountModuleId;
			// Registry usernames are compared with ==, which is case-sensitive, so matching
			// entries must carry the MAC in this uppercase form.
			_panelMacAddress = panelMacAddress.ToUpper();

			// Invoke the panel not found state by forcing an over all status update
			// This will be used to handle panels not ready on startup.
			HandlePanelStatusUpdate(IsOn());

			NanoleafDeviceRegistry.RemoveDevice(panelMacAddress);
		}

		/// <summary>
		/// The first matching entry creates the transport; later ones rebuild it only if IP, port
		/// or token changed.
		/// </summary>
		private void PanelUpdateEvent(object sender, BridgeSettings args)
		{
			if (args.GetUsername() == _panelMacAddress)
			{
				if (_panelTransport == null)
				{
					InitialiseTransport(args.GetApiKey(), args.GetPort(), args.GetName());
				}
				else
				{
					UpdateTransportDetails(args.GetApiKey(), args.GetPort(), args.GetName());
				}
			}
		}
		
		/// <summary>
		/// Requires both MAC and account id to match, then detaches from the registry, so the panel
		/// ignores later entries until Initialise runs again.
		/// </summary>
		private void AccountRemoved(object sender, BridgeSettings args)
		{
			if (args.GetUsername() == _panelMacAddress && args.GetTimeout() == _panelRegisteredAccount)
			{
				NanoleafDeviceRegistry.RemoveDeviceAddedHandler(PanelUpdateEvent);
				NanoleafDeviceRegistry.RemoveDeviceRemovedHandler(AccountRemoved);
				CleanUpTransport();
				HandlePanelStatusUpdate(IsOn());
			}
		}

		public void UpdateTransportDetails(string panelIpAddress, int port, string token)
		{
			if (_panelTransport == null) return;
			var transportMatches = _panelTransport.MatchesHostAndToken(panelIpAddress, port, token);

			if (transportMatches) return;
			
			InitialiseTransport(panelIpAddress, port, token);
		}

		/// <summary>
		/// Keeps the existing token and rebuilds only on an IP or port change.
		/// </summary>
		public void UpdateTransportDetails(string panelIpAddress, int port)
		{
			if (_panelTransport == null) return;
			var transportMatches = _panelTransport.MatchesHost(panelIpAddress, port);

			if (transportMatches) return;

			InitialiseTransport(panelIpAddress, port, _panelTransport.GetAccessToken());
		}

		// Called once we have all our IP and token
		private void InitialiseTransport(string panelIpAddress, int panelPort, string token)
		{
			//Make sure that we cleanup the transport in case the module has made a mistake with adding more than one panel
			CleanUpTransport();
			// Every subscription made here must also be removed in CleanUpTransport, or a replaced
			// transport keeps calling into this panel.
			_panelTransport = new NanoleafLocalTransport(panelIpAddress, panelPort, token);

			_panelTransport.SetLogger(_panelTransport.GetLogger() + new NanoleafLogDelegate(OnLogUpdate));
			_panelTransport.OnBrightnessChanged += UpdateBrightness;
			_panelTransport.OnColourTemperatureChanged += HandleColorTemperature;
			_panelTransport.OnSaturationChanged += HandleSaturation;
			_panelTransport.OnHueChanged += HandleHue;
			_panelTransport.OnEffectChanged += HandleCurrentScene;
			_panelTransport.OnEffectsListChanged += HandleSceneUpdate;
			_panelTransport.OnPowerChanged += SetPowerState;
			_panelTransport.OnGestureChanged += HandleGesture;
			_panelTransport.OnModeReset += ClearCurrentScene;

			_panelTransport.OnStreamingStateChanged += UpdateConnectionState;

			// The stream starts before the snapshot is read, so changes after the read still
			// arrive as events.
			_panelTransport.StartEventStream();
			//Update panel states for panel in case its already online.
			AddAccountPanel(_panelTransport.GetPanelInfo());
		}

		private void CleanUpTransport()
		{
			if (_panelTransport != null)
			{
				// Stop all communications to the panel.
				_panelTransport.StopEventStream();

				_panelTransport.SetLogger(_panelTransport.GetLogger() - new NanoleafLogDelegate(OnLogUpdate));
				_panelTransport.OnBrightnessChanged -= UpdateBrightness;
				_panelTransport.OnColourTemperatureChanged -= HandleColorTemperature;
				_panelTransport.OnSaturationChanged -= HandleSaturation;
				_panelTransport.OnHueChanged -= HandleHue;
				_panelTransport.OnEffectChanged -= HandleCurrentScene;
				_panelTransport.OnEffectsListChanged -= HandleSceneUpdate;
				_panelTransport.OnPowerChanged -= SetPowerState;
				_panelTransport.OnGestureChanged -= HandleGesture;
				_panelTransport.OnModeReset -= ClearCurrentScene;

				_panelTransport.OnStreamingStateChanged -= UpdateConnectionState;

				_panelTransport = null;
			}
		}
		
		/// <summary>
		/// Loads a state snapshot. Power wins over brightness; brightness is read only when power
		/// is absent, e.g. 50 percent gives 0.5 and is reported as 32767.
		/// </summary>
		private void AddAccountPanel(PanelStatus panel)
		{
			SetSerialNo(panel.SerialNo ?? "");
			SetManufacturer(panel.Manufacturer ?? "");
			SetModel(panel.Model ?? "");

			var panelState = panel.State;
			
			if (panelState.Power != null)
			{
				_isLightOn = panelState.Power.Value;
			}
			else if (panelState.Brightness != null)
			{
				_isLightOn = true;
				var lightBrightness =
					panelState.Brightness.Value / 100.0;
				UpdateBrightness(lightBrightness);
			}

			if (panelState.ColourTemperature != null)
			{
				_tempRange = new Range<int>(panelState.ColourTemperature.Min,
					panelState.ColourTemperature.Max);
				
				// The range is stored before the callback so MinColourTemp and MaxColourTemp
				// already return the new limits.
				HandleTempRangeUpdate(); // Evaluates range state 
				
				var lightColourTemp = (long) panelState.ColourTemperature.Value;
				HandleColorTemperature(lightColourTemp);
			}

			if (panelState.Hue != null)
			{
				// Degrees become a ratio and HandleHue multiplies back, so 180 is reported as 180.
				var lightHue = panelState.Hue.Value / 360.0;
				HandleHue(lightHue);
			}

			if (panelState.Saturation != null)
			{
				// Percent to ratio, e.g. 100 becomes 1.0 and is reported as 65535.
				var lightSaturation = panelState.Saturation.Value / 100.0;

				HandleSaturation(lightSaturation);
			}

			if (panel.Effects != null)
			{
				_currentPanelScene = panel.Effects.Current ?? "";
				HandleSceneUpdate(panel.Effects.List);
			}

			if (panel.Effects != null)
			{
				var panelScenes = panel.Effects?.List;
				var currentPanelScene = panel.Effects?.Current;
				
				_currentPanelScene = currentPanelScene ?? "";
				
				HandleSceneUpdate(panelScenes);
			}
			
			HandlePanelStatusUpdate(IsOn());
		}

		public void SetOn()
		{
			HandlePanelControl(true);
		}

		public void SetOff()
		{
			HandlePanelControl(false);
		}

		public ushort IsOn() => !_isLightOn ? (ushort) 0 : (ushort) 1;
		
		/// <summary>
		/// Turning off saves the current brightness into _lightBrightness before reporting 0, so a
		/// later SetOn can restore it; until an off event arrives, _lightBrightness is 0.
		/// </summary>
		private void SetPowerState(bool onState)
		{
			if (onState)
			{
				_isLightOn = true;
				UpdateBrightness(_lightBrightness);
			}
			else
			{
				_isLightOn = false;
				_lightBrightness = GetBrightness();
				UpdateBrightness(0);
			}

			HandlePanelStatusUpdate(IsOn());
		}

		/// <summary>
		/// Power is driven through brightness with a fade of 0.
		/// </summary>
		private void HandlePanelControl(bool onState)
		{
			if (onState)
			{
				AdjustBrightness(_lightBrightness, 0); // 0 == Instant
			}
			else
			{
				AdjustBrightness(0.0, 0); // 0 == Instant
			}
		}

		/// <summary>
		/// Full scale 65535 becomes 1.0, sent as 100 percent; 32768 is sent as 50.
		/// </summary>
		public void Brightness(ushort brightnessLevel)
		{
			AdjustBrightness(BetweenVariance(brightnessLevel), null);
		}

		/// <summary>
		/// Only stored; applied by later brightness calls that pass no fade.
		/// </summary>
		public void BrightnessFadeSecs(ushort fadeSecs)
		{
			_panelSceneTransitions = fadeSecs;
		}

		private double GetBrightness() => _currentBrightness;

		private void SetBrightness(double lightBrightness)
		{
			_currentBrightness = lightBrightness;
		}

		private void UpdateBrightness(double brightnessLevel)
		{
			if (IsAccountLicensed())
			{
				SetBrightness(brightnessLevel);
				HandleBrightness(brightnessLevel);
			}
		}

		/// <summary>
		/// A null fade takes the stored default, while 0 stays 0. Percent is truncated, e.g. 0.999
		/// becomes 99. A transport must exist.
		/// </summary>
		private void AdjustBrightness(double level, int? fadeSecs)
		{
			if (IsAccountLicensed())
			{
				fadeSecs = fadeSecs ?? _panelSceneTransitions;

				var brightnessLevel = level * 100;
				
				_panelTransport.SetBrightness((int) brightnessLevel, fadeSecs);
			}
		}

		private void HandleBrightness(double lightBrightness)
		{
			HandleBrightnessUpdate(BetweenVariance(lightBrightness));
		}

		public void Temperature(ushort ctLevel)
		{
			AdjustColorTemperature(ctLevel);
		}

		public ushort MinColourTemp()
		{
			// Without a known range, the full ushort span 0 to 65535 is reported.
			return _tempRange == null ? (ushort) 0 : (ushort) _tempRange.Min;
		}

		public ushort MaxColourTemp()
		{
			return _tempRange == null ? (ushort) 65535 : (ushort) _tempRange.Max;
		}

		private void HandleColorTemperature(long colourTemperature)
		{
			if (!IsAccountLicensed()) return;

			UpdateColorTemperature(colourTemperature);
		}

		/// <summary>
		/// The value is clamped to the reported range, e.g. 9000 against 1200 to 6500 sends 6500;
		/// _tempRange must be set first. Status is reported even when unlicensed.
		/// </summary>
		private void AdjustColorTemperature(ushort colourTemperature)
		{
			if (IsAccountLicensed())
			{
				var safeValue = _tempRange.Clamp(colourTemperature);

				_panelTransport.SetColourTemperature(safeValue);
			}

			HandlePanelStatusUpdate(IsOn());
		}

		// Called on panel change event
		private void UpdateColorTemperature(double colourTemperature)
		{
			// The long from the transport arrives as a double and is truncated to ushort.
			HandleColorTemperatureUpdate((ushort) colourTemperature);
		}

		public void Hue(ushort hueLevel)
		{
			AdjustHue(hueLevel);
		}

		private void HandleHue(double hueRatio)
		{
			if (IsAccountLicensed())
			{
				UpdateHue(hueRatio * 360);
			}
		}

		private void AdjustHue(ushort hueLevel)
		{
			if (IsAccountLicensed())
			{
				// Hue is sent unscaled, unlike brightness and saturation.
				_panelTransport.SetHue(hueLevel);
			}
		}

		private void UpdateHue(double hueLevel)
		{
			HandleHueUpdate((ushort) hueLevel);
		}

		public void Saturation(ushort saturationLevel)
		{
			AdjustSaturation(BetweenVariance(saturationLevel));
		}

		private void HandleSaturation(double saturationRatio)
		{
			if (IsAccountLicensed())
			{
				UpdateSaturation(saturationRatio);
			}
		}

		/// <summary>
		/// The ratio is sent as a truncated percent.
		/// </summary>
		private void AdjustSaturation(double saturationLevel)
		{
			if (IsAccountLicensed())
			{
				var saturation = saturationLevel * 100;
				_panelTransport.SetSaturation((int) saturation);
			}
		}

		private void UpdateSaturation(double saturationLevel)
		{
			HandleSaturationUpdate(BetweenVariance(saturationLevel));
		}

		private IDictionary<string, bool> GetSceneList() => _sceneList;
		private void SetSceneList(IDictionary<string, bool> sceneList) => _sceneList = sceneList;

		/// <summary>
		/// Both operands of &amp; run, so the scene list must exist even when unlicensed; only
		/// names from the last list are sent.
		/// </summary>
		public void RecallScene(string sceneName)
		{
			if (IsAccountLicensed() & GetSceneList().ContainsKey(sceneName))
			{
				_panelTransport.SetEffect(sceneName);
			}
		}

		/// <summary>
		/// Indexes are emitted first, then the lookup is rebuilt with the current scene marked;
		/// duplicate names make Add throw.
		/// </summary>
		private void HandleSceneUpdate(string[] sceneList)
		{
			HandleSceneList(sceneList);

			SetSceneList(new Dictionary<string, bool>());

			foreach (var scene in sceneList)
			{
				GetSceneList().Add(scene, scene == _currentPanelScene);
			}
		}

		private void HandleCurrentScene(string currentScene)
		{
			if (IsAccountLicensed())
			{
				// Keys are copied because setting dictionary values while enumerating its keys
				// throws.
				foreach (var sceneName in new List<string>(GetSceneList().Keys))
				{
					GetSceneList()[sceneName] = false;
				}

				// A null scene name makes ContainsKey throw.
				if (GetSceneList().ContainsKey(currentScene))
				{
					GetSceneList()[currentScene] = true;
					_currentPanelScene = currentScene ?? "";
				}
				else
				{
					// No current scene was found - update the scene list to show that no current scene has been found
					ClearCurrentScene();
				}

				// For an unknown scene, ClearCurrentScene has already reported "", and "" is sent
				// again here.
				HandleCurrentSceneUpdate(_currentPanelScene);
			}
		}

		private void HandleSceneList(string[] sceneList)
		{
			// Scene indexes start at 1.
			ushort sceneIndex = 1;
			foreach (var scene in sceneList)
			{
				HandleSceneListUpdate(sceneIndex, scene);
				sceneIndex++;
			}
		}

		private void ClearCurrentScene()
		{
			_currentPanelScene = "";
			HandleCurrentSceneUpdate("");
		}

		private void HandleGesture(int gestureId)
		{
			if (IsAccountLicensed())
			{
				// Only gesture ids 0 to 5 are forwarded; any other id is ignored.
				switch (gestureId)
				{
					case 0:
						HandlePanelGesture(0);
						break;
					case 1:
						HandlePanelGesture(1);
						break;
					case 2:
						HandlePanelGesture(2);
						break;
					case 3:
						HandlePanelGesture(3);
						break;
					case 4:
						HandlePanelGesture(4);
						break;
					case 5:
						HandlePanelGesture(5);
						break;
				}
			}
		}

		private bool IsAccountLicensed()
		{
			return NanoleafDeviceRegistry.IsAccountLicensed(_panelRegisteredAccount);
		}
		
		public void Dispose()
		{
			CleanUpTransport();
		}

		/// <summary>
		/// Maps the ushort scale onto 0 to 1, e.g. 65535 becomes 1.0.
		/// </summary>
		private static double BetweenVariance(ushort input)
		{
			return input / 65535.0;
		}

		/// <summary>
		/// Truncates, e.g. 0.5 becomes 32767.
		/// </summary>
		private static ushort BetweenVariance(double input)
		{
			return (ushort) (input * 65535);
		}
		
		/// <summary>
		/// Every transport log message is written at error level.
		/// </summary>
		private void OnLogUpdate(string category, string type, string logMessage, params object[] logMessageParams)
		{
			DebugLog.LogError(category, type, logMessage, logMessageParams);
		}
	}
}
