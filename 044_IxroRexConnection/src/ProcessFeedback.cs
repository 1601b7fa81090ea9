/*
 * Turns JSON feedback messages into values on a shared TCCM object and raises the matching TCCM
 * trigger so listeners see each update. ProcessData is the entry point. It first forwards any
 * sessionUUID to the session event, then tests a fixed, ordered list of API path keys and hands
 * the message to at most one Process...Key handler. Messages matching no key are passed on as raw
 * JSON text. Each handler copies only the properties it finds, turning booleans into 1/0 and
 * numbers into short, then calls its trigger; exceptions are caught and printed so a malformed
 * message does not stop later feedback.
 */
using System;
using System.Linq;
using PrireVo;
using PrireVo.Events;
using Crestron.SimplSharp;
using Newtonsoft.Json.Linq;

namespace IxroRex.Connection
{
    public class ProcessFeedback
    {

        /// <summary>
        /// Shared sink for all parsed values; handlers only write its properties and call its
        /// trigger methods, so what a value means downstream is decided there.
        /// </summary>
        private TCCM Tcc { get; set; }
        /// <summary>
        /// Receives the session identifier whenever a message carries one, independent of which
        /// handler runs.
        /// </summary>
        private UpdateSessionIDEvent SessionIdEvent { get; set; }

        //if debug is true show comments
        bool _debug = false;

        /// <summary>
        /// Stores both references as given; neither is checked for null, so a null argument only
        /// surfaces when the first message is processed.
        /// </summary>
        public ProcessFeedback(TCCM tcc, UpdateSessionIDEvent sessionIdEvent)
        {
            Tcc = tcc;

            SessionIdEvent = sessionIdEvent;
        }
        public void ProcessData(JObject jObj)
        {
            //Provide All Device Feedback
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            // The session check is separate from the else-if chain below, so a message with
            // sessionUUID and a path key does both; one with only sessionUUID falls through to
            // passthrough. JValue.ToString on a string yields the bare text without quotes.
            if ((jObj["sessionUUID"]) != null)
            {
                if (_debug) CrestronConsole.PrintLine("_sessionUUID: {0}\n", jObj["sessionUUID"].ToString());
                SessionIdEvent.UpdateSessionIData(jObj["sessionUUID"].ToString());
                
            }
            // The JObject indexer returns null for an absent property, so each test is a presence
            // check on an exact key. Only the first matching key in this order is handled, so a
            // message carrying two paths updates just the earlier one.
            if ((jObj["/api/device/state"]) != null) //1: STATE
            {
                ProcessDeviceStateKey(jObj);
            }

            else if ((jObj["/api/device/site"]) != null) //2: DEVICE NAME, LOCATION, POSITION
            {
                ProcessDeviceSiteKey(jObj);
            }

            else if ((jObj["/api/device/identification"]) != null) //3: IDENTIFICATION
            {
                ProcessDeviceIdentificationKey(jObj);
            }

            else if ((jObj["/api/device/identity"]) != null) //4: PRODUCT SERIAL
            {
                ProcessDeviceIdentityKey(jObj);
            }

            else if ((jObj["/api/firmware/update/state"]) != null)//5: DEVICE FIRMWARE
            {
                ProcessFirmwareUpdateStateKey(jObj);
            }

            else if ((jObj["/api/device/leds/ring"]) != null)//6: DEVICE LED
            {
                ProcessDeviceLEDKey(jObj);
            }

            else if ((jObj["/api/audio/inputs/microphone/level"]) != null)//7: AUDIO INPUT MIC
            {
                ProcessAudioInputsMicrophoneLevelKey(jObj);
            }

            else if ((jObj["/api/audio/outputs/global/mute"]) != null)//8: AUDIO OUTPUT MUTE
            {
                ProcessAudioMuteKey(jObj);
            }

            else if ((jObj["/api/audio/outputs/analog"]) != null) // 9: AUDIO OUTPUT LEVEL
            {
                ProcessAudioOutputsLevelKey(jObj);
            }

            else if ((jObj["/api/audio/equalizer"]) != null)// 10: AUDIO EQUALIZER
            {
                ProcessAudioEqualizerKey(jObj);
            }

            else if ((jObj["/api/audio/outputs/dante/local"]) != null)// 11: AUDIO VOICE LIFT
            {
                ProcessAudioVoiceLiftKey(jObj);
            }

            else if ((jObj["/api/audio/inputs/microphone/beam/direction"]) != null)// 12: AUDIO INPUT MIC BEAM
            {
                ProcessAudioInputMicBeamKey(jObj);
            }

            else if ((jObj["/api/audio/inputs/microphone/beam"]) != null)// 13: AUDIO INPUT MIC SENSITIVITY
            {
                // A message carrying both the beam and beam/direction keys is taken by the
                // direction branch above, so any sensitivity value in it is not read.
                ProcessAudioInputMicSensitivityKey(jObj);
            }

            else if ((jObj["/api/audio/inputs/microphone/exclusionZones"]) != null)// 14: AUDIO INPUT MIC EXCLUDE ZONE
            {
                ProcessAudioInputMicExclusionZonesKey(jObj);
            }

            else if ((jObj["/api/audio/inputs/microphone/priorityZones"]) != null)// 15: AUDIO INPUT MIC PRIORITY ZONE
            {
                ProcessAudioInputMicPriorityZonesKey(jObj);
            }

            else
            {
                // Unhandled messages are handed on as text; JObject.ToString uses indented
                // formatting by default, so the string contains line breaks.
                Tcc.PassthroughFeedback = jObj.ToString();
                Tcc.triggerPassthroughUpdate();
            }
            
        }

