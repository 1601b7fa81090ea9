/*
 * Holds the device API's route paths as string constants in one internal class, so callers share a
 * single spelling of each route. Each path starts with a slash and names no host or scheme, so it
 * must be joined to a device address before use.
 */
namespace VeldeTia.Commands
{
    internal class ApiCommands
    {
        public const string ApiDeviceSite = "/api/device/site";
        public const string ApiDeviceIdentification = "/api/device/identification";
        public const string ApiDeviceState = "/api/device/state";
        public const string ApiDeviceIdentity = "/api/device/identity";
        public const string ApiFirmwareUpdateState = "/api/firmware/update/state";

        /// <summary>
        /// These names differ from their paths: the LED constant targets the ring route, and the
        /// sound-prompts constant targets feedback.
        /// </summary>
        public const string ApiDeviceLed = "/api/device/leds/ring";
        public const string ApiDeviceSoundPrompts = "/api/device/feedback";

        public const string ApiAudioSoundProfile = "/api/audio/soundProfile";

        /// <summary>
        /// The level constant points at the speaker output itself, with no level segment.
        /// </summary>
        public const string ApiAudioOutputsLevel = "/api/audio/outputs/speaker";
        public const string ApiAudioOutputEq = "/api/audio/outputs/speaker/customEq";

        /// <summary>
        /// Enable uses the bare internalMic path, while level and mute each add one segment.
        /// </summary>
        public const string ApiAudioInputsMicEnable = "/api/audio/inputs/internalMic";
        public const string ApiAudioInputsMicLevel = "/api/audio/inputs/internalMic/level";
        public const string ApiAudioInputsMicMute = "/api/audio/inputs/internalMic/mute";

        public const string ApiAudioInputMicEq = "/api/audio/inputs/internalMic/customEq";
        public const string ApiAudioInputMicNoiseGate = "/api/audio/inputs/internalMic/noiseGate";
        public const string ApiAudioInputMicBeam = "/api/audio/inputs/internalMic/beam";
        public const string ApiAudioInputMicExclusionZones = "/api/audio/inputs/internalMic/exclusionZones";
        public const string ApiAudioInputMicPriorityZones = "/api/audio/inputs/internalMic/priorityZones";

        public const string ApiAudioInputUsb = "/api/audio/inputs/usb";
        public const string ApiAudioInputBluetooth = "/api/audio/inputs/bluetooth";
        /// <summary>
        /// This path sits under interfaces, not audio.
        /// </summary>
        public const string ApiBluetoothEnable = "/api/interfaces/bluetooth";

        /// <summary>
        /// Camera paths use singular "input", whereas audio paths use "inputs".
        /// </summary>
        public const string ApiVideoInputCameraStatus = "/api/video/input/internalCamera";
        public const string ApiVideoInputCameraAi = "/api/video/input/internalCamera/aiAccess";
        public const string ApiVideoInputCameraControl = "/api/video/input/internalCamera/movement";
    }
}
