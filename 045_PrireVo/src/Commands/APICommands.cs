using System;
using Crestron.SimplSharp;
using Newtonsoft.Json;
using PrireVo;

namespace PrireVo.Commands
{
    public static class APICommands
    {
        /* AV Endpoint */

        // Device Site
        // /api/device/site
        public const String apiDeviceSite = "/api/device/site";

        // Device Identification
        // /api/device/identification
        public const String apiDeviceIdentification = "/api/device/identification";

        // Device State
        // /api/device/state
        public const String apiDeviceState = "/api/device/state";

        // Device Identity
        // /api/device/identity
        public const String apiDeviceIdentity = "/api/device/identity";

        // Firmware Update State
        // /api/firmware/update/state
        public const String apiFirmwareUpdateState = "/api/firmware/update/state";

        // Device LED
        // /api/device/leds/ring
        public const String apiDeviceLED = "/api/device/leds/ring";

        /* End AV Endpoint */
        /* Calibration */

        // Get from /api/audio/inputs/microphone/level
        public const String apiAudioInputsMicLevel = "/api/audio/inputs/microphone/level";

        // Get from /api/audio/outputs/analog
        public const String apiAudioOutputsLevel = "/api/audio/outputs/analog";

        // Get from /api/audio/outputs/global/mute
        public const String apiAudioMute = "/api/audio/outputs/global/mute";

        // Get from /api/audio/equalizer
        public const String apiAudioEqualizer = "/api/audio/equalizer";

        // Get from /api/audio/outputs/dante/local
        public const String apiAudioVoiceLift = "/api/audio/outputs/dante/local";

        // Get from /api/audio/inputs/microphone/beam
        public const String apiAudioInputMicSensitivity = "/api/audio/inputs/microphone/beam";

        // Get from /api/audio/inputs/microphone/beam/direction

        public const String apiAudioInputMicBeam = "/api/audio/inputs/microphone/beam/direction";

        // Get from /api/audio/inputs/microphone/exclusionZones
        public const String apiAudioInputMicExclusionZones = "/api/audio/inputs/microphone/exclusionZones";

        // Get from /api/audio/inputs/microphone/priorityZones
        public const String apiAudioInputMicPriorityZones = "/api/audio/inputs/microphone/priorityZones";

    }
}
