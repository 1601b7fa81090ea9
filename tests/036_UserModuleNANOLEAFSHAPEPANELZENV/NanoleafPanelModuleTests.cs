/*
 * Facts run the compiled user module through SplusModule against a NanoleafRig that supplies a
 * panel peer and an account object for one account id and MAC address. Connect builds the module
 * with those parameters, presses CONNECT and waits for the third scene name, so each fact starts
 * with the scene list loaded. Inputs are set or pressed on the module, and results are checked on
 * the rig's panel and on the module's outputs, polled with Until since they can arrive after the
 * call returns. Each fact ends with Stop while the rig is still alive.
 */
using System.Reflection;
using System.Threading;
using Tests._053_midaLio;
using UserModule_NANOLEAF_SHAPE_PANEL__ZENVATIX__V1_00;
using Xunit;

namespace Tests._036_UserModuleNANOLEAFSHAPEPANELZENV
{
    /// <summary>
    /// xUnit does not run classes of the Nanoleaf collection in parallel with one another.
    /// </summary>
    [Collection("Nanoleaf")]
    public class NanoleafPanelModuleTests
    {
        static SplusModule Connect(NanoleafRig rig, int accountId, string mac)
        {
            var m = new SplusModule(typeof(UserModuleClass_NANOLEAF_SHAPE_PANEL__ZENVATIX__V1_00), ("ACCOUNTMODULEID", accountId), ("MACADDRESS", mac));
            m.Press("CONNECT");
            // Until polls the condition and returns false if it never holds, which the assert
            // turns into a failure.
            Assert.True(SplusModule.Until(() => m.Out("SCENENAME[3]") == "Sunset"));
            return m;
        }

        /// <summary>The module's panel stops its event stream (it retries at once, without end, once the stand-in is gone).</summary>
        static void Stop(SplusModule m) { ((System.IDisposable)m.Sig("G_NANOLEAFPANEL")).Dispose(); }

        [Fact]
        public void ConnectPublishesThePanelState()
        {
            using (var rig = new NanoleafRig(21, "AABBCC000021"))
            {
                var m = Connect(rig, 21, "AABBCC000021");
                Assert.Equal("1", m.Out("ISCONNECTED"));
                Assert.Equal("0", m.Out("ISON"));
                Assert.Equal("1200", m.Out("MINCOLOURTEMP__POUND__"));
                Assert.Equal("6500", m.Out("MAXCOLOURTEMP__POUND__"));
                Assert.Equal("4000", m.Out("COLOURTEMPKFB__POUND__"));
                Assert.Equal("Northern Lights", m.Out("SCENENAME[1]"));
                Stop(m);
            }
        }

        [Fact]
        public void InputsChangeThePanelAndItsEventsDriveFeedback()
        {
            using (var rig = new NanoleafRig(22, "AABBCC000022"))
            {
                var m = Connect(rig, 22, "AABBCC000022");
                var p = rig.Panel;
                m.Set("BRIGHTNESS__POUND__", 65535);
                // Full scale 65535 on the input is expected as brightness 100 on the panel and
                // echoed back as 65535; setting brightness also turns the panel on.
                Assert.True(SplusModule.Until(() => p.Brightness == 100 && m.Out("BRIGHTNESSFB__POUND__") == "65535" && m.Out("ISON") == "1"));
                m.Press("SETOFF");
                // While off, brightness feedback reads 0, and SETON brings back the earlier 65535.
                Assert.True(SplusModule.Until(() => !p.On && m.Out("ISOFF") == "1" && m.Out("BRIGHTNESSFB__POUND__") == "0"));
                m.Press("SETON");
                Assert.True(SplusModule.Until(() => p.On && m.Out("BRIGHTNESSFB__POUND__") == "65535"));
                m.Set("COLOURTEMPK__POUND__", 9000);
                // 9000 K is above the 6500 maximum published at connect, so the panel and the
                // feedback both hold 6500.
                Assert.True(SplusModule.Until(() => p.ColourTemperature == 6500 && m.Out("COLOURTEMPKFB__POUND__") == "6500"));
                m.Set("HUE__POUND__", 120);
                Assert.True(SplusModule.Until(() => p.Hue == 120 && m.Out("HUEFB__POUND__") == "120"));
                m.Set("SATURATION__POUND__", 32768);
                // 32768 is expected to reach the panel as 50 and come back as 32767, so the round
                // trip drops one step.
                Assert.True(SplusModule.Until(() => p.Saturation == 50 && m.Out("SATURATIONFB__POUND__") == "32767"));
                m.Press("RECALLSCENE[2]");
                Assert.True(SplusModule.Until(() => p.Effect == "Forest" && m.Out("CURRENTSCENE") == "Forest"));
                Stop(m);
            }
        }

        [Fact]
        public void AfterTheTrialInputsNoLongerReachThePanel()
        {
            using (var rig = new NanoleafRig(23, "AABBCC000023"))
            {
                var m = Connect(rig, 23, "AABBCC000023");
                // Invokes the account's private EvaluationModeTimer by reflection with a null
                // state, ending the trial without waiting for its timer.
                rig.Account.GetType().GetMethod("EvaluationModeTimer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(rig.Account, new object[] { null });
                // The rig records calls in order, and the last one must be licence 0.
                Assert.Equal("licence 0", rig.Calls[rig.Calls.Count - 1]);
                m.Set("BRIGHTNESS__POUND__", 65535);
                m.Press("RECALLSCENE[3]");
                // A fixed sleep, since nothing should change: brightness and effect must keep the
                // values they had before these inputs.
                Thread.Sleep(500);
                Assert.Equal(50, rig.Panel.Brightness);
                Assert.Equal("Northern Lights", rig.Panel.Effect);
                Stop(m);
            }
        }
    }
}
