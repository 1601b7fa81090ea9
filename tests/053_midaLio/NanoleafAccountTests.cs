using System.Collections.Generic;
using Xunit;
using Zenvatix.SimplSharp.Nanoleaf;

namespace Tests._053_midaLio
{
    [Collection("Nanoleaf")]
    public class NanoleafAccountTests
    {
        [Fact]
        public void InitialiseLogsInRegistersThePanelAndRunsTheTrial()
        {
            using (var rig = new NanoleafRig(11, "AABBCC000011"))
            {
                Assert.Equal(new List<string> { "licence 1", "login 0", "login 1" }, rig.Calls);
                var connected = new List<ushort>();
                var panel = new NanoleafShapePanel
                {
                    HandlePanelStatusUpdate = v => { }, HandleConnectionUpdate = v => connected.Add(v), HandleTempRangeUpdate = () => { },
                    HandleSceneListUpdate = (i, s) => { }, HandleBrightnessUpdate = v => { }, HandleColorTemperatureUpdate = v => { },
                    HandleHueUpdate = v => { }, HandleSaturationUpdate = v => { }, HandleCurrentSceneUpdate = s => { }
                };
                panel.Initialise(11, "aabbcc000011");
                Assert.True(SplusModule.Until(() => panel.SerialNo == "S1234567"));
                Assert.Contains((ushort)1, connected);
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
