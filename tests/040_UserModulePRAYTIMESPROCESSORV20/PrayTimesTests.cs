/*
 * Three facts test the prayer-time module and its engine: a default data file created at a given
 * path, with saved parameters used on CALCULATE; a missing file created under the folder named by
 * CRESTRON_APP_DIR; and the engine's Dhuhr time against solar noon worked out in the test itself.
 * The second fact resets the engine's shared path type so that the state does not carry over.
 */
using System;
using System.IO;
using Crestron.PrayTimesEngine;
using UserModule_PRAY_TIMES_PROCESSOR_V2_0;
using Xunit;

namespace Tests._040_UserModulePRAYTIMESPROCESSORV20
{
    // One class: the engine's path type is static.
    public class PrayTimesTests
    {
        [Fact]
        public void CalculateCreatesDefaultsAndSavedParametersAreUsed()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            var m = new SplusModule(typeof(UserModuleClass_PRAY_TIMES_PROCESSOR_V2_0), ("DATA_FILE_PATH", path));
            // Constructing the module is enough to create the file; no input has been pressed yet.
            Assert.True(File.Exists(path));
            Assert.Equal("0", m.Out("MODULE_ISACTIVATED"));
            Assert.Equal("0.0", m.Out("LATITUDE_ACTIVE"));
            Assert.Matches(@"^\d\d:\d\d$", m.Out("FAJRTIME"));
            Assert.Matches(@"^\d\d:\d\d$", m.Out("DHUHRTIME"));
            // With defaults, Fajr and Dhuhr already hold HH:mm times while Asr and Isha read --.
            Assert.Equal("--", m.Out("ASRTIME"));
            Assert.Equal("--", m.Out("ISHATIME_UNFORMATTED"));

            m.Set("CALCULATIONMETHOD_SELECT", 2);
            m.Set("MINUTEADJUSTMENT_FAJR_SELECT", 5);
            // The file is checked for the saved method right after SAVEPARAMETERS, and the ACTIVE
            // outputs only after CALCULATE.
            m.Press("SAVEPARAMETERS");
            Assert.Contains("calc_method,2", File.ReadAllText(path));
            m.Press("CALCULATE");
            Assert.Equal("2", m.Out("CALCULATIONMETHOD_ACTIVE"));
            Assert.Equal("5", m.Out("MINUTEADJUSTMENT_FAJR_ACTIVE"));
            File.Delete(path);
        }

        [Fact]
        public void MissingFileRelativeToTheProgramFolderIsCreatedThere()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            Environment.SetEnvironmentVariable("CRESTRON_APP_DIR", dir);
            try
            {
                // With DATA_FILE_PATH_TYPE 1, the leading-slash path is expected to land under
                // CRESTRON_APP_DIR, as the next line checks.
                var m = new SplusModule(typeof(UserModuleClass_PRAY_TIMES_PROCESSOR_V2_0), ("DATA_FILE_PATH", "/pray.csv"), ("DATA_FILE_PATH_TYPE", 1));
                Assert.True(File.Exists(Path.Combine(dir, "pray.csv")));
                Assert.Equal("0.0", m.Out("LONGITUDE_ACTIVE"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("CRESTRON_APP_DIR", null);
                // dataFilePathType is shared static state, so a throwaway engine sets it back to 0
                // for the other facts.
                new PrayTimesEngine().dataFilePathType = 0;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DhuhrMatchesSolarNoon()
        {
            // Independent: NOAA's equation of time (Spencer series), Mecca, 2024-03-20, UTC+3.
            double lon = 39.8262, g = 2 * Math.PI / 365 * (new DateTime(2024, 3, 20).DayOfYear - 1);
            // 229.18 turns the series, which is in radians of day angle, into minutes.
            double eqt = 229.18 * (0.000075 + 0.001868 * Math.Cos(g) - 0.032077 * Math.Sin(g) - 0.014615 * Math.Cos(2 * g) - 0.040849 * Math.Sin(2 * g));
            // Local noon in minutes: 720 is 12:00 UTC, each degree east is 4 minutes earlier, and
            // 180 adds the three-hour offset; here 720 − 159.3 + 180 = 740.7, about 12:21, less
            // eqt.
            double noon = 720 - 4 * lon - eqt + 3 * 60;

            var engine = new PrayTimesEngine();
            // Latitude and longitude are passed as text, and the zone as 3 hours, which matches
            // the 3 * 60 in noon.
            engine.getDatePrayerTimes(2024, 3, 20, "21.4225", "39.8262", 3);
            var t = TimeSpan.Parse(engine.DhuhrTime).TotalMinutes;
            // DhuhrTime parses as hours and minutes, so TotalMinutes is compared with noon inside
            // a window of 1.5 minutes either side.
            Assert.InRange(t, noon - 1.5, noon + 1.5);
            // Isha is expected to stay -- even when the engine is called directly.
            Assert.Equal("--", engine.IshaTime);
        }
    }
}
