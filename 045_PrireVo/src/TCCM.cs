/*
 * Exposes device state and controls to Simpl+ as public fields, events and fire-and-forget
 * commands, built over a server-sent-events client and a feedback processor. The constructor wires
 * one shared session ID event into both helpers and listens on a session status event to keep
 * Connected and Communicating current. Command methods turn short inputs into fixed REST paths and
 * small JSON bodies passed to ChangeData, or add and remove subscription paths. Each trigger
 * method raises one event with null arguments, so handlers read the changed public fields from the
 * sender themselves.
 */
using System;
using PrireVo.Events;
using PrireVo.Connection;
using IxroRex.Connection;
using PrireVo.EventArguments;
using Crestron.SimplSharp;

namespace PrireVo
{
    /// <summary>
    /// All commands and subscriptions go through the single _sse instance built in the constructor
    /// and configured by Initialize.
    /// </summary>
    public class TCCM
    {

        #region "SSE Variables"
        /// <summary>
        /// Created once in the constructor and never replaced; every subscription change and
        /// ChangeData call goes through it.
        /// </summary>
        private ServerSentEvents _sse { get; set; }
        /// <summary>
        /// Built before _sse because _sse takes it as a constructor argument; it also receives this
        /// instance and the shared session ID event.
        /// </summary>
        private ProcessFeedback _feedback { get; set; }
        #endregion

        #region "Event Handlers"
        /// <summary>
        /// Each event below is raised only through its trigger method, always with null EventArgs,
        /// so handlers must read the matching public fields from TCCM.
        /// </summary>
        public event EventHandler UpdateConnection;
        public event EventHandler UpdateDeviceSite;
        public event EventHandler UpdateDeviceIdentification;
        public event EventHandler UpdateDeviceState;
        public event EventHandler UpdateDeviceIdentity;
        public event EventHandler UpdateDeviceFirmware;
        public event EventHandler UpdateDeviceLED;
        public event EventHandler UpdateAudioInputsMicLevel;
        public event EventHandler UpdateAudioMute;
        public event EventHandler UpdateAudioOutputLevel;
        public event EventHandler UpdateAudioEqLevels;
        public event EventHandler UpdateAudioVoiceLift;
        public event EventHandler UpdateAudioSensitivityThreshold;
        public event EventHandler UpdateBeamDirection;
        public event EventHandler UpdateExclusionZones;
        public event EventHandler UpdatePriorityZones;
        public event EventHandler UpdatePassthrough;
        #endregion

        #region "Event Classes Instantiation"
        /// <summary>
        /// One instance is handed to both ProcessFeedback and ServerSentEvents, so they share a
        /// single SessionIDUpdate event.
        /// </summary>
        private readonly UpdateSessionIDEvent _sessionIdEvent = new UpdateSessionIDEvent();
        /// <summary>
        /// Passed only to ServerSentEvents; TCCM subscribes to it in the constructor to update
        /// Connected and Communicating.
        /// </summary>
        private readonly UpdateSessionStatusEvent _sessionStatusEvent = new UpdateSessionStatusEvent();
        #endregion

        #region "Private Variables - Debug"
        /// <summary>
        /// Gates the console trace in SessionStatusEventUpdate; it starts false.
        /// </summary>
        private bool _debug = false;
        #endregion
        
        #region "Public Variables - Simpl+ Integration"
        /// <summary>
        /// Set in this class only by SessionStatusEventUpdate, together with Communicating.
        /// </summary>
        public bool Connected = false;
        /// <summary>
        /// Mirrors Connected as 1 or 0 in a short for Simpl+.
        /// </summary>
        public short Communicating = 0;
        public string DeviceName = "";
        public string DeviceLocation = "";
        public string DevicePosition = "";
        public string DeviceProduct = "";
        public string DeviceSerial = "";
        public string DeviceFirmware = "";
        public ushort DeviceVisual = 0;
        public string DeviceState = "";
        public string DeviceWarning = "";
        public short LEDBrightness = 0;
        public short LEDCustomColor = 0;
        public short LEDCustomColorActive = 0;
        public short LEDMicOnColor = 0;
        public short LEDMicMuteColor = 0;
        public short AudioTracking = 0;
        public short AudioLeveldB = 0;
        public short AudioMute = 0;
        public short AudioAttenuationLevel = 0;
        /// <summary>
        /// Seven slots, matching the seven gains that SetEqLevels sends.
        /// </summary>
        public short[] AudioEqLevels = new short[7];
        public string SensitivityThreshold = "";
        public short PositionTracking = 0;
        public short BeamAzimuth = 0;
        public short BeamElevation = 0;
        /// <summary>
        /// Five slots; SetExclusionZone accepts any zone number and does not index this array.
        /// </summary>
        public short[] ExclusionZone = new short[5];
        public short PriorityZone = 0;
        public short VoiceLift = 0;
        /// <summary>
        /// The last message whose path no other field covers, as JSON text.
        /// </summary>
        public string PassthroughFeedback = "";
        #endregion

