/*
 * Drives the Bionyx engine through a test rig. Scans go through the rig's controller, the gateway
 * appends one CSV line per scan to its dated log, and the engine pages that log and edits per-user
 * rules for the panel.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class EngineTests
    {
        [Fact]
        public void EachScan_AppendsACsvLine_EnginePagesTheLog()
        {
            using var r = new BionyxRig();
            r.Gateway.AddUpdateUser("12345678", "John");
            r.Ctl.Scan("SER1", "12345678", 2);
            r.Ctl.Scan("SER1", "", 1, 30);
            // Three scans give three lines; the first must carry the scanner serial, the door
            // name, the matched user and the result.
            r.Ctl.Scan("SER1", "12345678", -1);
            var lines = File.ReadAllLines(r.Gateway.Log.getFileName(System.DateTime.Now));
            Assert.Equal(3, lines.Length);
            Assert.Matches(",SER1,Front,12345678,John/12345678 [^,]*,2,0,Scan OK", lines[0]);
            // LogPrev pages back: the engine then reports two lines with next paging enabled, and
            // LogNext moves forward to one line.
            r.Eng.LogPrev();
            Assert.Equal(2, r.Eng.Log_len);
            Assert.EndsWith("Front->Scan OK  Match:  John LT", r.Eng.GetLogLine(0));
            Assert.Equal(1, r.Eng.LogNext_en);
            r.Eng.LogNext();
            Assert.Equal(1, r.Eng.Log_len);
            Assert.EndsWith("Front->Scan OK  Match:  John LR", r.Eng.GetLogLine(0));
        }

        [Fact]
        public void PanelLists_AndRuleEditing()
        {
            using var r = new BionyxRig();
            var e = r.Eng;
            r.Gateway.AddUpdateUser("12345678", "John");
            // The gateway tells the engine of the new user in a task, as the panel hears of it.
            Assert.True(SplusModule.Until(() => e.GetUserListLen() == 2, 5000));
            // Item 1 of the user list is always the "Add User" entry, so the added user is item 2.
            Assert.Equal("Add User", e.GetUserListItem(1));
            Assert.StartsWith("John<br>", e.GetUserListItem(2));
            Assert.Equal(2, e.EditUsers_clicked(2));
            Assert.Equal("John", e.EditUserName);
            Assert.Equal(2, e.GetScannerListLen());
            Assert.Equal("Scanner Front", e.GetScannerListItem(2));
            Assert.Equal(2, e.GetFunctionListLen(2));
            Assert.Equal("Alarm", e.GetFunctionListItem(2));
            Assert.Equal(1, e.EditFunctions_clicked(2));
            Assert.Equal("Door Front->Alarm", e.CurFun_lbl);
            Assert.Equal(2, e.UIRuleUsers_len);
            Assert.Equal(1, e.UIRuleUsers_clicked(2));
            Assert.Equal(3, e.UIRules_clicked(1));
            Assert.Equal(1, e.FingerAll_fb);
            // Toggling finger 1 returns 0 and clears bit 15 of the mask, so 0xFFC0 becomes 0x7FC0.
            Assert.Equal(0, e.Finger_tog(1));
            Assert.Equal(0xFFC0 & ~(1 << 15), e.GetFingerR());
            Assert.Equal(0, e.Edit_save());
            // The saved rule's text ends in nine two-letter codes. Selecting the rule again and
            // deleting it leaves no rules.
            Assert.EndsWith("LL,LR,LM,LI,RT,RI,RM,RR,RL", e.GetUIRules(1));
            e.UIRules_clicked(1);
            e.Edit_delete();
            Assert.Equal(0, e.UIRules_len);
        }
    }
}