        public void ProcessDeviceStateKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessDeviceStateKey jObj: {0}\n", jObj);
            try
            {
                // If the path's value is a primitive rather than an object, the child lookup
                // throws, the catch logs it, and the trigger is not raised.
                if ((jObj["/api/device/state"]["state"]) != null) //1: STATE
                {
                    Tcc.DeviceState = jObj["/api/device/state"]["state"].ToString();
                    
                }

                if ((jObj["/api/device/state"]["warnings"]) != null) //1: WARNING
                {
                    // Stored as whatever ToString yields, so an array or object of warnings
                    // arrives as JSON text rather than a single value.
                    Tcc.DeviceWarning = jObj["/api/device/state"]["warnings"].ToString();
                    
                }
                // Raised even when neither child was present, in which case listeners are told of
                // an update whose stored values are unchanged.
                Tcc.triggerDeviceStateUpdate();
            }
            catch (Exception e) 
            {
                CrestronConsole.PrintLine("apiDeviceStateKey e.message: {0}\n", e.Message);
            }
        }

        public void ProcessDeviceSiteKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                if ((jObj["/api/device/site"]["deviceName"]) != null) //2: DEVICE NAME
                {
                    Tcc.DeviceName = jObj["/api/device/site"]["deviceName"].ToString();
                    
                }

                if ((jObj["/api/device/site"]["location"]) != null) //2: LOCATION
                {
                    Tcc.DeviceLocation = jObj["/api/device/site"]["location"].ToString();
                    
                }

                if ((jObj["/api/device/site"]["position"]) != null) //2: POSITION
                {
                    Tcc.DevicePosition = jObj["/api/device/site"]["position"].ToString();
                    
                }