        #region "Constructors"
        public TCCM()
        {
            _feedback = new ProcessFeedback(this, _sessionIdEvent);
            // Receives the same _sessionIdEvent as _feedback, plus the status event whose handler
            // is attached on the next line.
            _sse = new ServerSentEvents(this, _feedback, _sessionStatusEvent, _sessionIdEvent);
            // Attached after _sse is built; status changes then arrive through
            // SessionStatusEventUpdate.
            _sessionStatusEvent.SessionStatusUpdate += SessionStatusEventUpdate;
        }
        #endregion

        #region "Event Status Updates"
        /// <summary>
        /// Copies the reported flag into Connected, derives Communicating, then raises
        /// UpdateConnection; e.g. SessionConnected false gives Connected false, Communicating 0 and
        /// one UpdateConnection call.
        /// </summary>
        private void SessionStatusEventUpdate(object sender, UpdateSessionStatusEventArgs e)
        {
            if (_debug)
                CrestronConsole.PrintLine("e.SessionConnected: {0}\n", e.SessionConnected);
            Connected = e.SessionConnected;
            if (Connected)
                Communicating = 1;
            else
                Communicating = 0;
            // Raised after both fields are set so handlers see a consistent pair.
            triggerConnectionUpdate();
        }
        #endregion

        #region "Public Initialization Method - Simpl+ Integration"
        /// <summary>
        /// Only stores the base URI and password on _sse; no request is made here.
        /// </summary>
        public void Initialize(string baseURI, string password)
        {
            _sse.BaseURI = baseURI;
            _sse.Password = password;
        }
        #endregion

