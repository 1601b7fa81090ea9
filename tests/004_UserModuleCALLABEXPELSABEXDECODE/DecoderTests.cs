using Crestron.Logos.SplusObjects;
using UserModule_CALLABEX_PELSABEX_DECODER;
using Xunit;

namespace Tests
{
    [Collection("NCommand")]
    public class DecoderTests
    {
        [Fact]
        public void Inputs_SendCommands_DecoderUpdateDrivesFeedback()
        {
            using (var rig = new NCommandRig())
            {
                var m = new SplusModule(new UserModuleClass_CALLABEX_PELSABEX_DECODER("rx", "1", CrestronStringEncoding.eEncodingASCII),
                    ("IP_ADDRESS", "192.0.2.21"));
                rig.Init();
                Assert.True(SplusModule.Until(() => m.Int("CONNECTED") == 1 && m.Int("LIVE_FB") == 1));
                Assert.Equal((1, 1, 1), (m.Int("DVI_FB"), m.Int("HDMI_AUDIO_AUTO_FB"), m.Int("VIDEO_STREAM")));
                m.Press("DVI_OFF");
                Assert.True(SplusModule.Until(() => m.Int("DVI_FB") == 0));
                m.Press("AUDIO_OFF");
                Assert.True(SplusModule.Until(() => m.Int("AUDIO_STATE") == 0));
                m.Press("HDMI_AUDIO_ON");
                // Forcing HDMI audio on clears the auto feedback, so the two states exclude each
                // other.
                Assert.True(SplusModule.Until(() => m.Int("HDMI_AUDIO_ON_FB") == 1 && m.Int("HDMI_AUDIO_AUTO_FB") == 0));
                m.Set("SWITCH_BY_ID", 2);
                Assert.True(SplusModule.Until(() => m.Int("VIDEO_STREAM") == 2));
                m.Set("SWITCH_AUDIO_BY_IP", "192.0.2.11");
                Assert.True(SplusModule.Until(() => m.Int("AUDIO_STREAM") == 1));
                // The four crop values are sent only on the CROP press, in top, left, bottom,
                // right order.
                m.Set("CROP_TOP", 1); m.Set("CROP_LEFT", 2); m.Set("CROP_BOTTON", 3); m.Set("CROP_RIGHT", 4);
                m.Press("CROP");
                Assert.True(rig.Received("cropref 192.0.2.21 1 2 3 4"));
                m.Set("SEND_SERIAL", 5);
                Assert.True(rig.Received("serial 192.0.2.21 5"));
                m.Set("PLAYLIST", 3);
                Assert.True(rig.Received("local:3 192.0.2.21"));
                m.Set("SEND_IR", "POWER");
                Assert.True(rig.Received("sendir 192.0.2.21 POWER"));
                // Of the two hex codes only the one without a space is sent; the last check passes
                // a 0 ms wait and so looks at the log just once.
                m.Set("SEND_HEX", "0000 006D\r\n");
                m.Set("SEND_HEX", "0000006D\r\n");
                Assert.True(rig.Received("sendirraw 192.0.2.21 0000006D"));
                Assert.False(rig.Received("sendirraw 192.0.2.21 0000 006D", 0), "a code with a space is dropped");
            }
        }
    }
}
