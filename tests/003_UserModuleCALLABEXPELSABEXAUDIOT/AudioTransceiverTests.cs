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
                var m = new ModuleRun(new UserModuleClass_CALLABEX_PELSABEX_AUDIO_TRANSCEIVER("atr", "1", CrestronStringEncoding.eEncodingASCII),
                    ("IP_ADDRESS", "192.0.2.31"));
                rig.Init();
                Assert.True(ModuleRun.Until(() => m.D("CONNECTED") == 1 && m.S("DEVICE_NAME") == "Audio 1"));
                Assert.Equal((3, 1, 50), (m.A("TXSTREAM"), m.A("RXSTREAM"), m.A("LINEOUTVOL")));
                m.Push("VOLUME_UP");
                Assert.True(ModuleRun.Until(() => m.A("LINEOUTVOL") == 51));
                m.Push("HEADPHONE_VOLUME_DOWN");
                Assert.True(ModuleRun.Until(() => m.A("HEADPHONEVOL") == 49));
                m.Push("MUTE_ON");
                Assert.True(ModuleRun.Until(() => m.D("RXMUTE") == 1));
                m.Push("MUTE_TX_ON");
                Assert.True(ModuleRun.Until(() => m.D("TXAUDIOSTATE") == 0 && m.D("TXDISABLED") == 1));
                m.Push("RELAY_2_ON");
                Assert.True(rig.Received("openrelay 192.0.2.31 2"));
                m.Set("SWITCH_BY_ID", 7);
                Assert.True(ModuleRun.Until(() => m.A("RXSTREAM") == 7));
                m.Set("SWITCH_BY_IP", "192.0.2.12");
                Assert.True(ModuleRun.Until(() => m.A("RXSTREAM") == 2));
                m.Set("HEADPHONE_VOLUME", 20);
                Assert.True(ModuleRun.Until(() => m.A("HEADPHONEVOL") == 20));
            }
        }
    }
}
