/*
 * Wraps a SennSse client for one device whose settings live under an /api path tree, and mirrors
 * that device's state in public fields for a Crestron program. Initialize creates the client,
 * attaches the five event handlers and starts the subscription stream. After each successful
 * login, the handler sends a JSON array of endpoint paths to follow. Incoming JSON is handed
 * unchanged to a ProcessFeedback built around this same instance. The Set methods push JSON bodies
 * back to the device through ChangeData, and the Trigger methods raise argument-less events so
 * listeners can re-read the public fields. Initialize must run before any method that touches
 * SennSse, because the client is only created there.
 */
using System;
using System.Collections.Generic;
using VeldeTia.Connection;
using Crestron.SimplSharp; 
using SennheiserSse;
using SennheiserSse.EventArguments;

namespace VeldeTia
{
    /// <summary>
    /// Public fields hold the last known device values, and each Update event signals that a group
    /// of them may have changed; handlers get null EventArgs and read the fields instead.
    /// </summary>
    public class TCBar
    {
        /// <summary>
        /// Stays null until Initialize runs, so every subscription and Set method needs Initialize
        /// to have been called first.
        /// </summary>
        private SennSse SennSse { get; set; }

        /// <summary>
        /// Created once in the constructor and kept for the object's lifetime; every DataEvent
        /// payload is routed through it.
        /// </summary>
        private ProcessFeedback ProcessFeedback { get; set; }

        /// <summary>
        /// Holds endpoint paths already wrapped in double quotes, so that joining them with commas
        /// yields valid JSON array items.
        /// </summary>
        private List<string> _subscriptionList = new List<string>();

        /// <summary>
        /// Each event is raised by the matching public Trigger method with a null EventArgs, so
        /// subscribers must take their data from the sender's fields.
        /// </summary>
        public event EventHandler UpdateConnection;
        public event EventHandler UpdateDeviceSite;
        public event EventHandler UpdateDeviceIdentification;
        public event EventHandler UpdateDeviceState;
        public event EventHandler UpdateDeviceIdentity;
        public event EventHandler UpdateDeviceFirmware;
        public event EventHandler UpdateDeviceLed;
        public event EventHandler UpdateDeviceSoundPrompt;
        public event EventHandler UpdateAudioSoundProfile;
        public event EventHandler UpdateAudioOutputLevel;
        public event EventHandler UpdateAudioOutputEqLevels;
        public event EventHandler UpdateAudioInputMicEnable;
        public event EventHandler UpdateAudioInputsMicLevel;
        public event EventHandler UpdateAudioInputMicMute;
        public event EventHandler UpdateAudioInputMicEqLevels;
        public event EventHandler UpdateAudioInputMicNoiseGate;
        public event EventHandler UpdateAudioInputMicBeamPosition;
        public event EventHandler UpdateAudioInputMicExclusionZones;
        public event EventHandler UpdateAudioInputMicPriorityZones;
        public event EventHandler UpdateAudioInputsUsbLevel;
        public event EventHandler UpdateAudioInputsBluetoothLevel;
        public event EventHandler UpdateInterfaceBluetooth;
        public event EventHandler UpdateVideoInputCameraStatus;
        public event EventHandler UpdateVideoInputCameraAiAccess;
        public event EventHandler UpdateVideoInputCameraControl;
        public event EventHandler UpdatePassthrough;


        /// <summary>
        /// Gates most diagnostic console output; SetDebug is the switch that sets it from a short,
        /// and exception messages in the Trigger methods print regardless.
        /// </summary>
        public bool Debug = false;

        /// <summary>
        /// Debug start value
        /// </summary>
        public short nDebug = 0;

        /// <summary>
        /// Communicating start value
        /// </summary>
        public short Communicating = 0;

        /// <summary>
        /// /api/device/feedback
        /// </summary>
        public string DeviceName = "";

        /// <summary>
        /// /api/device/feedback
        /// </summary>
        public string DeviceLocation = "";

        /// <summary>
        /// /api/device/feedback
        /// </summary>
        public string DevicePosition = "";

        /// <summary>
        /// /api/device/identification
        /// </summary>
        public string DeviceProduct = "";

        /// <summary>
        /// /api/device/identification
        /// </summary>
        public string DeviceSerial = "";

        /// <summary>
        /// /api/device/firmware/update/state
        /// </summary>
        public string DeviceFirmware = "";

        /// <summary>
        /// /api/device/identification visual
        /// </summary>
        public ushort DeviceVisual = 0;

        /// <summary>
        /// /api/device/state
        /// </summary>
        public string DeviceState = "";


