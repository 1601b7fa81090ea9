using System.Collections.Generic;
using System.Reflection;
using Xunit;
using Zenvatix.SimplSharp.Nanoleaf;

namespace Tests._053_midaLio
{
    [Collection("Nanoleaf")]
    public class NanoleafAccountTests
    {
        static NanoleafShapePanel NewPanel(List<ushort> connected)
        {
            return new NanoleafShapePanel
            {
                HandlePanelStatusUpdate = v => { }, HandleConnectionUpdate = v => connected.Add(v), HandleTempRangeUpdate = () => { },
                HandleSceneListUpdate = (i, s) => { }, HandleBrightnessUpdate = v => { }, HandleColorTemperatureUpdate = v => { },
                HandleHueUpdate = v => { }, HandleSaturationUpdate = v => { }, HandleCurrentSceneUpdate = s => { }
            };
        }

        [Fact]
        public void InitialiseLogsInRegistersThePanelAndRunsTheTrial()
        {
            using (var rig = new NanoleafRig(11, "AABBCC000011"))
            {
                Assert.Equal(new List<string> { "licence 1", "login 0", "login 1" }, rig.Calls);
                var connected = new List<ushort>();
                var panel = NewPanel(connected);
                panel.Initialise(11, "aabbcc000011");
                Assert.True(SplusModule.Until(() => panel.SerialNo == "S1234567"));
                Assert.Contains((ushort)1, connected);
                panel.Dispose();
            }
        }

        [Fact]
        public void CommandsFollowThePanelToThePortItAnnouncesOnMdns()
        {
            using (var rig = new NanoleafRig(13, "AABBCC000013"))
            {
                var panel = NewPanel(new List<ushort>());
                panel.Initialise(13, "AABBCC000013");
                Assert.True(SplusModule.Until(() => panel.SerialNo == "S1234567"));
                var lines = new List<string>();
                rig.Panel.Log += l => { lock (lines) lines.Add(l); };
                rig.Panel.Command("port 0");
                // The browser's query of the minute, now.
                typeof(NanoleafAccount).Assembly.GetType("midaLio.EventHub").GetMethod("Query", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null });
                Assert.True(SplusModule.Until(() => { lock (lines) return lines.Contains("<< GET /api/v1/panel-token"); }));
                panel.Brightness(65535);
                Assert.True(SplusModule.Until(() => rig.Panel.Brightness == 100));
                panel.Dispose();
            }
        }

        [Fact]
        public void WrongPasswordIsNotLoggedIn()
        {
            using (var rig = new NanoleafRig(12, "AABBCC000012", "wrong"))
                Assert.Equal(new List<string> { "licence 1", "login 0", "login 0" }, rig.Calls);
        }
    }
}
