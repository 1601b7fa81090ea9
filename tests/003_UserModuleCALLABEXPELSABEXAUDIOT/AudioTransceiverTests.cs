using Crestron.Logos.SplusObjects;
using UserModule_CALLABEX_PELSABEX_AUDIO_TRANSCEIVER;
using Xunit;

namespace Tests
{
    [Collection("NCommand")]
    public class AudioTransceiverTests
    {
        [Fact]
        public void Inputs_SendCommands_AtrUpdateDrivesFeedback()
        {
            using (var rig = new NCommandRig())
            {
                var m = new SplusModule(new UserModuleClass_CALLABEX_PELSABEX_AUDIO_TRANSCEIVER("atr", "1", CrestronStringEncoding.eEncodingASCII),
                    ("IP_ADDRESS", "192.0.2.31"));
                rig.Init();
                Assert.True(SplusModule.Until(() => m.Int("CONNECTED") == 1 && m.Out("DEVICE_NAME") == "Audio 1"
                    && (m.Int("TXSTREAM"), m.Int("RXSTREAM"), m.Int("LINEOUTVOL")) == (3, 1, 50)));
                // Each press moves volume one unit here: line out goes from 50 to 51 and headphone
                // volume down to 49.
                m.Press("VOLUME_UP");
                Assert.True(SplusModule.Until(() => m.Int("LINEOUTVOL") == 51));
                m.Press("HEADPHONE_VOLUME_DOWN");
                Assert.True(SplusModule.Until(() => m.Int("HEADPHONEVOL") == 49));
                m.Press("MUTE_ON");
                Assert.True(SplusModule.Until(() => m.Int("RXMUTE") == 1));
                m.Press("MUTE_TX_ON");
                // Muting the transmit side is shown on two outputs at once, audio state 0 and
                // disabled 1.
                Assert.True(SplusModule.Until(() => m.Int("TXAUDIOSTATE") == 0 && m.Int("TXDISABLED") == 1));
                m.Press("RELAY_2_ON");
                Assert.True(rig.Received("openrelay 192.0.2.31 2"));
                m.Set("SWITCH_BY_ID", 7);
                Assert.True(SplusModule.Until(() => m.Int("RXSTREAM") == 7));
                // Switching by IP resolves the encoder's address to its stream, 2 for 192.0.2.12.
                m.Set("SWITCH_BY_IP", "192.0.2.12");
                Assert.True(SplusModule.Until(() => m.Int("RXSTREAM") == 2));
                m.Set("HEADPHONE_VOLUME", 20);
                Assert.True(SplusModule.Until(() => m.Int("HEADPHONEVOL") == 20));
            }
        }
    }
}