        /// <summary>
        /// /api/device/state warning
        /// </summary>
        public string DeviceWarning = "";

        /// <summary>
        /// /api/device/leds/ring
        /// </summary>
        public short LedBrightness = 0;

        /// <summary>
        /// /api/device/feedback soundPrompts
        /// </summary>
        public short DeviceSoundPrompts = 0;

        /// <summary>
        /// /api/audio/soundProfile
        /// </summary>
        public string AudioSoundProfile = "";

        /// <summary>
        /// /api/audio/inputs/internalMic/customEq
        /// </summary>
        public short AudioInputEqCustom = 0;

        /// <summary>
        /// /api/audio/outputs/speaker
        /// </summary>
        public short SpeakerOutputLevel = 0;

        /// <summary>
        /// /api/audio/outputs/speaker/customEq
        /// </summary>
        public short[] AudioOutputEqLevels = new short[7];

        /// <summary>
        /// /api/audio/inputs/internalMic/currentTalkerMicLevel/trackingLevel/liveTrackingLevel
        /// </summary>
        public short AudioInputMicTracking = 0;

        /// <summary>
        /// /api/audio/inputs/internalMic/liveMicLevel
        /// </summary>
        public short AudioInputMicLeveldB = 0;

        /// <summary>
        /// /api/audio/inputs/internalMic/mute
        /// </summary>
        public short AudioInputMicMute = 0;

        /// <summary>
        /// /api/audio/inputs/internalMic
        /// </summary>
        public short AudioInputMicEnable = 0;

        /// <summary>
        /// /api/audio/inputs/internalMic/customEq
        /// </summary>
        public short[] AudioInputEqLevels = new short[7];

        /// <summary>
        /// /api/audio/inputs/internalMic/noiseGate
        /// </summary>
        public short AudioInputMicNoiseGate = 0;

        /// <summary>
        /// /api/audio/inputs/internalMic/beam/processing/position
        /// </summary>
        public short AudioInputMicPositionTracking = 0;

        /// <summary>
        /// /api/audio/inputs/internalMic/beam
        /// </summary>
        public short AudioInputMicBeamPosition = 0;

        /// <summary>
        /// /api/audio/inputs/internalMic/exclusionZones
        /// </summary>
        public short[] AudioInputMicExclusionZone = new short[3];

        /// <summary>
        /// /api/audio/inputs/internalMic/priorityZones/0/enabled
        /// </summary>
        public short AudioInputMicPriorityZone = 0;

        /// <summary>
        /// /api/audio/inputs/usb/speakerMicLevels/signalLevel
        /// </summary>
        public short AudioInputUsbTracking = 0;

        /// <summary>
        /// /api/audio/inputs/usb
        /// </summary>
        public short AudioInputUsbLeveldB = 0;


        /// <summary>
        /// /api/audio/inputs/bluetooth
        /// </summary>
        public short AudioInputBluetoothEnable = 0;

        /// <summary>
        /// /api/audio/bluetooth/micLevels/signalLevel raw
        /// </summary> 
        public short AudioInputBluetoothTracking = 0;

        /// <summary>
        /// /api/audio/bluetooth/micLevels/numericSignalLevel CalculatedNumericLevel
        /// </summary>
        public short AudioInputBluetoothLeveldB = 0;

        /// <summary>
        /// /api/video/input/internalCamera
        /// </summary>
        public short VideoInputCameraStatus = 0;

        /// <summary>
        /// /api/video/input/internalCamera/aiAccess
        /// </summary>
        public short VideoInputCameraAiAutoFraming = 0;

        /// <summary>
        /// /api/video/input/internalCamera/aiAccess
        /// </summary>
        public short VideoInputCameraAiPersonTiling = 0;

        /// <summary>
        /// /api/video/input/internalCamera/movement/panPosition
        /// </summary>
        public short VideoInputCameraPanPosition = 0;

        /// <summary>
        /// /api/video/input/internalCamera/movement/tiltPosition
        /// </summary>
        public short VideoInputCameraTiltPosition = 0;

        /// <summary>
        /// /api/video/input/internalCamera/movement/zoomPosition
        /// </summary>
        public short VideoInputCameraZoomPosition = 0;

        /// <summary>
        /// /api/device/passthrough
        /// </summary>
        public string PassthroughFeedback = "";


        /// <summary>
        /// Only the feedback processor is built here; no connection exists until Initialize is
        /// called with an address and password.
        /// </summary>
        public TCBar()
        {
            // Passing this lets the processor reach the public fields and Trigger methods of this
            // exact instance.
            ProcessFeedback = new ProcessFeedback(this);
        }