        #region "Public Asynchronous Methods"
        /// <summary>
        /// Each public command is async void: the caller regains control at the first await and
        /// cannot wait for completion or catch its exceptions.
        /// </summary>
        public async void StartSubscriptions()
        {
            await _sse.StartSubscriptions();
        }
        public async void AddSubscriptions(string command)
        {
            await _sse.AddSubscriptions(command);
        }
        public async void RemoveSubscriptions(string command)
        {
            await _sse.RemoveSubscriptions(command);
        }
        /// <summary>
        /// Forwards to UpdateSubscriptions on _sse with no arguments.
        /// </summary>
        public async void ChangeSubscriptions()
        {
            await _sse.UpdateSubscriptions();
        }
        public async void StopSubscriptions()
        {
            await _sse.StopSubscriptions();
        }
        /// <summary>
        /// Same as AddSubscriptions with the fixed beam direction path; StopBeamTracking removes
        /// that same path.
        /// </summary>
        public async void StartBeamTracking()
        {
            await _sse.AddSubscriptions("/api/audio/inputs/microphone/beam/direction");
        }
        public async void StopBeamTracking()
        {
            await _sse.RemoveSubscriptions("/api/audio/inputs/microphone/beam/direction");
        }
        /// <summary>
        /// Subscribes to the microphone level path; StopAudioTracking removes the same path.
        /// </summary>
        public async void StartAudioTracking()
        {
            await _sse.AddSubscriptions("/api/audio/inputs/microphone/level");
        }
        public async void StopAudioTracking()
        {
            await _sse.RemoveSubscriptions("/api/audio/inputs/microphone/level");
        }
        public async void SetIdentify(short state)
        {
            // Only 0 and 1 send a request, as false and true; any other value returns without
            // calling ChangeData. The same rule holds for the other on/off setters below.
            switch (state)
            {
                case 0:
                    {
                        await _sse.ChangeData("/api/device/identification", "{\"visual\":false}");
                        break;
                    }
                case 1:
                    {
                        await _sse.ChangeData("/api/device/identification", "{\"visual\":true}");
                        break;
                    }
            }
        }
        public async void SetAudioMute(short state)
        {
            switch (state)
            {
                case 0:
                    {
                        await _sse.ChangeData("/api/audio/outputs/global/mute", "{\"enabled\":false}");
                        break;
                    }
                case 1:
                    {
                        await _sse.ChangeData("/api/audio/outputs/global/mute", "{\"enabled\":true}");
                        break;
                    }
            }
        }
        public async void SetVoiceLift(short state)
        {
            switch (state)
            {
                case 0:
                    {
                        await _sse.ChangeData("/api/audio/outputs/dante/local", "{\"voiceLiftEnabled\":false}");
                        break;
                    }
                case 1:
                    {
                        await _sse.ChangeData("/api/audio/outputs/dante/local", "{\"voiceLiftEnabled\":true}");
                        break;
                    }
            }
        }
        /// <summary>
        /// Zone is appended to the path unchecked; e.g. zone 3 with state 1 sends {"enabled":true}
        /// to /api/audio/inputs/microphone/exclusionZones/3.
        /// </summary>
        public async void SetExclusionZone(short zone, short state)
        {
            switch (state)
            {
                case 0:
                    {
                        await _sse.ChangeData("/api/audio/inputs/microphone/exclusionZones" + "/" + zone, "{\"enabled\":false}");
                        break;
                    }
                case 1:
                    {
                        await _sse.ChangeData("/api/audio/inputs/microphone/exclusionZones" + "/" + zone, "{\"enabled\":true}");
                        break;
                    }
            }

        }
        /// <summary>
        /// Always targets priority zone 0; state follows the 0/1 rule described in SetIdentify.
        /// </summary>
        public async void SetPriorityZone(short state)
        {
            switch (state)
            {
                case 0:
                    {
                        await _sse.ChangeData("/api/audio/inputs/microphone/priorityZones/0", "{\"enabled\":false}");
                        break;
                    }
                case 1:
                    {
                        await _sse.ChangeData("/api/audio/inputs/microphone/priorityZones/0", "{\"enabled\":true}");
                        break;
                    }
            }
        }
        /// <summary>
        /// Builds the gains array in argument order with no range check; e.g. -3,0,0,2,0,0,1 gives
        /// {"gains":[-3,0,0,2,0,0,1]}.
        /// </summary>
        public async void SetEqLevels(short eq1, short eq2, short eq3, short eq4, short eq5, short eq6, short eq7)
        {
            await _sse.ChangeData("/api/audio/equalizer", "{\"gains\":["+ eq1 +"," + eq2 + "," + eq3 + "," + eq4 + "," + eq5 + "," + eq6 + "," + eq7 + "]}");
        }
        /// <summary>
        /// Maps color numbers 1 to 8 to the color names sent in LED bodies; 0 and any other value
        /// fall back to Green, the same as 2.
        /// </summary>
        private string ColorConverter(short value)
        {
            switch (value)
            {
                case 1:
                    return "LightGreen";
                case 2:
                    return "Green";
                case 3:
                    return "Blue";
                case 4:
                    return "Red";
                case 5:
                    return "Yellow";
                case 6:
                    return "Orange";
                case 7:
                    return "Cyan";
                case 8:
                    return "Pink";
                default:
                    return "Green";
            }
        }
        /// <summary>
        /// Inserts level as a bare number without a range check; 50 sends {"brightness":50} to the
        /// LED ring path.
        /// </summary>
        public async void SetLEDBrightness(short level)
        {
            await _sse.ChangeData("/api/device/leds/ring", "{\"brightness\":" + level + "}");
        }
        /// <summary>
        /// Toggles micCustom.enabled on the LED ring; values other than 0 and 1 send nothing.
        /// </summary>
        public async void SetCustomColorState(short state)
        {
            switch (state)
            {
                case 0:
                    {
                        await _sse.ChangeData("/api/device/leds/ring", "{\"micCustom\":{\"enabled\":false}}");
                        break;
                    }
                case 1:
                    {
                        await _sse.ChangeData("/api/device/leds/ring", "{\"micCustom\":{\"enabled\":true}}");
                        break;
                    }
            }
        }
        /// <summary>
        /// Sends only the color part of micCustom; e.g. 4 sends {"micCustom":{"color":"Red"}}, and
        /// enabling it is a separate SetCustomColorState call.
        /// </summary>
        public async void SetLEDCustomColor(short color)
        {
            await _sse.ChangeData("/api/device/leds/ring", "{\"micCustom\":{\"color\":\"" + ColorConverter(color) + "\"}}");
        }
        /// <summary>
        /// Same shape as SetLEDCustomColor but under micOn; SetLEDMicMute below uses micMute.
        /// </summary>
        public async void SetLEDMicActive(short color)
        {
            await _sse.ChangeData("/api/device/leds/ring", "{\"micOn\":{\"color\":\"" + ColorConverter(color) + "\"}}");
        }
        public async void SetLEDMicMute(short color)
        {
            await _sse.ChangeData("/api/device/leds/ring", "{\"micMute\":{\"color\":\"" + ColorConverter(color) + "\"}}");
        }
        #endregion

