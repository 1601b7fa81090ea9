using Crestron.Logos.SplusObjects;
using DalraNo;
using UserModule_CALLABEX_PELSABEX_ENCODER;
using Xunit;

namespace Tests
{
    [Collection("NCommand")]
    public class EncoderTests
    {
        static SplusModule Start(NCommandRig rig)
        {
            var m = new SplusModule(new UserModuleClass_CALLABEX_PELSABEX_ENCODER("tx", "1", CrestronStringEncoding.eEncodingASCII),
                ("IP_ADDRESS", "192.0.2.11"));
            rig.Init();
            Assert.True(SplusModule.Until(() => m.Int("CONNECTED") == 1 && m.Int("LIVE_FB") == 1 && m.Out("DEVICE_NAME") == "Encoder 1"));
            return m;
        }

        [Fact]
        public void Inputs_SendCommands_EncoderUpdateAndSerialResponseDriveFeedback()
        {
            using (var rig = new NCommandRig())
            {
                var m = Start(rig);
                Assert.Equal((1, 1), (m.Int("COLOR_SPACE_AUTO"), m.Int("OUTPUT_STREAM_FB")));
                m.Press("LOCAL");
                // Local, off and live modes exclude each other: each press sets its own feedback
                // and clears the previous one.
                Assert.True(SplusModule.Until(() => m.Int("LOCAL_FB") == 1 && m.Int("LIVE_FB") == 0));
                m.Press("ENCODER_OFF");
                Assert.True(SplusModule.Until(() => m.Int("OFF_FB") == 1 && m.Int("LOCAL_FB") == 0));
                m.Press("AUDIO_OFF");
                Assert.True(SplusModule.Until(() => m.Int("AUDIO_STATE") == 0));
                m.Press("COLOR_CORRECTION_ON");
                Assert.True(SplusModule.Until(() => m.Int("COLOR_SPACE_ON") == 1 && m.Int("COLOR_SPACE_AUTO") == 0));
                m.Press("HDMI_AUDIO_OFF");
                Assert.True(rig.Received("disablehdmiaudio 192.0.2.11"));
                m.Set("SEND_IR", "MENU");
                Assert.True(rig.Received("sendir 192.0.2.11 MENU"));
                m.Set("PLAYLIST", 3);
                Assert.True(rig.Received("local:3 192.0.2.11"));
                // Hex pieces are gathered until the line end, so "0000" and "006D\r\n" go out as
                // one sendirraw code.
                m.Set("SEND_HEX", "0000");
                m.Set("SEND_HEX", "006D\r\n");
                Assert.True(rig.Received("sendirraw 192.0.2.11 0000006D"));
                rig.Ctl.Command("serialin 192.0.2.11 PWR=ON");
                m.Press("READ_RESPONSE");
                Assert.True(SplusModule.Until(() => m.Out("SERIAL_RESPONSE") == "PWR=ON"));
            }
        }

        [Fact]
        public void UpdateForAnotherAddress_LeavesOutputsUnchanged()
        {
            using (var rig = new NCommandRig())
            {
                var m = Start(rig);
                EncoderEventArgs other = null; SerialResponseEventArgs reply = null;
                PELSABEX_N_Command_Device.EncoderUpdateHandler h = e => { if (e.Host == "192.0.2.12") other = e; };
                PELSABEX_N_Command_Device.SerialResponseHandler r = e => reply = e;
                PELSABEX_N_Command_Device.EncoderUpdate += h; PELSABEX_N_Command_Device.SerialResponse += r;
                rig.Ctl.Command("modeoff 192.0.2.12");
                rig.Ctl.Command("serialin 192.0.2.12 OTHER");
                // The read is issued on the shared controller object for the other encoder, so the
                // reply event fires without this module asking.
                rig.Dev.CustomCommand("readresponse 192.0.2.12");
                // Waiting for the other encoder's off update and the reply makes sure both were
                // handled before checking that this module still shows live, its name and an empty
                // response.
                Assert.True(SplusModule.Until(() => other != null && other.Mode == "off" && reply != null));
                PELSABEX_N_Command_Device.EncoderUpdate -= h; PELSABEX_N_Command_Device.SerialResponse -= r;
                Assert.Equal((1, 0, "Encoder 1", ""), (m.Int("LIVE_FB"), m.Int("OFF_FB"), m.Out("DEVICE_NAME"), m.Out("SERIAL_RESPONSE")));
            }
        }
    }
}
