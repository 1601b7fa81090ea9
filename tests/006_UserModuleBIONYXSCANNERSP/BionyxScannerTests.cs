/*
 * Drives the scanner user module through BionyxRig, which joins a door module, an engine, a
 * gateway and a controller whose Scan posts a scan and returns an HTTP status. Checks wait for
 * pulses such as SCANOK_OS or read the door's outputs. A second module on the same engine must see
 * only the scans for its own serial.
 */
using Xunit;

namespace Tests
{
    public class BionyxScannerTests
    {
        [Fact]
        public void Init_WaitsForTheEngine_ThenInitFb()
        {
            using var r = new BionyxRig(init: false);
            r.Door.Press("INIT");
            // Saw with a short wait asserts absence: INIT alone must not raise INIT_FB until the
            // engine itself is initialised.
            Assert.False(r.Saw("INIT_FB=1", 300));
            r.Eng.Init();
            Assert.True(r.Saw("INIT_FB=1"));
        }

        [Fact]
        public void Scan_OpensDoor_RunsDoorFunction_ShowsUser_FailsCountToMulti()
        {
            using var r = new BionyxRig(maxFails: 2);
            r.Gateway.AddUpdateUser("12345678", "John");
            r.Gateway.Scanners["SER1"].DoorFunctions.Funs[1].AddRule("12345678");
            Assert.Equal(200, r.Ctl.Scan("SER1", "12345678", 2));
            Assert.True(r.Saw("SCANOK_OS=0"));
            Assert.True(r.Saw("DOOR_FUN_OS=2"));
            Assert.Equal("John", r.Door.Out("LASTUSERNAME"));
            Assert.Equal("12345678", r.Door.Out("LASTUSERID"));
            Assert.Equal("2", r.Door.Out("LASTFINGERIX"));
            // An empty user id is a failed scan. With maxFails 2, the first failure pulses only
            // SCANFAIL_OS, and the second also pulses SCANFAILMULTI_OS.
            Assert.Equal(200, r.Ctl.Scan("SER1", "", 1, 30));
            Assert.True(r.Saw("SCANFAIL_OS=0"));
            Assert.False(r.Saw("SCANFAILMULTI_OS=1", 300));
            Assert.Equal(200, r.Ctl.Scan("SER1", "", 1, 30));
            Assert.True(r.Saw("SCANFAILMULTI_OS=0"));
            Assert.Equal(2, r.Count("SCANFAIL_OS=1"));
        }
        [Fact]
        public void SecondDoor_GetsOnlyItsOwnScans()
        {
            using var r = new BionyxRig();
            var back = new SplusModule(typeof(UserModule_BIONYXSCANNERSP.UserModuleClass_BIONYXSCANNERSP), ("ENGINEID", int.Parse(r.Eng.ID)),
                ("NAMEPRM", "Back"), ("SERIAL", "SER2"), ("DOORFUNNAME[1]", "Gate"));
            back.Press("INIT");
            Assert.True(SplusModule.Until(() => back.Out("INIT_FB") == "1"));
            Assert.Equal(200, r.Ctl.Scan("SER2", "12345678", 1));
            Assert.True(SplusModule.Until(() => back.Out("LASTUSERID") == "12345678"));
            Assert.False(r.Saw("SCANOK_OS=1", 300));
        }
    }
}
