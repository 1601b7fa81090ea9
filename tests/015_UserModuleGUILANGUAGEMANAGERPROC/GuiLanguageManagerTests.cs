/*
 * Tests the language manager user module with CSV files written to temp paths and deleted in
 * Dispose. The module loads language 1 at start. While not activated it publishes fewer texts than
 * a file holds: 150 of 200 and 15 of 20. GET_LANGUAGE_GUI_TEXTS switches the published list and
 * the selection flags.
 */
using System.IO;
using System.Linq;
using UserModule_GUI_LANGUAGE_MANAGER_PROCESSOR_V2_0;
using Xunit;

namespace Tests._015_UserModuleGUILANGUAGEMANAGERPROC
{
    // One class: the engine's state is static.
    public class GuiLanguageManagerTests : System.IDisposable
    {
        readonly System.Collections.Generic.List<string> _files = new System.Collections.Generic.List<string>();

        public void Dispose() { _files.ForEach(File.Delete); }

        string CsvFile(string lang, int count)
        {
            var path = Path.GetTempFileName();
            _files.Add(path);
            // The first line is skipped and the second names the columns. Each text is quoted
            // around a comma, so "en 150, ok" shows the comma stays in the text.
            File.WriteAllLines(path, new[] { "comment,skipped", "ID,Name,Text" }
                .Concat(Enumerable.Range(1, count).Select(i => i + ",n" + i + ",\"" + lang + " " + i + ", ok\"")));
            return path;
        }

        [Fact]
        public void UnlicensedLanguagesAreCappedAndPublished()
        {
            var m = new SplusModule(typeof(UserModuleClass_GUI_LANGUAGE_MANAGER_PROCESSOR_V2_0),
                ("DATA_FILE_PATH[1]", CsvFile("en", 200)), ("DATA_FILE_PATH[2]", CsvFile("fr", 20)));
            Assert.Equal("0", m.Out("MODULE_ISACTIVATED"));
            Assert.Equal("150", m.Out("GUI_TEXTS_COUNT"));
            Assert.Equal("en 150, ok", m.Out("GUI_TEXTS_LIST[150]"));
            Assert.Equal("1", m.Out("LANGUAGE_IS_SELECTED[1]"));

            m.Press("GET_LANGUAGE_GUI_TEXTS[2]");
            Assert.Equal("15", m.Out("GUI_TEXTS_COUNT"));
            Assert.Equal("fr 1, ok", m.Out("GUI_TEXTS_LIST[1]"));
            Assert.Equal("0", m.Out("LANGUAGE_IS_SELECTED[1]"));
            Assert.Equal("1", m.Out("LANGUAGE_IS_SELECTED[2]"));
        }

        [Fact]
        public void ShortDataLineKeepsTheTextsReadSoFar()
        {
            var broken = CsvFile("de", 2);
            // A fourth line with only two fields ends the reading, but the two full rows before it
            // are kept.
            File.AppendAllLines(broken, new[] { "3,n3" });
            var m = new SplusModule(typeof(UserModuleClass_GUI_LANGUAGE_MANAGER_PROCESSOR_V2_0),
                ("DATA_FILE_PATH[1]", CsvFile("en", 200)), ("DATA_FILE_PATH[2]", broken));
            m.Press("GET_LANGUAGE_GUI_TEXTS[2]");
            Assert.Equal("2", m.Out("GUI_TEXTS_COUNT"));
        }

        [Fact]
        public void WrongKeyAsTextOrLicenceFileStaysLocked()
        {
            var file = Path.GetTempFileName();
            _files.Add(file);
            File.WriteAllText(file, "<License><LicenseKey>MSLM0123456789ABCDEF</LicenseKey><ActivationKey>ABCDEFGHIJKLMNOPQRST</ActivationKey></License>");
            // The same wrong pair is tried as text, and as a licence XML file whose path goes in
            // the key input with an empty activation key. Both leave the module inactive and
            // capped.
            foreach (var (key, act) in new[] { ("MSLM0123456789ABCDEF", "ABCDEFGHIJKLMNOPQRST"), (file, "") })
            {
                var m = new SplusModule(typeof(UserModuleClass_GUI_LANGUAGE_MANAGER_PROCESSOR_V2_0),
                    ("LICENSE_KEY_OR_FILE_PATH", key), ("ACTIVATION_KEY", act), ("DATA_FILE_PATH[1]", CsvFile("en", 200)));
                Assert.Equal("0", m.Out("MODULE_ISACTIVATED"));
                Assert.Equal("150", m.Out("GUI_TEXTS_COUNT"));
            }
        }
    }
}