        /// <summary>
        /// Turns the client's boolean connection flag into the 0/1 short kept in Communicating and
        /// then notifies listeners through UpdateConnection.
        /// </summary>
        private void ConnectionEventUpdate(object sender, ConnectionEventArgs e)
        {

            // Only the print below depends on Debug; Communicating is set and the event is raised
            // on every call.
            if (Debug)

                CrestronConsole.PrintLine("e.IsConnected: {0}\n", e.IsConnected);
            // Example: IsConnected true gives Communicating 1, false gives 0.
            Communicating = e.IsConnected ? (short)1 : (short)0;

            TriggerConnectionUpdate();

        }

        /// <summary>
        /// Reacts to login state changes; a logout (IsLoggedIn false) changes nothing here, and the
        /// subscription list is left as it is.
        /// </summary>
        private void LoggedInEventUpdate(object sender, LoggedInEventArgs e)
        {

            if (Debug)

                CrestronConsole.PrintLine("e.IsLoggedIn: {0}\n", e.IsLoggedIn);

            // Runs on every successful login, including after a reconnect, so the default
            // endpoints are sent again each time; the Contains checks inside keep that from adding
            // duplicates.
            if (e.IsLoggedIn)
            {
                // Subscribe the endpoints we want to track
                SennSse.UpdateSubscriptions(BuildDefaultSubscriptions());
            }

        }

        /// <summary>
        /// Passes the raw JSON string straight to ProcessFeedback without parsing it here; all
        /// field updates from device data go through that path.
        /// </summary>
        private void DataEventUpdate(object sender, DataEventArgs e)
        {

            if (Debug)

                CrestronConsole.PrintLine("DataEventUpdate: {0}\n", e.JsonData);

            ProcessFeedback.ProcessData(e.JsonData);
        }

        /// <summary>
        /// Replaces the field with the list object carried by the event, so later
        /// BuildDefaultSubscriptions calls add their paths to that same object rather than to the
        /// old list.
        /// </summary>
        private void SubscriptionEventUpdate(object sender, SubscriptionEventArgs e)
        {
            _subscriptionList = e.SubscriptionList;
        }

        /// <summary>
        /// Message text from the client is only written to the console when Debug is on; otherwise
        /// it is dropped.
        /// </summary>
        private void MessageEventUpdate(object sender, MessageEventArgs e)
        {

            if (Debug)

                CrestronConsole.PrintLine("DataEventUpdate: {0}\n", e.Message);

        }

        /// <summary>
        /// Each call builds a new client and attaches handlers to it; a second call leaves the
        /// earlier client and its handler registrations in place.
        /// </summary>
        public void Initialize(string baseUri, string password)
        {
            // baseUri and password go straight to the client; no validation is done in this class.
            SennSse = new SennSse(baseUri, password);

            // Register for events 
            SennSse.ConnectionEvent += ConnectionEventUpdate;
            // LoggedInEvent is what triggers sending the default subscription list, so this hookup
            // has to exist before the stream is started.
            SennSse.LoggedInEvent += LoggedInEventUpdate;
            SennSse.DataEvent += DataEventUpdate;
            SennSse.SubscriptionEvent += SubscriptionEventUpdate;
            // All handlers are attached before StartSubscriptions below, so connection and login
            // events raised once the stream starts reach this class.
            SennSse.MessageEvent += MessageEventUpdate;

            // Start all the subscription query in our _subscriptionslist
            SennSse.StartSubscriptions();

        }

