/*
 * Tests the gateway through BionyxRig. It covers bearer token checks on scan posts and console
 * commands that edit users and door-function rules, which must survive a rig rebuilt with keepDb.
 * It also covers finger masks on rules and scans made after the licence expiry has passed.
 */
using System;
using System.Reflection;
using mellaZa;
using Xunit;

namespace Tests
{
    public class GatewayTests
    {
        [Fact]
        public void TokenSet_PostWithoutOrWithWrongBearerIsRefused()
        {
            using var r = new BionyxRig(token: "s3cret");
            // With a token set, a post without one or with a wrong one gets 400 and raises no scan
            // output.
            Assert.Equal(400, r.Ctl.Scan("SER1", "12345678", 1));
            r.Ctl.Token = "wrong";
            Assert.Equal(400, r.Ctl.Scan("SER1", "12345678", 1));
            Assert.False(r.Saw("SCANOK_OS=1", 300));
            r.Ctl.Token = "s3cret";
            Assert.Equal(200, r.Ctl.Scan("SER1", "12345678", 1));
            Assert.True(r.Saw("SCANOK_OS=1"));
        }

        [Fact]
        public void ConsoleCommands_ChangeUsersAndRules_WhichSurviveARestart()
        {
            using (var r = new BionyxRig())
            {
                var c = r.Gateway.Cmds;
                // After these commands only the second user is deleted. The rule kept on door
                // function 1 has mask 1 << 5, and door function 0 ends with no all-users fingers.
                foreach (var cmd in new[] { "AddUser 12345678,John", "AddUser 87654321,Ann", "DeleteUser 87654321",
                    "CurScan 0", "CurD 1", "AddRule", "SetRuleUser 0", "TogF 0", "TogF 2", "SaveRule",
                    "CurD 0", "AddRule", "SaveRule", "EditRule 0", "TogF 3", "SaveRule", "CurD 0", "EditRule 0", "DeleteRule" })
                    c.Act(cmd);
            }
            using (var r = new BionyxRig(keepDb: true))
            {
                var db = r.Gateway.DB;
                Assert.Equal("John", db.Users["12345678"].Name);
                Assert.False(db.Users.ContainsKey("87654321"));
                Assert.Equal(1 << 5, db.Scanners["SER1"].DoorFuns[1].Rules["12345678"].FingerM);
                Assert.Equal(0, db.Scanners["SER1"].DoorFuns[0].AllUsersFingerM);
            }
        }

        [Fact]
        public void DoorFunction_RunsOnlyForFingersInTheRule()
        {
            using var r = new BionyxRig();
            r.Gateway.AddUpdateUser("12345678", "John");
            var fun = r.Gateway.Scanners["SER1"].DoorFunctions.Funs[0];
            fun.SetEditRule(null);
            fun.SetEditRuleUser(r.Gateway.UserList[0]);
            // The mask holds only the bit FingerID2IX gives for finger 2. So a scan with finger 3
            // still pulses SCANOK_OS but runs no door function, while finger 2 pulses DOOR_FUN_OS.
            fun.EditRule.FingerM = 1 << XContent_ext.FingerID2IX(2);
            fun.SaveEditRule();
            r.Ctl.Scan("SER1", "12345678", 3);
            Assert.True(r.Saw("SCANOK_OS=0"));
            Assert.False(r.Saw("DOOR_FUN_OS=1", 300));
            r.Ctl.Scan("SER1", "12345678", 2);
            Assert.True(r.Saw("DOOR_FUN_OS=1"));
        }

        [Fact]
        public void LicenceGraceOver_ScanOpensNoDoor()
        {
            using var r = new BionyxRig();
            // LicExpires is private, so reflection sets it one second in the past. After that,
            // neither a good nor a failed scan raises a scan output or counts a failure.
            typeof(EGateway).GetField("LicExpires", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(r.Gateway, DateTime.Now.AddSeconds(-1));
            Assert.Equal(200, r.Ctl.Scan("SER1", "12345678", 1));
            Assert.Equal(200, r.Ctl.Scan("SER1", "", 1, 30));
            Assert.False(r.Saw("SCANOK_OS=1", 500));
            Assert.Equal(0, r.Count("SCANFAIL_OS=1"));
        }
    }
}
