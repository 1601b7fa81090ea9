/*
 * Routes one incoming JSON message from the device to the handler for its top-level API path, so
 * each handler on this partial class only sees messages for its own topic. ProcessData tests the
 * known paths one after another in a fixed order and calls the handler for the first path present
 * as a key. A message with none of those keys is passed on whole, as text, through the static
 * TcBar passthrough feedback. When TcBar.Debug is set, every message is printed to the Crestron
 * console first.
 */
using VeldeTia;
using Crestron.SimplSharp;


namespace VeldeTia.Connection
{
    public partial class ProcessFeedback
    {
        /// <summary>
        /// The argument is typed dynamic, so each key lookup and ToString call is resolved at run
        /// time. A message must be indexable by string for the checks below to work. Each branch is
        /// an else-if, so a message carrying several of the listed paths is handed only to the
        /// handler for the one tested first. The others are never processed for that message.
        /// </summary>
        public void ProcessData(dynamic jObj)
        {
            // Logs the raw message before any dispatch, so it still appears even when a handler
            // later throws.
            if (TcBar.Debug)
            {
                CrestronConsole.PrintLine("ProcessData jObj: {0}\n", jObj);
            }


            // A key counts as present when indexing by it gives a non-null value. A key holding an
            // explicit null therefore falls through to the next test.
            if (jObj["/api/device/state"] != null)            // confirm key exist:  /api/device/state
            {
                ProcessDeviceStateKey(jObj);
            }
            else if (jObj["/api/device/site"] != null)        // confirm key exist:  /api/device/site
            {
                ProcessDeviceSiteKey(jObj);
            }
            else if (jObj["/api/device/identification"] != null)        // confirm key exist:  /api/device/identification
            {
                ProcessDeviceIdentificationKey(jObj);
            }
            else if (jObj["/api/device/identity"] != null)        // confirm key exist:  /api/device/identity
            {
                ProcessDeviceIdentityKey(jObj);
            }
            else if (jObj["/api/firmware/update/state"] != null)        // confirm key exist:  /api/firmware/update/state 
            {
                ProcessFirmwareUpdateStateKey(jObj);
            }
            else if (jObj["/api/device/leds/ring"] != null)        // confirm key exist:  /api/device/leds/ring
            {
                ProcessDeviceLedKey(jObj);
            }
            else if (jObj["/api/device/feedback"] != null)        // confirm key exist:  /api/device/feedback 
            {
                ProcessDeviceSoundPromptsKey(jObj);
            }


            else if (jObj["/api/audio/soundProfile"] != null)        // confirm key exist:  /api/audio/soundProfile
            {
                ProcessAudioSoundProfileKey(jObj);
            }
            else if (jObj["/api/audio/outputs/speaker"] != null)        // confirm key exist:  /api/audio/outputs/speaker
            {
                // Lookups match the exact key text, so a message keyed by the speaker customEq
                // path does not satisfy this test. It reaches the customEq branch below unless it
                // also carries an earlier key.
                ProcessAudioOutputsLevelKey(jObj);
            }
            else if (jObj["/api/audio/outputs/speaker/customEq"] != null)   // confirm key exist:  /api/audio/outputs/speaker/customEq
            {
                ProcessAudioOutputEqKey(jObj);
            }


            else if (jObj["/api/audio/inputs/internalMic/level"] != null)   // confirm key exist:  /api/audio/inputs/internalMic/level
            {
                ProcessAudioInputsMicLevelKey(jObj);
            }
            else if (jObj["/api/audio/inputs/internalMic/mute"] != null)   // confirm key exist:  /api/audio/inputs/internalMic/mute 
            {
                ProcessAudioInputsMicMuteKey(jObj);
            }
            else if (jObj["/api/audio/inputs/internalMic"] != null)   // confirm key exist:  /api/audio/inputs/internalMic
            {
                // This exact key is tested after the level and mute keys. A message with both the
                // level key and this key goes to the level handler only.
                ProcessAudioInputMicsEnableKey(jObj);
            }
            else if (jObj["/api/audio/inputs/internalMic/beam"] != null)   // confirm key exist:  /api/audio/inputs/internalMic/beam
            {
                ProcessAudioInputMicBeamKey(jObj);
            }
            else if (jObj["/api/audio/inputs/internalMic/exclusionZones"] != null)   // confirm key exist:  /api/audio/inputs/internalMic/exclusionZones
            {
                ProcessAudioInputMicExclusionZonesKey(jObj);
            }
            else if (jObj["/api/audio/inputs/internalMic/priorityZones"] != null)   // confirm key exist:  /api/audio/inputs/internalMic/priorityZones
            {
                ProcessAudioInputMicPriorityZonesKey(jObj);
            }
            else if (jObj["/api/audio/inputs/internalMic/customEq"] != null)   // confirm key exist:  /api/audio/inputs/internalMic/customEq
            {
                ProcessAudioInputMicEqKey(jObj);
            }
            else if (jObj["/api/audio/inputs/internalMic/noiseGate"] != null)   // confirm key exist:  /api/audio/inputs/internalMic/noiseGate  
            {
                ProcessAudioInputMicNoiseGateKey(jObj);
            }
            else if (jObj["/api/audio/inputs/usb"] != null)   // confirm key exist:  /api/audio/inputs/usb
            {
                ProcessAudioInputUsbKey(jObj);
            }
            else if (jObj["/api/audio/inputs/bluetooth"] != null)   // confirm key exist:  /api/audio/inputs/bluetooth
            {
                ProcessAudioInputBluetoothKey(jObj);
            }


            else if (jObj["/api/interfaces/bluetooth"] != null)   // confirm key exist:  /api/interfaces/bluetooth
            {
                ProcessInterfaceBluetoothKey(jObj);
            }
            else if (jObj["/api/video/input/internalCamera"] != null)   // confirm key exist:  /api/video/input/internalCamera
            {
                // The camera aiAccess and movement keys below are separate exact keys. They are
                // tested only when this camera status key is absent.
                ProcessVideoInputCameraStatusKey(jObj);
            }
            else if (jObj["/api/video/input/internalCamera/aiAccess"] != null)   // confirm key exist:  /api/video/input/internalCamera/aiAccess
            {
                ProcessVideoInputCameraAiKey(jObj);
            }
            else if (jObj["/api/video/input/internalCamera/movement"] != null)   // confirm key exist:  /api/video/input/internalCamera/movement
            {
                ProcessVideoInputCameraControlKey(jObj);
            }
            else
            {
                // Any message that matched none of the known paths is kept as its full serialized
                // text, so its content reaches the passthrough path unchanged.
                TcBar.PassthroughFeedback = (jObj.ToString());
                // The text is stored before the update is triggered, so whatever reacts to the
                // trigger reads this message and not the previous one.
                TcBar.TriggerPassthroughUpdate();
            }
        }

    }
}
