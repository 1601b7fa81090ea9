using System.Collections.Concurrent;
using DalraNo;
using Xunit;

namespace Tests
{
    [Collection("NCommand")]
    public class NCommandDeviceTests
    {
        [Fact]
        public void Init_ConnectsPollsAndReportsCountsAndStatuses()
        {
            NCommandDevicesEventArgs counts = null;
            var tx = new ConcurrentDictionary<string, EncoderEventArgs>();
            DecoderEventArgs rx = null; AtrEventArgs atr = null;
            PELSABEX_N_Command_Device.NCommandDevicesHandler c = e => counts = e;
            // Encoder updates are keyed by host so the two encoders count separately, and the
            // concurrent dictionary takes updates from the polling thread.
            PELSABEX_N_Command_Device.EncoderUpdateHandler en = e => tx[e.Host] = e;
            PELSABEX_N_Command_Device.DecoderUpdateHandler de = e => rx = e;
            PELSABEX_N_Command_Device.AtrUpdateHandler at = e => atr = e;
            PELSABEX_N_Command_Device.NCommandDevices += c; PELSABEX_N_Command_Device.EncoderUpdate += en;
            PELSABEX_N_Command_Device.DecoderUpdate += de; PELSABEX_N_Command_Device.AtrUpdate += at;
            using (var rig = new NCommandRig())
            {
                rig.Init();
                Assert.True(SplusModule.Until(() => counts != null && tx.Count == 2 && rx != null && atr != null));
                Assert.Equal((2, 1, 1), (counts.TotalEncoders, counts.TotalDecoders, counts.TotalAudioTransmitters));
                Assert.Equal(("Encoder 2", 2, "live"), (tx["192.0.2.12"].Name, (int)tx["192.0.2.12"].VideoStreamId, tx["192.0.2.12"].Mode));
                Assert.Equal(("192.0.2.21", "1920x1080"), (rx.Host, rx.Resolution));
                Assert.Equal(50, atr.LineoutVol);
                rig.Ctl.Command("atrlovol 192.0.2.31 30");
                Assert.True(SplusModule.Until(() => atr.LineoutVol == 30));
                // Clearing rx and waiting again shows the poll repeats instead of reporting only
                // once.
                rx = null;
                Assert.True(SplusModule.Until(() => rx != null), "the next poll reports again");
            }
            PELSABEX_N_Command_Device.NCommandDevices -= c; PELSABEX_N_Command_Device.EncoderUpdate -= en;
            PELSABEX_N_Command_Device.DecoderUpdate -= de; PELSABEX_N_Command_Device.AtrUpdate -= at;
        }
    }
}
