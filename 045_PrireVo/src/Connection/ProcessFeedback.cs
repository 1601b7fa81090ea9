/*
 * Turns JSON messages received from a TCCM into values on a shared TCCM object and into change
 * notifications. ProcessData looks for a session UUID and for each known API path key, and calls
 * the matching handler for every key present, in a fixed order, so one message can update several
 * areas. Each handler copies the fields it finds into TCCM properties, turning booleans into 1/0,
 * colour names into small codes and numbers into short, and then calls that area's trigger method
 * so listeners can read the new values. Each handler catches and prints its own exceptions, so one
 * malformed section does not stop the sections after it.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Crestron.SimplSharp;
using Crestron.SimplSharp.Ssh.Common;
using PrireVo.Events;
using Newtonsoft.Json;
using Crestron.SimplSharp.WebScripting;

namespace PrireVo.Connection
{
    /// <summary>
    /// Holds no parsed state of its own; every decoded value is written to the TCCM instance passed
    /// in, which makes that object the single place other code reads from.
    /// </summary>
    public class ProcessFeedback
    {
        #region Tccm
        /// <summary>
        /// Target for all parsed values and owner of the trigger methods; handlers set its
        /// properties first and trigger second, so listeners see the finished update.
        /// </summary>
        private TCCM Tccm { get; set; }
        #endregion Tccm

        #region SessionIDEvent
        /// <summary>
        /// Receives the session UUID whenever a message carries one.
        /// </summary>
        private UpdateSessionIDEvent SessionIdEvent { get; set; }
        #endregion SessionIDEvent

        #region Debugging
        /// <summary>
        /// Gates the console echo of incoming JSON in most handlers; false keeps the console quiet
        /// unless changed in code.
        /// </summary>
        private bool _debug = false;
        #endregion Debugging

        /// <summary>
        /// Both dependencies are stored as given and used by every handler, so they must be set
        /// before any message is processed.
        /// </summary>
        public ProcessFeedback(TCCM tccm, UpdateSessionIDEvent sessionIdEvent)
        {
            Tccm = tccm;
            SessionIdEvent = sessionIdEvent;
        }


        #region FromRemoteTCCM

        /// <summary>
        /// Parses the JSON data received from the TCCM
        /// </summary>
        public void ProcessData(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            // JObject's string indexer returns null for an absent key, so this test and the ones
            // below only pick out keys the message actually contains.
            if (jObj["sessionUUID"] != null)
            {
                if (_debug) CrestronConsole.PrintLine("_sessionUUID: {0}\n", jObj["sessionUUID"].ToString());
                // For a JSON string token, ToString gives the bare text without quotes, so the
                // UUID arrives unquoted. It is forwarded before any state keys are handled.
                SessionIdEvent.UpdateSessionIData(jObj["sessionUUID"].ToString());
            }

            // The tests are independent, not else-if, so a message with several path keys runs
            // several handlers in this order. Keys are matched exactly, so the beam key and the
            // beam/direction key reach different handlers.
            if (jObj["/api/device/state"] != null)
            {
                ProcessDeviceStateKey(jObj);
            }
            if (jObj["/api/device/site"] != null)
            {
                ProcessDeviceSiteKey(jObj);
            }
            if (jObj["/api/device/identification"] != null)
            {
                ProcessDeviceIdentificationKey(jObj);
            }
            if (jObj["/api/device/identity"] != null)
            {
                ProcessDeviceIdentityKey(jObj);
            }
            if (jObj["/api/firmware/update/state"] != null)
            {
                ProcessFirmwareUpdateStateKey(jObj);
            }
            if (jObj["/api/device/leds/ring"] != null)
            {
                ProcessDeviceLEDKey(jObj);
            }
            if (jObj["/api/audio/inputs/microphone/level"] != null)
            {
                ProcessAudioInputsMicrophoneLevelKey(jObj);
            }
            if (jObj["/api/audio/outputs/global/mute"] != null)
            {
                ProcessAudioMuteKey(jObj);
            }
            if (jObj["/api/audio/outputs/analog"] != null)
            {
                ProcessAudioOutputsLevelKey(jObj);
            }
            if (jObj["/api/audio/equalizer"] != null)
            {
                ProcessAudioEqualizerKey(jObj);
            }
            if (jObj["/api/audio/outputs/dante/local"] != null)
            {
                ProcessAudioVoiceLiftKey(jObj);
            }
            if (jObj["/api/audio/inputs/microphone/beam"] != null)
            {
                ProcessAudioInputMicSensitivityKey(jObj);
            }
            if (jObj["/api/audio/inputs/microphone/beam/direction"] != null)
            {
                ProcessAudioInputMicBeamKey(jObj);
            }
            if (jObj["/api/audio/inputs/microphone/exclusionZones"] != null)
            {
                ProcessAudioInputMicExclusionZonesKey(jObj);
            }
            if (jObj["/api/audio/inputs/microphone/priorityZones"] != null)
            {
                ProcessAudioInputMicPriorityZonesKey(jObj);
            }
        }

        /// <summary>
        /// Stores state and warnings as text: a string value arrives without quotes, and an object
        /// or array arrives as its JSON text. The trigger fires even when neither field is present.
        /// </summary>
        public void ProcessDeviceStateKey(JObject jObj)
        {

            if (_debug) CrestronConsole.PrintLine("ProcessDeviceStateKey jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/device/state"]["state"] != null)
                {
                    Tccm.DeviceState = jObj["/api/device/state"]["state"].ToString();
                }
                if (jObj["/api/device/state"]["warnings"] != null)
                {
                    Tccm.DeviceWarning = jObj["/api/device/state"]["warnings"].ToString();
                }

                Tccm.triggerDeviceStateUpdate();

            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiDeviceStateKey e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Copies whichever of name, location and position are present; absent fields keep their
        /// earlier values on the TCCM, and the site trigger still fires.
        /// </summary>
        public void ProcessDeviceSiteKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/device/site"]["deviceName"] != null)
                {
                    Tccm.DeviceName = jObj["/api/device/site"]["deviceName"].ToString();
                }
                if (jObj["/api/device/site"]["location"] != null)
                {
                    Tccm.DeviceLocation = jObj["/api/device/site"]["location"].ToString();
                }
                if (jObj["/api/device/site"]["position"] != null)
                {
                    Tccm.DevicePosition = jObj["/api/device/site"]["position"].ToString();
                }

                Tccm.triggerDeviceSiteUpdate();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiDeviceSiteKey e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Unlike most handlers, this raises its trigger only when "visual" is present. true is
        /// stored as 1 and false as 0.
        /// </summary>
        public void ProcessDeviceIdentificationKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/device/identification"]["visual"] != null)
                {
                    // The explicit bool cast throws on a value it cannot convert; the catch below
                    // logs it and no trigger is raised.
                    if ((bool)jObj["/api/device/identification"]["visual"])
                        Tccm.DeviceVisual = 1;
                    else
                        Tccm.DeviceVisual = 0;

                    Tccm.triggerDeviceIdentificationUpdate();
                }
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiDeviceIdentificationKey e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Product and serial are copied as text when present, and the identity trigger fires after
        /// them either way.
        /// </summary>
        public void ProcessDeviceIdentityKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/device/identity"]["product"] != null)
                {
                    Tccm.DeviceProduct = jObj["/api/device/identity"]["product"].ToString();
                }
                if (jObj["/api/device/identity"]["serial"] != null)
                {
                    Tccm.DeviceSerial = jObj["/api/device/identity"]["serial"].ToString();
                }

                Tccm.triggerDeviceIdentityUpdate();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiDeviceIdentificationKey e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Only deviceVersion is read from the firmware update state; the other fields of that
        /// section are ignored here.
        /// </summary>
        public void ProcessFirmwareUpdateStateKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/firmware/update/state"]["deviceVersion"] != null)
                {
                    Tccm.DeviceFirmware = jObj["/api/firmware/update/state"]["deviceVersion"].ToString();
                }

                Tccm.triggerDeviceFirmwareUpdate();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiFirmwareUpdateState e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Convert the colors from string to number code
        /// </summary>
        private short ColorConverter(string data)
        {
            switch (data.ToLower())
            {
                case "lightgreen":
                    return 1;
                case "green":
                    return 2;
                case "blue":
                    return 3;
                case "red":
                    return 4;
                case "yellow":
                    return 5;
                case "orange":
                    return 6;
                case "cyan":
                    return 7;
                case "pink":
                    return 8;
                default:
                    return 2;
            }
        }

        /// <summary>
        /// Process LED responses 
        /// </summary>
        public void ProcessDeviceLEDKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/device/leds/ring"]["brightness"] != null)
                {
                    // The value is converted straight to short; a non-numeric value throws, which
                    // skips the remaining fields and the trigger.
                    Tccm.LEDBrightness = (short)jObj["/api/device/leds/ring"]["brightness"];
                }
                // Each child object is checked before its fields are read, so a partial ring
                // update stores what it carries and still raises the trigger.
                if (jObj["/api/device/leds/ring"]["micCustom"] != null && jObj["/api/device/leds/ring"]["micCustom"]["color"] != null)
                {
                    Tccm.LEDCustomColor = ColorConverter(jObj["/api/device/leds/ring"]["micCustom"]["color"].ToString());
                }
                if (jObj["/api/device/leds/ring"]["micCustom"] != null && jObj["/api/device/leds/ring"]["micCustom"]["enabled"] != null)
                {
                    // The custom colour's enabled flag is kept apart from the colour itself, so
                    // consumers can show the colour code while knowing whether it is in use.
                    if ((bool)jObj["/api/device/leds/ring"]["micCustom"]["enabled"])
                    {
                        Tccm.LEDCustomColorActive = 1;
                    }
                    else
                    {
                        Tccm.LEDCustomColorActive = 0;
                    }
                }
                if (jObj["/api/device/leds/ring"]["micOn"] != null && jObj["/api/device/leds/ring"]["micOn"]["color"] != null)
                {
                    // Mic-on and mic-mute colours go through the same converter as the custom
                    // colour, so the same unknown-name default of 2 applies.
                    Tccm.LEDMicOnColor = ColorConverter(jObj["/api/device/leds/ring"]["micOn"]["color"].ToString());
                }

                if (jObj["/api/device/leds/ring"]["micMute"] != null && jObj["/api/device/leds/ring"]["micMute"]["color"] != null)
                {
                    Tccm.LEDMicMuteColor = ColorConverter(jObj["/api/device/leds/ring"]["micMute"]["color"].ToString());
                }


                Tccm.triggerDeviceLEDUpdate();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiDeviceIdentificationKey e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Process audio input level response
        /// </summary>
        public void ProcessAudioInputsMicrophoneLevelKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/audio/inputs/microphone/level"]["peak"] != null)
                {
                    // The token is read as int and then narrowed with Convert.ToInt16, which
                    // throws OverflowException outside -32768..32767. That skips the trigger. For
                    // example, a peak of -45 stores -45.
                    Tccm.AudioLeveldB = Convert.ToInt16((int)jObj["/api/audio/inputs/microphone/level"]["peak"]);
                }

                Tccm.triggerAudioInputsMicLevel();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioInputsMicLevel e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Process audio mute response
        /// </summary>
        public void ProcessAudioMuteKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/audio/outputs/global/mute"]["enabled"] != null)
                {
                    if ((bool)jObj["/api/audio/outputs/global/mute"]["enabled"])
                        Tccm.AudioMute = 1;
                    else
                        Tccm.AudioMute = 0;
                }


                Tccm.triggerAudioMute();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioOutputMute e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Process audio attenuation level response
        /// </summary>
        public void ProcessAudioOutputsLevelKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/audio/outputs/analog"]["gain"] != null)
                {
                    // Same int-to-short narrowing as the mic level: a gain of -12 stores -12,
                    // while a value past the short range throws and the trigger is not raised.
                    Tccm.AudioAttenuationLevel = Convert.ToInt16((int)jObj["/api/audio/outputs/analog"]["gain"]);
                }

                Tccm.triggerAudioOutputLevel();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioOutputsLevel e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Process audio equalizer levels response
        /// </summary>
        public void ProcessAudioEqualizerKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/audio/equalizer"]["gains"] != null)
                {
                    // Each element is cast to short in array order. For example, gains [0, -3, 2]
                    // become a three-element short array {0, -3, 2}. An element that cannot be
                    // cast aborts the whole replacement, and the old array is kept.
                    Tccm.AudioEqLevels = jObj["/api/audio/equalizer"]["gains"].Select(x => (short)x).ToArray();
                }

                Tccm.triggerAudioEqLevels();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioEqualizer e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Process voice lift response
        /// </summary>
        public void ProcessAudioVoiceLiftKey(JObject jObj)
        {
            CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/audio/outputs/dante/local"]["voiceLiftEnabled"] != null)
                {
                    if ((bool)jObj["/api/audio/outputs/dante/local"]["voiceLiftEnabled"])
                        Tccm.VoiceLift = 1;
                    else
                        Tccm.VoiceLift = 0;
                }

                Tccm.triggerAudioVoiceLift();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioVoiceLift e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Stores the beam source detection threshold as text, so whatever form the device sends
        /// (number or string) is passed on unchanged.
        /// </summary>
        public void ProcessAudioInputMicSensitivityKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/audio/inputs/microphone/beam"]["sourceDetectionThreshold"] != null)
                {
                    Tccm.SensitivityThreshold = jObj["/api/audio/inputs/microphone/beam"]["sourceDetectionThreshold"].ToString();
                }

                Tccm.triggerSensitivityThreshold();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioInputMicSensitivity e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Azimuth and elevation are optional on their own and both go through the int-to-short
        /// narrowing. A message with only azimuth updates azimuth, keeps the old elevation, and
        /// still fires the direction trigger.
        /// </summary>
        public void ProcessAudioInputMicBeamKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                if (jObj["/api/audio/inputs/microphone/beam/direction"]["azimuth"] != null)
                {
                    Tccm.BeamAzimuth = Convert.ToInt16((int)jObj["/api/audio/inputs/microphone/beam/direction"]["azimuth"]);
                }
                if (jObj["/api/audio/inputs/microphone/beam/direction"]["elevation"] != null)
                {
                    Tccm.BeamElevation = Convert.ToInt16((int)jObj["/api/audio/inputs/microphone/beam/direction"]["elevation"]);
                }

                Tccm.triggerBeamDirection();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioInputMicBeam e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Process beam forming with exclusion zone response
        /// </summary>
        public void ProcessAudioInputMicExclusionZonesKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                // There are no null checks here: a missing entry or flag throws partway through.
                // Zones already written keep their new values, and the trigger is not raised, so
                // listeners may not be told about a partial update.
                if ((bool)jObj["/api/audio/inputs/microphone/exclusionZones"][0]["enabled"])
                    Tccm.ExclusionZone[0] = 1;
                else
                    Tccm.ExclusionZone[0] = 0;
                // Entries map one to one by index into Tccm.ExclusionZone, which is written at
                // indices 0 to 4.
                if ((bool)jObj["/api/audio/inputs/microphone/exclusionZones"][1]["enabled"])
                    Tccm.ExclusionZone[1] = 1;
                else
                    Tccm.ExclusionZone[1] = 0;
                if ((bool)jObj["/api/audio/inputs/microphone/exclusionZones"][2]["enabled"])
                    Tccm.ExclusionZone[2] = 1;
                else
                    Tccm.ExclusionZone[2] = 0;
                if ((bool)jObj["/api/audio/inputs/microphone/exclusionZones"][3]["enabled"])
                    Tccm.ExclusionZone[3] = 1;
                else
                    Tccm.ExclusionZone[3] = 0;
                if ((bool)jObj["/api/audio/inputs/microphone/exclusionZones"][4]["enabled"])
                    Tccm.ExclusionZone[4] = 1;
                else
                    Tccm.ExclusionZone[4] = 0;

                Tccm.triggerExclusionZones();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioInputMicExclusionZones e.message: {0}\n", e.Message);
            }
        }

        /// <summary>
        /// Process beam forming with priority zone response
        /// </summary>
        public void ProcessAudioInputMicPriorityZonesKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);

            try
            {
                // Indexing [0] on an empty array throws before this check can help. The catch logs
                // it, and no trigger is raised for that message.
                if (jObj["/api/audio/inputs/microphone/priorityZones"][0]["enabled"] != null)
                {
                    if ((bool)jObj["/api/audio/inputs/microphone/priorityZones"][0]["enabled"])
                        Tccm.PriorityZone = 1;
                    else
                        Tccm.PriorityZone = 0;
                }

                // Reached when the first entry exists, whether or not it carried "enabled".
                // Without the flag, the earlier PriorityZone value is announced again.
                Tccm.triggerPriorityZones();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioInputMicPriorityZones e.message: {0}\n", e.Message);
            }
        }
        #endregion FromRemoteTCCM

    }
}