                // Each of the three fields is optional; absent ones keep their previous values,
                // and the trigger fires regardless.
                Tcc.triggerDeviceSiteUpdate();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiDeviceSiteKey e.message: {0}\n", e.Message);
            }
        }

        public void ProcessDeviceIdentificationKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                if ((jObj["/api/device/identification"]["visual"]) != null) //3: IDENTIFICATION
                {
                    // The explicit bool conversion throws for a value it cannot convert, which is
                    // logged. Unlike most handlers, the trigger here is raised only when the
                    // visual flag was present.
                    if ((bool)jObj["/api/device/identification"]["visual"]) Tcc.DeviceVisual = 1; else Tcc.DeviceVisual = 0;
                    Tcc.triggerDeviceIdentificationUpdate();
                }
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiDeviceIdentificationKey e.message: {0}\n", e.Message);
            }
        }

        public void ProcessDeviceIdentityKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                if ((jObj["/api/device/identity"]["product"]) != null) //4: DEVICE PRODUCT
                {
                    // Product and serial are independent; a message with only one leaves the other
                    // unchanged.
                    Tcc.DeviceProduct = jObj["/api/device/identity"]["product"].ToString();
                    
                }

                if ((jObj["/api/device/identity"]["serial"]) != null) //4: DEVICE SERIAL
                {
                    Tcc.DeviceSerial = jObj["/api/device/identity"]["serial"].ToString();
                    
                }
                Tcc.triggerDeviceIdentityUpdate();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiDeviceIdentificationKey e.message: {0}\n", e.Message);
            }
        }

        public void ProcessFirmwareUpdateStateKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                if ((jObj["/api/firmware/update/state"]["deviceVersion"]) != null) //5: FIRMWARE
                {
                    // The version is kept as text exactly as the device sends it; the trigger
                    // fires even when the field is absent.
                    Tcc.DeviceFirmware = jObj["/api/firmware/update/state"]["deviceVersion"].ToString();
                }

                Tcc.triggerDeviceFirmwareUpdate();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiFirmwareUpdateState e.message: {0}\n", e.Message);
            }

           
        }

        /// <summary>
        /// Maps a color name, case-insensitively, to a numeric code 1 through 8, e.g. "Blue" lowers
        /// to "blue" and returns 3. Any unrecognised name returns 2, the same code as "green", so a
        /// listener cannot tell an unknown color from green.
        /// </summary>
        private short ColorConverter(string data)
        {
            short Color = 0;

            switch (data.ToLower())
            {
                case "lightgreen":
                    Color = 1;
                    break;

                case "green":
                    Color = 2;
                    break;

                case "blue":
                    Color = 3;
                    break;

                case "red":
                    Color = 4;
                    break;

                case "yellow":
                    Color = 5; 
                    break;

                case "orange":
                    Color = 6; 
                    break;

                case "cyan":
                    Color = 7;
                    break;

                case "pink":
                    Color = 8; 
                    break;

                default:
                    Color = 2;
                    break;
            }
            
            return Color;
        }

        public void ProcessDeviceLEDKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                if ((jObj["/api/device/leds/ring"]["brightness"]) != null)
                {
                    // The explicit JToken-to-short conversion must produce a value that fits a
                    // short; a failure here skips every later LED field and the trigger.
                    Tcc.LEDBrightness = (short)jObj["/api/device/leds/ring"]["brightness"];
                }
                // Each child object is checked before its fields are read, so a partial ring
                // update stores what it carries and still raises the trigger.
                if (jObj["/api/device/leds/ring"]["micCustom"] != null && (jObj["/api/device/leds/ring"]["micCustom"]["color"]) != null) //6: LED CUSTOM COLOR
                {
                    // Color names are converted to codes before storage, so TCCM only ever sees
                    // the numbers produced by ColorConverter.
                    Tcc.LEDCustomColor = ColorConverter(jObj["/api/device/leds/ring"]["micCustom"]["color"].ToString()); 
                }

                if (jObj["/api/device/leds/ring"]["micCustom"] != null && (jObj["/api/device/leds/ring"]["micCustom"]["enabled"]) != null) //6: LED CUSTOM COLOR ACTIVE
                {
                    // Stored as 1 or 0 rather than a bool, matching the other on/off fields.
                    if ((bool)jObj["/api/device/leds/ring"]["micCustom"]["enabled"])
                    {
                        Tcc.LEDCustomColorActive = 1; 
                    }
                    else
                    {
                        Tcc.LEDCustomColorActive = 0; 
                    }
                }

                if (jObj["/api/device/leds/ring"]["micOn"] != null && (jObj["/api/device/leds/ring"]["micOn"]["color"]) != null) //6: LED ON COLOR
                {
                    Tcc.LEDMicOnColor = ColorConverter(jObj["/api/device/leds/ring"]["micOn"]["color"].ToString()); 
                }

                if (jObj["/api/device/leds/ring"]["micMute"] != null && (jObj["/api/device/leds/ring"]["micMute"]["color"]) != null) //6: LED MUTE COLOR
                {
                    Tcc.LEDMicMuteColor = ColorConverter(jObj["/api/device/leds/ring"]["micMute"]["color"].ToString()); 
                }

                // Raised once after all ring fields, so listeners see brightness and colors from
                // one message together.
                Tcc.triggerDeviceLEDUpdate();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiDeviceIdentificationKey e.message: {0}\n", e.Message);
            }
        }

        public void ProcessAudioInputsMicrophoneLevelKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                if ((jObj["/api/audio/inputs/microphone/level"]["peak"]) != null)
                {
                    // The value is read as int and then narrowed with Convert.ToInt16, which
                    // throws when out of range: a peak of -30 is stored as -30, but 40000 throws,
                    // is logged, and the trigger is skipped.
                    Tcc.AudioLeveldB = Convert.ToInt16((int)jObj["/api/audio/inputs/microphone/level"]["peak"]); 
                }

                Tcc.triggerAudioInputsMicLevel();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioInputsMicLevel e.message: {0}\n", e.Message);
            }
        }

        public void ProcessAudioMuteKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                if ((jObj["/api/audio/outputs/global/mute"]["enabled"]) != null) //8: MUTE
                {
                    // Mute is stored as 1 when enabled and 0 otherwise; an absent flag leaves the
                    // previous state but still raises the trigger.
                    if ((bool)jObj["/api/audio/outputs/global/mute"]["enabled"]) Tcc.AudioMute = 1; else Tcc.AudioMute = 0;
                }

                Tcc.triggerAudioMute();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioOutputMute e.message: {0}\n", e.Message);
            }
        }

        public void ProcessAudioOutputsLevelKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                if ((jObj["/api/audio/outputs/analog"]["gain"]) != null) //9: AUDIO OUTPUT LEVEL
                {
                    // The analog gain goes into AudioAttenuationLevel with the same int-to-short
                    // narrowing as the mic level, so values outside the short range abort this
                    // update.
                    Tcc.AudioAttenuationLevel = Convert.ToInt16((int)jObj["/api/audio/outputs/analog"]["gain"]); 
                }

                Tcc.triggerAudioOutputLevel();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioOutputsLevel e.message: {0}\n", e.Message);
            }
        }

        public void ProcessAudioEqualizerKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                if ((jObj["/api/audio/equalizer"]["gains"]) != null) //10: AUDIO EQUALIZER
                {
                    // The whole array is replaced, so its length follows the message, e.g. five
                    // gains give a five-element array. One element that fails the short conversion
                    // aborts the entire replacement and the trigger.
                    Tcc.AudioEqLevels = jObj["/api/audio/equalizer"]["gains"].Select(x => (short)x).ToArray();
                }
                Tcc.triggerAudioEqLevels();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioEqualizer e.message: {0}\n", e.Message);
            }
        }

        public void ProcessAudioVoiceLiftKey(JObject jObj)
        {
            // This handler prints every message it receives, whatever the debug flag holds.
            CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                if ((jObj["/api/audio/outputs/dante/local"]["voiceLiftEnabled"]) != null) //11: VOICE LIFT
                {
                    // Voice lift is stored as 1 or 0 from the boolean flag; the trigger fires even
                    // when the flag is absent.
                    if ((bool)jObj["/api/audio/outputs/dante/local"]["voiceLiftEnabled"]) Tcc.VoiceLift = 1; else Tcc.VoiceLift = 0;
                }
                Tcc.triggerAudioVoiceLift();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioVoiceLift e.message: {0}\n", e.Message);
            }
        }

        public void ProcessAudioInputMicSensitivityKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                if ((jObj["/api/audio/inputs/microphone/beam"]["sourceDetectionThreshold"]) != null) //13: SENSITIVITY THRESHOLD
                {
                    // The threshold is kept as text, so a numeric value arrives in TCCM as its
                    // string form.
                    Tcc.SensitivityThreshold = jObj["/api/audio/inputs/microphone/beam"]["sourceDetectionThreshold"].ToString(); 
                }

                Tcc.triggerSensitivityThreshold();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioInputMicSensitivity e.message: {0}\n", e.Message);
            }
        }

        public void ProcessAudioInputMicBeamKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                if ((jObj["/api/audio/inputs/microphone/beam/direction"]["azimuth"]) != null) //12: BEAM AZIMUTH
                {
                    // Azimuth and elevation are narrowed independently; if elevation fails, the
                    // azimuth already written stays but the trigger is not raised.
                    Tcc.BeamAzimuth = Convert.ToInt16((int)jObj["/api/audio/inputs/microphone/beam/direction"]["azimuth"]); 
                }

                if ((jObj["/api/audio/inputs/microphone/beam/direction"]["elevation"]) != null) //12: BEAM ELEVATION
                {
                    Tcc.BeamElevation = Convert.ToInt16((int)jObj["/api/audio/inputs/microphone/beam/direction"]["elevation"]); 
                }
                Tcc.triggerBeamDirection();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioInputMicBeam e.message: {0}\n", e.Message);
            }
        }
        public void ProcessAudioInputMicExclusionZonesKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                // The zones value must be an array of at least five entries, each with an enabled
                // flag; nothing is null-checked. A shorter array or a missing flag throws partway,
                // leaving earlier zones updated and the trigger unraised. Entries beyond the fifth
                // are ignored, and Tcc.ExclusionZone must itself hold at least five slots.
                if ((bool)jObj["/api/audio/inputs/microphone/exclusionZones"][0]["enabled"]) Tcc.ExclusionZone[0] = 1; else Tcc.ExclusionZone[0] = 0; //14: EXCLUDE ZONE 1
                if ((bool)jObj["/api/audio/inputs/microphone/exclusionZones"][1]["enabled"]) Tcc.ExclusionZone[1] = 1; else Tcc.ExclusionZone[1] = 0; //14: EXCLUDE ZONE 2
                if ((bool)jObj["/api/audio/inputs/microphone/exclusionZones"][2]["enabled"]) Tcc.ExclusionZone[2] = 1; else Tcc.ExclusionZone[2] = 0; //14: EXCLUDE ZONE 3
                if ((bool)jObj["/api/audio/inputs/microphone/exclusionZones"][3]["enabled"]) Tcc.ExclusionZone[3] = 1; else Tcc.ExclusionZone[3] = 0; //14: EXCLUDE ZONE 4
                if ((bool)jObj["/api/audio/inputs/microphone/exclusionZones"][4]["enabled"]) Tcc.ExclusionZone[4] = 1; else Tcc.ExclusionZone[4] = 0; //14: EXCLUDE ZONE 5

                Tcc.triggerExclusionZones();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioInputMicExclusionZones e.message: {0}\n", e.Message);
            }
        }

        public void ProcessAudioInputMicPriorityZonesKey(JObject jObj)
        {
            if (_debug) CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            try
            {
                // Only the first zone is read, and its flag decides the single PriorityZone value.
                // The null check covers the enabled flag but not the entry itself, so an empty
                // array throws and is logged without raising the trigger.
                if ((jObj["/api/audio/inputs/microphone/priorityZones"][0]["enabled"]) != null) //15: PRIORITY ZONE 1
                {
                    if ((bool)jObj["/api/audio/inputs/microphone/priorityZones"][0]["enabled"]) Tcc.PriorityZone = 1; else Tcc.PriorityZone = 0; 
                }

                // Raised whenever the first entry exists, even if it had no enabled flag and the
                // value is unchanged.
                Tcc.triggerPriorityZones();
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("apiAudioInputMicPriorityZones e.message: {0}\n", e.Message);
            }

        }

       
        
    }
}