        /// <summary>
        /// Removes every double quote and then wraps the text in one pair, so calling it on an
        /// already quoted item gives the same result. Example: /api/device/site becomes
        /// "/api/device/site", and "/api/device/site" also becomes "/api/device/site".
        /// </summary>
        private string FormatListItem(string command)
        {
            // Make sure we have no quotes in our item then add back
            // for JSON formatting
            command = command.Replace(@"""", "");
            // The @ verbatim string with doubled quotes yields a single literal quote on each side
            // of the path.
            command = string.Format(@"""{0}""", command);
            return command;
        }

        /// <summary>
        /// Merges 22 fixed endpoint paths into _subscriptionList and returns the whole list as one
        /// JSON array string. Entries already present keep their position, and missing ones are
        /// appended in the order checked below. Because the list is mutated in place, entries
        /// received from SubscriptionEvent stay in the result next to these defaults.
        /// </summary>
        private string BuildDefaultSubscriptions()
        {

            // Membership is tested on the quoted form, so an entry stored without quotes would not
            // match and the quoted path would be added alongside it.
            if (!_subscriptionList.Contains(FormatListItem("/api/device/site")))
            {
                _subscriptionList.Add(FormatListItem("/api/device/site"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/device/identification")))
            {
                _subscriptionList.Add(FormatListItem("/api/device/identification"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/device/state")))
            {
                _subscriptionList.Add(FormatListItem("/api/device/state"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/device/identity")))
            {
                _subscriptionList.Add(FormatListItem("/api/device/identity"));
            }

            // Unlike the neighbouring entries, this path has no /device segment; it is subscribed
            // exactly as written.
            if (!_subscriptionList.Contains(FormatListItem("/api/firmware/update/state")))
            {
                _subscriptionList.Add(FormatListItem("/api/firmware/update/state"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/device/leds/ring")))
            {
                _subscriptionList.Add(FormatListItem("/api/device/leds/ring"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/device/feedback")))
            {
                _subscriptionList.Add(FormatListItem("/api/device/feedback"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/audio/soundProfile")))
            {
                _subscriptionList.Add(FormatListItem("/api/audio/soundProfile"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/audio/outputs/speaker")))
            {
                _subscriptionList.Add(FormatListItem("/api/audio/outputs/speaker"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/audio/outputs/speaker/customEq")))
            {
                _subscriptionList.Add(FormatListItem("/api/audio/outputs/speaker/customEq"));
            }

            // The parent internalMic path and its mute, customEq, noiseGate, exclusionZones and
            // priorityZones children are each subscribed on their own.
            if (!_subscriptionList.Contains(FormatListItem("/api/audio/inputs/internalMic")))
            {
                _subscriptionList.Add(FormatListItem("/api/audio/inputs/internalMic"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/audio/inputs/internalMic/mute")))
            {
                _subscriptionList.Add(FormatListItem("/api/audio/inputs/internalMic/mute"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/audio/inputs/internalMic/customEq")))
            {
                _subscriptionList.Add(FormatListItem("/api/audio/inputs/internalMic/customEq"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/audio/inputs/internalMic/noiseGate")))
            {
                _subscriptionList.Add(FormatListItem("/api/audio/inputs/internalMic/noiseGate"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/audio/inputs/internalMic/exclusionZones")))
            {
                _subscriptionList.Add(FormatListItem("/api/audio/inputs/internalMic/exclusionZones"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/audio/inputs/internalMic/priorityZones")))
            {
                _subscriptionList.Add(FormatListItem("/api/audio/inputs/internalMic/priorityZones"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/audio/inputs/usb")))
            {
                _subscriptionList.Add(FormatListItem("/api/audio/inputs/usb"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/audio/inputs/bluetooth")))
            {
                _subscriptionList.Add(FormatListItem("/api/audio/inputs/bluetooth"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/interfaces/bluetooth")))
            {
                _subscriptionList.Add(FormatListItem("/api/interfaces/bluetooth"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/video/input/internalCamera")))
            {
                _subscriptionList.Add(FormatListItem("/api/video/input/internalCamera"));
            }

            if (!_subscriptionList.Contains(FormatListItem("/api/video/input/internalCamera/aiAccess")))
            {
                _subscriptionList.Add(FormatListItem("/api/video/input/internalCamera/aiAccess"));
            }

            // Last default path; beam and level paths for the internal mic are not part of this
            // set and are added or removed by the Start/Stop tracking methods.
            if (!_subscriptionList.Contains(FormatListItem("/api/video/input/internalCamera/movement")))
            {
                _subscriptionList.Add(FormatListItem("/api/video/input/internalCamera/movement"));
            }

            // Combine all our subscriptions into a single string
            string joinedList = string.Join(",", _subscriptionList);

            // Some JSON formatting
            joinedList = "[" + joinedList + "]";

            // Example result with only the first two paths present:
            // ["/api/device/site","/api/device/identification"].
            if (Debug) CrestronConsole.PrintLine("joinedList: {0}\n", joinedList);

            // The list is never empty at this point, because the checks above guarantee at least
            // the 22 default entries.
            return joinedList;
        }

        /// <summary>
        /// nDebug always takes the raw value, but Debug only changes for 0 or 1; for example,
        /// SetDebug(2) stores 2 in nDebug and leaves Debug at its previous setting.
        /// </summary>
        public void SetDebug(short state)
        {
            nDebug = state;
            switch (state)
            {
                case (0):
                    Debug = false;
                    break;
                case (1):
                    Debug = true;
                    break;
            }
        }

        /// <summary>
        /// The public wrappers are async void, so callers cannot wait for the client call to
        /// finish, and any exception from it is not returned to the caller.
        /// </summary>
        public async void StartSubscriptions()
        {
            await SennSse.StartSubscriptions();
        }

        /// <summary>
        /// The command goes to the client unchanged; it is neither quoted nor recorded in
        /// _subscriptionList, so it is not part of the list rebuilt on the next login.
        /// </summary>
        public async void AddSubscriptions(string command)
        {
            await SennSse.AddSubscriptions(command);
        }

        public async void RemoveSubscriptions(string command)
        {
            await SennSse.RemoveSubscriptions(command);
        }

        /// <summary>
        /// The argument is passed through unchanged, so it must already be in whatever form the
        /// client expects; the login handler sends the bracketed, quoted array built by
        /// BuildDefaultSubscriptions.
        /// </summary>
        public async void ChangeSubscriptions(string subscriptionList)
        {
            await SennSse.UpdateSubscriptions(subscriptionList);
        }

        public async void StopSubscriptions()
        {
            await SennSse.StopSubscriptions();
        }

        /// <summary>
        /// Adds the mic beam endpoint, which the default list does not include; StopBeamTracking
        /// removes the same path.
        /// </summary>
        public async void StartBeamTracking()
        {
            await SennSse.AddSubscriptions("/api/audio/inputs/internalMic/beam");
        }

        public async void StopBeamTracking()
        {
            await SennSse.RemoveSubscriptions("/api/audio/inputs/internalMic/beam");
        }

        /// <summary>
        /// The level endpoint is subscribed only on request, separately from the default
        /// internalMic subscription.
        /// </summary>
        public async void StartAudioInputMicTracking()
        {
            await SennSse.AddSubscriptions("/api/audio/inputs/internalMic/level");
        }

        public async void StopAudioInputMicTracking()
        {
            await SennSse.RemoveSubscriptions("/api/audio/inputs/internalMic/level");
        }

        /// <summary>
        /// 0 sends visual false and 1 sends visual true; any other value sends nothing.
        /// DeviceVisual is not changed here and only follows what the device reports back.
        /// </summary>
        public async void SetIdentify(short state)
        {
            switch (state)
            {
                case (0):
                    await SennSse.ChangeData("/api/device/identification", @"{""visual"":false}");
                    break;
                case (1):
                    await SennSse.ChangeData("/api/device/identification", @"{""visual"":true}");
                    break;
            }

        }

        /// <summary>
        /// Same 0/1 pattern as SetIdentify, writing the soundPrompts key on the feedback endpoint;
        /// other values are ignored.
        /// </summary>
        public async void SetSoundPrompt(short state)
        {
            switch (state)
            {
                case (0):
                    await SennSse.ChangeData("/api/device/feedback", @"{""soundPrompts"":false}");
                    break;
                case (1):
                    await SennSse.ChangeData("/api/device/feedback", @"{""soundPrompts"":true}");
                    break;
            }

        }

        /// <summary>
        /// The profile text is placed between quotes without escaping; for example, "music"
        /// produces {"preset":"music"}.
        /// </summary>
        public async void SetAudioSoundProfile(string profile)
        {
            await SennSse.ChangeData("/api/audio/soundProfile", @"{""preset"":""" + profile + @"""}");
        }

        /// <summary>
        /// Toggles the enabled flag on the internal mic input; values other than 0 or 1 send no
        /// request.
        /// </summary>
        public async void SetAudioInputMicEnable(short state)
        {
            switch (state)
            {
                case (0):
                    await SennSse.ChangeData("/api/audio/inputs/internalMic", @"{""enabled"":false}");
                    break;
                case (1):
                    await SennSse.ChangeData("/api/audio/inputs/internalMic", @"{""enabled"":true}");
                    break;
            }
        }

        /// <summary>
        /// Writes enabled on the mute sub-path, so 1 mutes and 0 unmutes; other values do nothing.
        /// </summary>
        public async void SetAudioInputMicMute(short state)
        {
            switch (state)
            {
                case (0):
                    await SennSse.ChangeData("/api/audio/inputs/internalMic/mute", @"{""enabled"":false}");
                    break;
                case (1):
                    await SennSse.ChangeData("/api/audio/inputs/internalMic/mute", @"{""enabled"":true}");
                    break;
            }
        }

        /// <summary>
        /// The zone number becomes the last path segment and is not range-checked. Example: zone 2,
        /// state 1 sends {"enabled":true} to /api/audio/inputs/internalMic/exclusionZones/2.
        /// </summary>
        public async void SetExclusionZone(short zone, short state)
        {
            switch (state)
            {
                case (0):
                    await SennSse.ChangeData(string.Format(@"{0}/{1}", "/api/audio/inputs/internalMic/exclusionZones", zone), @"{""enabled"":false}");
                    break;
                case (1):
                    await SennSse.ChangeData(string.Format(@"{0}/{1}", "/api/audio/inputs/internalMic/exclusionZones", zone), @"{""enabled"":true}");
                    break;
            }
        }

        /// <summary>
        /// Always addresses priority zone index 0; only that zone can be switched through this
        /// method.
        /// </summary>
        public async void SetPriorityZone(short state)
        {
            switch (state)
            {
                case (0):
                    await SennSse.ChangeData("/api/audio/inputs/internalMic/priorityZones/0", @"{""enabled"":false}");
                    break;
                case (1):
                    await SennSse.ChangeData("/api/audio/inputs/internalMic/priorityZones/0", @"{""enabled"":true}");
                    break;
            }
        }

        /// <summary>
        /// Same 0/1 pattern for the noise gate enabled flag; other values send no request.
        /// </summary>
        public async void SetNoiseGate(short state)
        {
            switch (state)
            {
                case (0):
                    await SennSse.ChangeData("/api/audio/inputs/internalMic/noiseGate", @"{""enabled"":false}");
                    break;
                case (1):
                    await SennSse.ChangeData("/api/audio/inputs/internalMic/noiseGate", @"{""enabled"":true}");
                    break;
            }
        }

        /// <summary>
        /// Targets the bluetooth interface endpoint, not the audio bluetooth input; 0 or 1 only.
        /// </summary>
        public async void SetBluetooth(short state)
        {
            switch (state)
            {
                case (0):
                    await SennSse.ChangeData("/api/interfaces/bluetooth", @"{""enabled"":false}");
                    break;
                case (1):
                    await SennSse.ChangeData("/api/interfaces/bluetooth", @"{""enabled"":true}");
                    break;
            }
        }

        /// <summary>
        /// zone is 1-based, and the device receives all seven bands at once, so bands not being
        /// changed come from the local cache (initially 0, later whatever was stored there).
        /// Example: with a cache of all zeros, zone 3 and value -2 send [0,0,-2,0,0,0,0]. A zone
        /// below 1 or above 7 makes the array write throw before any request is built.
        /// </summary>
        public async void SetAudioInputMicEqLevels(short zone, short value)
        {
            // The cache is updated before sending, so it holds the new value even if the request
            // later fails.
            AudioInputEqLevels[zone - 1] = value;

            await SennSse.ChangeData("/api/audio/inputs/internalMic/customEq",
                string.Format(@"[{0},{1},{2},{3},{4},{5},{6}]",
                AudioInputEqLevels[0],
                AudioInputEqLevels[1],
                AudioInputEqLevels[2],
                AudioInputEqLevels[3],
                AudioInputEqLevels[4],
                AudioInputEqLevels[5],
                AudioInputEqLevels[6])
                );
        }

        /// <summary>
        /// The doubled braces in the format string produce literal braces; level 5 gives
        /// {"volume":5}.
        /// </summary>
        public async void SetAudioOutputLevel(short level)
        {
            await SennSse.ChangeData("/api/audio/outputs/speaker", string.Format(@"{{""volume"":{0}}}", level));
        }

        /// <summary>
        /// Same caching and seven-band rule as SetAudioInputMicEqLevels, applied to the speaker
        /// output array; zone is again 1-based.
        /// </summary>
        public async void SetAudioOutputEqLevels(short zone, short value)
        {
            AudioOutputEqLevels[zone - 1] = value;

            await SennSse.ChangeData("/api/audio/outputs/speaker/customEq",
              string.Format(@"[{0},{1},{2},{3},{4},{5},{6}]",
              AudioOutputEqLevels[0],
              AudioOutputEqLevels[1],
              AudioOutputEqLevels[2],
              AudioOutputEqLevels[3],
              AudioOutputEqLevels[4],
              AudioOutputEqLevels[5],
              AudioOutputEqLevels[6])
              );
        }

        /// <summary>
        /// Level is sent unchecked, for example 40 gives {"brightness":40}; LedBrightness is left
        /// for the device feedback to update.
        /// </summary>
        public async void SetLedBrightness(short level)
        {
            await SennSse.ChangeData("/api/device/leds/ring", string.Format(@"{{""brightness"":{0}}}", level));
        }

        /// <summary>
        /// Sends only autoFramingEnabled in the body; person tiling, on the same endpoint, is set
        /// separately by SetCameraAiPersonTiling.
        /// </summary>
        public async void SetCameraAiAutoFraming(short state)
        {
            switch (state)
            {
                case (0):
                    await SennSse.ChangeData("/api/video/input/internalCamera/aiAccess", @"{""autoFramingEnabled"":false}");
                    break;
                case (1):
                    await SennSse.ChangeData("/api/video/input/internalCamera/aiAccess", @"{""autoFramingEnabled"":true}");
                    break;
            }
        }

        /// <summary>
        /// Sends only personTilingEnabled on the same aiAccess endpoint; values other than 0 or 1
        /// are ignored.
        /// </summary>
        public async void SetCameraAiPersonTiling(short state)
        {
            switch (state)
            {
                case (0):
                    await SennSse.ChangeData("/api/video/input/internalCamera/aiAccess", @"{""personTilingEnabled"":false}");
                    break;
                case (1):
                    await SennSse.ChangeData("/api/video/input/internalCamera/aiAccess", @"{""personTilingEnabled"":true}");
                    break;
            }
        }

        /// <summary>
        /// Sends only panPosition, for example 120 gives {"panPosition":120}; tilt and zoom are not
        /// part of this request.
        /// </summary>
        public async void SetPanPosition(short position)
        {
            await SennSse.ChangeData("/api/video/input/internalCamera/movement", string.Format(@"{{""panPosition"":{0}}}", position));
        }

        /// <summary>
        /// Single-axis write of tiltPosition on the shared movement endpoint.
        /// </summary>
        public async void SetTiltPosition(short position)
        {
            await SennSse.ChangeData("/api/video/input/internalCamera/movement", string.Format(@"{{""tiltPosition"":{0}}}", position));
        }

        /// <summary>
        /// Single-axis write of zoomPosition on the shared movement endpoint.
        /// </summary>
        public async void SetZoomPosition(short position)
        {
            await SennSse.ChangeData("/api/video/input/internalCamera/movement", string.Format(@"{{""zoomPosition"":{0}}}", position));
        }

        /// <summary>
        /// Moves all three axes in one request; for example pan 10, tilt -5, zoom 2 gives
        /// {"panPosition":10,"tiltPosition":-5,"zoomPosition":2}.
        /// </summary>
        public async void SetPtzPosition(short pan, short tilt, short zoom)
        {
            await SennSse.ChangeData("/api/video/input/internalCamera/movement", string.Format(@"{{""panPosition"":{0},""tiltPosition"":{1},""zoomPosition"":{2}}}", pan, tilt, zoom));
        }

        /// <summary>
        /// All Trigger methods share this pattern: the null-conditional call does nothing when
        /// there are no subscribers, and an exception from a handler is caught and printed instead
        /// of reaching the caller. An exception also stops any later handlers in that event's
        /// invocation list.
        /// </summary>
        public void TriggerConnectionUpdate()
        {
            try
            {
                // null is passed as the EventArgs, so the state to read is in this instance's
                // public fields, not in the event arguments.
                UpdateConnection?.Invoke(this, null);
            }
            catch (Exception e)
            {
                // Printed whether or not Debug is set, so handler failures always show on the
                // console.
                CrestronConsole.PrintLine("TriggerConnectionUpdate e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Passthrough notification; PassthroughFeedback is the string field tied to this event.
        /// </summary>
        public void TriggerPassthroughUpdate()
        {
            try
            {
                UpdatePassthrough?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerPassthroughUpdate e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Public, so the ProcessFeedback created with this instance, or any other caller, can
        /// raise it once the site-related fields are set.
        /// </summary>
        public void TriggerDeviceSiteUpdate()
        {
            try
            {
                UpdateDeviceSite?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerDeviceSiteUpdate e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Pairs with the identification endpoint fields such as DeviceProduct, DeviceSerial and
        /// DeviceVisual.
        /// </summary>
        public void TriggerDeviceIdentificationUpdate()
        {
            try
            {
                UpdateDeviceIdentification?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerDeviceIdentificationUpdate e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Listeners usually read DeviceState and DeviceWarning after this fires.
        /// </summary>
        public void TriggerDeviceStateUpdate()
        {
            try
            {
                UpdateDeviceState?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerDeviceStateUpdate e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Raised for identity changes, which have their own default subscription separate from
        /// identification.
        /// </summary>
        public void TriggerDeviceIdentityUpdate()
        {
            try
            {
                UpdateDeviceIdentity?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerDeviceIdentityUpdate e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// DeviceFirmware is the field documented alongside this notification.
        /// </summary>
        public void TriggerDeviceFirmwareUpdate()
        {
            try
            {
                UpdateDeviceFirmware?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerDeviceFirmwareUpdate e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Goes with LedBrightness, which SetLedBrightness changes only on the device, not locally.
        /// </summary>
        public void TriggerDeviceLedUpdate()
        {
            try
            {
                UpdateDeviceLed?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerDeviceLedUpdate e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Goes with DeviceSoundPrompts; the local value changes only through device feedback, not
        /// through SetSoundPrompt.
        /// </summary>
        public void TriggerDeviceSoundPromptUpdate()
        {
            try
            {
                UpdateDeviceSoundPrompt?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerDeviceSoundPromptUpdate e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// AudioSoundProfile holds the preset name that listeners read after this fires.
        /// </summary>
        public void TriggerAudioSoundProfile()
        {
            try
            {
                UpdateAudioSoundProfile?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerAudioSoundProfile e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Mic level notification; level data arrives only while StartAudioInputMicTracking has the
        /// level path subscribed.
        /// </summary>
        public void TriggerAudioInputsMicLevel()
        {
            try
            {
                UpdateAudioInputsMicLevel?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerAudioInputsMicLevel e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Tied to AudioInputMicEnable, the 0/1 mirror of the internal mic enabled flag.
        /// </summary>
        public void TriggerAudioInputMicEnable()
        {
            try
            {
                UpdateAudioInputMicEnable?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerAudioInputMicEnable e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Tied to AudioInputMicMute; SetAudioInputMicMute does not change that field directly.
        /// </summary>
        public void TriggerAudioInputMicMute()
        {
            try
            {
                UpdateAudioInputMicMute?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerAudioInputMicMute e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// SpeakerOutputLevel is the field documented for the speaker output endpoint.
        /// </summary>
        public void TriggerAudioOutputLevel()
        {
            try
            {
                UpdateAudioOutputLevel?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerAudioOutputLevel e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Listeners read AudioOutputEqLevels, the same array SetAudioOutputEqLevels uses as its
        /// send cache.
        /// </summary>
        public void TriggerAudioOutputEqLevels()
        {
            try
            {
                UpdateAudioOutputEqLevels?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerAudioOutputEqLevels e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Listeners read AudioInputEqLevels, which both device feedback and
        /// SetAudioInputMicEqLevels can change.
        /// </summary>
        public void TriggerAudioInputMicEqLevels()
        {
            try
            {
                UpdateAudioInputMicEqLevels?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerAudioInputMicEqLevels e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Tied to AudioInputMicNoiseGate.
        /// </summary>
        public void TriggerAudioInputMicNoiseGate()
        {
            try
            {
                UpdateAudioInputMicNoiseGate?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerAudioInputMicNoiseGate e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Beam data arrives only while StartBeamTracking has added the beam subscription.
        /// </summary>
        public void TriggerAudioInputMicBeamPosition()
        {
            try
            {
                UpdateAudioInputMicBeamPosition?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerAudioInputMicBeamPosition e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Listeners read the three-entry AudioInputMicExclusionZone array.
        /// </summary>
        public void TriggerAudioInputMicExclusionZones()
        {
            try
            {
                UpdateAudioInputMicExclusionZones?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerAudioInputMicExclusionZones e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Tied to AudioInputMicPriorityZone, which covers priority zone 0 only.
        /// </summary>
        public void TriggerAudioInputMicPriorityZones()
        {
            try
            {
                UpdateAudioInputMicPriorityZones?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerAudioInputMicPriorityZones e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Tied to AudioInputUsbTracking and AudioInputUsbLeveldB.
        /// </summary>
        public void TriggerAudioInputUsbLevel()
        {
            try
            {
                UpdateAudioInputsUsbLevel?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerAudioInputUsbLevel e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Tied to the three bluetooth audio input fields: enable, tracking and level.
        /// </summary>
        public void TriggerAudioInputBluetoothLevel()
        {
            try
            {
                UpdateAudioInputsBluetoothLevel?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerAudioInputBluetoothLevel e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Tied to VideoInputCameraStatus.
        /// </summary>
        public void TriggerVideoInputCameraStatus()
        {
            try
            {
                UpdateVideoInputCameraStatus?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerVideoInputCameraStatus e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// One notification covers both the auto framing and person tiling fields.
        /// </summary>
        public void TriggerVideoInputCameraAiAccess()
        {
            try
            {
                UpdateVideoInputCameraAiAccess?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerVideoInputCameraAiAccess e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Covers the pan, tilt and zoom position fields together.
        /// </summary>
        public void TriggerVideoInputCameraControl()
        {
            try
            {
                UpdateVideoInputCameraControl?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerVideoInputCameraControl e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Bluetooth interface notification, distinct from the bluetooth audio input level event
        /// above.
        /// </summary>
        public void TriggerInterfaceBluetoothUpdate()
        {
            try
            {
                UpdateInterfaceBluetooth?.Invoke(this, null);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("TriggerInterfaceBluetoothUpdate e.message: {0}\n", e.Message);
            }
        }

    }
}