        #region "Event Triggers"
        /// <summary>
        /// Invokes handlers synchronously with this as sender and null args; an exception from one
        /// handler is printed to the console, stops the remaining handlers in that event's list and
        /// is not rethrown. Every trigger method below follows this pattern.
        /// </summary>
        public void triggerConnectionUpdate()     
        {
            try
            {
                if (UpdateConnection != null)
                    UpdateConnection(this, null);
            }
            catch (Exception e)
            {
               CrestronConsole.PrintLine("triggerConnectionUpdate e.message: {0}\n", e.Message);
            }
        }
        public void triggerDeviceSiteUpdate()
        {
            try
            {
                if (UpdateDeviceSite != null)
                    UpdateDeviceSite(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerDeviceSiteUpdate e.message: {0}\n", e.Message);
            }
        }
        public void triggerDeviceIdentificationUpdate()
        {
            try
            {
                if (UpdateDeviceIdentification != null)
                    UpdateDeviceIdentification(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerDeviceIdentificationUpdate e.message: {0}\n", e.Message);
            }
        }
        public void triggerDeviceStateUpdate()
        {
            try
            {
                if (UpdateDeviceState != null)
                    UpdateDeviceState(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerDeviceStateUpdate e.message: {0}\n", e.Message);
            }
        }
        public void triggerDeviceIdentityUpdate()
        {
            try
            {
                if (UpdateDeviceIdentity != null)
                    UpdateDeviceIdentity(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerDeviceIdentityUpdate e.message: {0}\n", e.Message);
            }
        }
        public void triggerDeviceFirmwareUpdate()
        {
            try
            {
                if (UpdateDeviceFirmware != null)
                    UpdateDeviceFirmware(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerDeviceFirmwareUpdate e.message: {0}\n", e.Message);
            }
        }
        public void triggerDeviceLEDUpdate()
        {
            try
            {
                if (UpdateDeviceLED != null)
                    UpdateDeviceLED(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerDeviceLEDUpdate e.message: {0}\n", e.Message);
            }
        }
        /// <summary>
        /// Named without the Update prefix used by the triggers above, but raises
        /// UpdateAudioInputsMicLevel in the same way.
        /// </summary>
        public void triggerAudioInputsMicLevel()
        {
            try
            {
                if (UpdateAudioInputsMicLevel != null)
                    UpdateAudioInputsMicLevel(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerAudioInputsMicLevel e.message: {0}\n", e.Message);
            }
        }
        public void triggerAudioMute()
        {
            try
            {
                if (UpdateAudioMute != null)
                    UpdateAudioMute(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerAudioMute e.message: {0}\n", e.Message);
            }
        }
        public void triggerAudioOutputLevel()
        {
            try
            {
                if (UpdateAudioOutputLevel != null)
                    UpdateAudioOutputLevel(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerAudioOutputLevel e.message: {0}\n", e.Message);
            }
        }
        public void triggerAudioEqLevels()
        {
            try
            {
                if (UpdateAudioEqLevels != null)
                    UpdateAudioEqLevels(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerAudioEqLevels e.message: {0}\n", e.Message);
            }
        }
        public void triggerAudioVoiceLift()
        {
            try
            {
                if (UpdateAudioVoiceLift != null)
                    UpdateAudioVoiceLift(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerAudioVoiceLift e.message: {0}\n", e.Message);
            }
        }
        /// <summary>
        /// Raises UpdateAudioSensitivityThreshold even though the method name drops the Audio
        /// prefix the event has.
        /// </summary>
        public void triggerSensitivityThreshold()
        {
            try
            {
                if (UpdateAudioSensitivityThreshold != null)
                    UpdateAudioSensitivityThreshold(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerSensitivityThreshold e.message: {0}\n", e.Message);
            }
        }
        public void triggerBeamDirection()
        {
            try
            {
                if (UpdateBeamDirection != null)
                    UpdateBeamDirection(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerBeamDirection e.message: {0}\n", e.Message);
            }
        }
        public void triggerExclusionZones()
        {
            try
            {
                if (UpdateExclusionZones != null)
                    UpdateExclusionZones(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerExclusionZones e.message: {0}\n", e.Message);
            }
        }
        public void triggerPriorityZones()
        {
            try
            {
                if (UpdatePriorityZones != null)
                    UpdatePriorityZones(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerPriorityZones e.message: {0}\n", e.Message);
            }
        }
        /// <summary>
        /// Raises UpdatePassthrough; handlers read PassthroughFeedback, the field documented for
        /// passthrough messages.
        /// </summary>
        public void triggerPassthroughUpdate()
        {
            try
            {
                if (UpdatePassthrough != null)
                    UpdatePassthrough(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("triggerPassthroughUpdate e.message: {0}\n", e.Message);
            }
        }
        #endregion
    }

}
