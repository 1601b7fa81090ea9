using System.Threading;
using Devices;
using UserModule_SENNTCCM;
using Crestron.Logos.SplusObjects;
using Xunit;

namespace Tests.Sennheiser
{
    /// <summary>The ceiling microphone module (047) and its library (045 TCCM with 044's parser) against the ceiling stand-in.</summary>
    [Collection("port 443")]
    public class CeilingTests
    {
        static SplusModule Start(string password = "secret")
        {
            var m = new UserModuleClass_SENNTCCM("cm", "cm", CrestronStringEncoding.eEncodingASCII);
            var module = new SplusModule(m, ("IP_HOSTNAME", "127.0.0.1"), ("PASSWORD", password));
            module.Press("START");
            return module;
        }

        [Fact]
        public void StartsSetsAndReadsBackAndTracks()
        {
            using var device = new SennheiserCeiling();
            device.Start(443);
            var m = Start();
            Assert.True(m.WaitFor("ISCOMMUNICATING", 1));
            Assert.True(m.WaitFor("DEVICE_SERIAL_NUMBER", "CEIL0001"));
            Assert.True(m.WaitFor("AUDIO_MUTE_FB", 0));
            m.Press("AUDIO_MUTE_ON");
            m.Press("VOICELIFT_TOGGLE");
            m.Press("EXCLUSION_ZONE_ACTIVE[5]");
            m.Set("LED_MIC_MUTE_COLOR", 6);
            m.Set("AUDIO_EQ_LEVEL[7]", 2);
            m.Hold("POSITION_TRACKING");
            Assert.True(m.WaitFor("AUDIO_MUTE_FB", 1));
            Assert.True(m.WaitFor("VOICELIFT_ACTIVE_FB", 1));
            Assert.True(m.WaitFor("EXCLUSION_ZONE_ACTIVE_FB[5]", 1));
            Assert.True(m.WaitFor("LED_MIC_MUTE_COLOR_FB", 6));
            Assert.True(m.WaitFor("AUDIO_EQ_LEVEL_FB[7]", 2));
            Assert.True(m.WaitFor("BEAM_AZIMUTH", 120));
            Assert.True(m.WaitFor("BEAM_ELEVATION", 45));
            Assert.True(m.WaitFor("POSITION_TRACKING_FB", 1));
            // Tracking calls overlap in the library (each answer rewrites one shared list): one at a time.
            m.Hold("AUDIO_LEVEL_TRACKING");
            Assert.True(m.WaitFor("AUDIO_LEVELDB", unchecked((ushort)-40)));
            Assert.True(m.WaitFor("AUDIO_LEVEL_TRACKING_FB", 1));
            // Cuts the ring LED JSON after the micMute key, trims every closing brace and adds one
            // back, so {"color":"Orange"}} becomes {"color":"Orange"}. Colour 6, set above, is
            // expected to read Orange.
            Assert.Equal("{\"color\":\"Orange\"}", device.Get("/api/device/leds/ring").Split("\"micMute\":")[1].TrimEnd('}') + "}");
        }

        [Fact]
        public void AWrongPasswordLeavesItNotCommunicating()
        {
            using var device = new SennheiserCeiling();
            device.Start(443);
            var m = Start("wrong");
            // Gives the rejected login time to finish before the press.
            Thread.Sleep(1500);
            m.Press("AUDIO_MUTE_ON");
            // Communication was never reported up, and the mute press left the device unmuted.
            Assert.False(m.WaitFor("ISCOMMUNICATING", 1, 0, 500));
            Assert.Equal("{\"enabled\":false}", device.Get("/api/audio/outputs/global/mute"));
        }
    }
}
