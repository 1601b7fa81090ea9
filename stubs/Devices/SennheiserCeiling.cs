// Stand-in for the ceiling microphone that 045/047 drive: the same HTTPS server-sent-events interface as the bar
// (SennheiserSseDevice in SennheiserBar.cs), with the microphone's paths and values.
namespace Devices
{
    public class SennheiserCeiling : SennheiserSseDevice
    {
        /// <summary>
        /// Every run starts from these fixed values; the level peak, warnings and beam direction
        /// are canned numbers, not measured from any room.
        /// </summary>
        protected override string InitialState { get { return @"{
  ""/api/device/state"": {""state"": ""Ok"", ""warnings"": []},
  ""/api/device/site"": {""deviceName"": ""Ceiling Room 1"", ""location"": ""Room 1"", ""position"": ""Centre""},
  ""/api/device/identification"": {""visual"": false},
  ""/api/device/identity"": {""product"": ""Ceiling Microphone"", ""serial"": ""CEIL0001""},
  ""/api/firmware/update/state"": {""deviceVersion"": ""1.8.0""},
  ""/api/device/leds/ring"": {""brightness"": 3, ""micCustom"": {""color"": ""Green"", ""enabled"": false}, ""micOn"": {""color"": ""Green""}, ""micMute"": {""color"": ""Red""}},
  ""/api/audio/inputs/microphone/level"": {""peak"": -40},
  ""/api/audio/outputs/global/mute"": {""enabled"": false},
  ""/api/audio/outputs/analog"": {""gain"": 0},
  ""/api/audio/equalizer"": {""gains"": [0, 0, 0, 0, 0, 0, 0]},
  ""/api/audio/outputs/dante/local"": {""voiceLiftEnabled"": false},
  ""/api/audio/inputs/microphone/beam"": {""sourceDetectionThreshold"": ""Normal""},
  ""/api/audio/inputs/microphone/beam/direction"": {""azimuth"": 120, ""elevation"": 45},
  ""/api/audio/inputs/microphone/exclusionZones"": [{""enabled"": false}, {""enabled"": false}, {""enabled"": false}, {""enabled"": false}, {""enabled"": false}],
  ""/api/audio/inputs/microphone/priorityZones"": [{""enabled"": false}]
}"; } }
    }
}
