using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Devices;
using UserModule_SENNTCBAR_1_01_00;
using Crestron.Logos.SplusObjects;
using Xunit;

namespace Tests.Sennheiser
{
    /// <summary>The bar module (046) and its library (043, SennheiserSse) against the bar stand-in.</summary>
    [Collection("port 443")]
    public class BarTests
    {
        /// <summary>
        /// Builds the module with its host and password parameters. No START is pressed here, and
        /// the first test expects communication to begin without it.
        /// </summary>
        static SplusModule Start(string password = "secret")
        {
            var m = new UserModuleClass_SENNTCBAR_1_01_00("bar", "bar", CrestronStringEncoding.eEncodingASCII);
            return new SplusModule(m, ("IP_HOSTNAME", "127.0.0.1"), ("PASSWORD", password));
        }

        static SennheiserBar Device(List<string> log = null)
        {
            var bar = new SennheiserBar();
            if (log != null) bar.Log += l => { lock (log) log.Add(l); };
            bar.Start(443);
            return bar;
        }

        [Fact]
        public void ConnectsAndShowsTheDevice_StopAndStartAgain()
        {
            using var bar = Device();
            var m = Start();
            Assert.True(m.WaitFor("ISCOMMUNICATING", 1));
            Assert.True(m.WaitFor("DEVICE_NAME", "Bar Room 1"));
            Assert.True(m.WaitFor("DEVICE_SERIAL_NUMBER", "BAR0001"));
            Assert.True(m.WaitFor("DEVICE_FIRMWARE", "1.2.0"));
            Assert.True(m.WaitFor("AUDIO_OUTPUT_FB", 40));
            m.Press("STOP");
            Assert.True(m.WaitFor("ISCOMMUNICATING", 0));
            // Marks the current count of changes so the waits below skip the values recorded by
            // the first connection.
            int from = m.Changes;
            m.Press("START");
            Assert.True(m.WaitFor("ISCOMMUNICATING", 1, from));
            Assert.True(m.WaitFor("DEVICE_NAME", "Bar Room 1", from));
        }

        [Fact]
        public void SettingsAreSentAndComeBackOnTheFeedbacks()
        {
            using var bar = Device();
            var m = Start();
            Assert.True(m.WaitFor("AUDIO_MIC_MUTE_FB", 0));
            m.Press("AUDIO_MIC_MUTE_ON");
            m.Press("AUDIO_INPUT_NOISEGATE_TOGGLE");
            m.Press("EXCLUSION_ZONE_ACTIVE[3]");
            m.Press("PRIORITY_ZONE_ACTIVE");
            m.Set("LED_BRIGHTNESS", 5);
            // Analog signals are unsigned 16-bit, so -3 travels as 65533 (65536 − 3) and comes
            // back the same way; the -60 below is 65476.
            m.Set("AUDIO_OUTPUT_EQ_LEVEL[2]", unchecked((ushort)-3));
            m.Press("VIDEO_CAMERA_ZOOMIN");
            Assert.True(m.WaitFor("AUDIO_MIC_MUTE_FB", 1));
            Assert.True(m.WaitFor("AUDIO_MIC_LEVELDB", unchecked((ushort)-60)));
            Assert.True(m.WaitFor("AUDIO_INPUT_NOISEGATE_ENABLED_FB", 1));
            Assert.True(m.WaitFor("EXCLUSION_ZONE_ACTIVE_FB[3]", 1));
            Assert.True(m.WaitFor("PRIORITY_ZONE_ACTIVE_FB", 1));
            Assert.True(m.WaitFor("LED_BRIGHTNESS_FB", 5));
            Assert.True(m.WaitFor("AUDIO_OUTPUT_EQ_LEVEL_FB[2]", unchecked((ushort)-3)));
            Assert.Equal("{\"enabled\":true}", bar.Get("/api/audio/inputs/internalMic/mute"));
            Assert.True(SplusModule.Until(() => bar.Get("/api/video/input/internalCamera/movement").Contains("\"zoomPosition\":110")));
            // Index 2 of the module's array lands in the second of the seven EQ values, so the
            // module's arrays start at 1.
            Assert.Equal("[0,-3,0,0,0,0,0]", bar.Get("/api/audio/outputs/speaker/customEq"));
        }

        [Fact]
        public void PassThroughAddsAndRemovesAPath()
        {
            using var bar = Device();
            var m = Start();
            Assert.True(m.WaitFor("DEVICE_NAME", "Bar Room 1"));
            m.Set("PASS_THRU_IN", "ADD:/api/audio/inputs/usb/speakerMicLevels");
            Assert.True(m.WaitFor("PASS_THRU_OUT", "{\n  \"/api/audio/inputs/usb/speakerMicLevels\": {\n    \"signalLevel\": -35\n  }\n}"));
            m.Set("PASS_THRU_IN", "REMOVE:/api/audio/inputs/usb/speakerMicLevels");
            Thread.Sleep(1000);
            int from = m.Changes;
            bar.Command("set /api/audio/inputs/usb/speakerMicLevels {\"signalLevel\":-10}");
            // The new value must not appear on PASS_THRU_OUT within 1.5 seconds of the mark taken
            // above.
            Assert.False(m.WaitFor("PASS_THRU_OUT", "{\n  \"/api/audio/inputs/usb/speakerMicLevels\": {\n    \"signalLevel\": -10\n  }\n}", from, 1500));
        }

        [Fact]
        public void AWrongPasswordLeavesItNotCommunicating()
        {
            var log = new List<string>();
            using var bar = Device(log);
            var m = Start("wrong");
            m.Press("START");
            m.Press("AUDIO_MIC_MUTE_ON");
            Assert.True(m.WaitFor("ISCOMMUNICATING", 0));
            Thread.Sleep(1000);
            // Checks the whole change history without waiting: communication was never reported as
            // up.
            Assert.False(m.WaitFor("ISCOMMUNICATING", 1, 0, 0));
            lock (log) Assert.Contains(log, l => l.StartsWith(">> 401"));
            // The mute press never reached the device.
            Assert.Equal("{\"enabled\":false}", bar.Get("/api/audio/inputs/internalMic/mute"));
        }
    }
}
