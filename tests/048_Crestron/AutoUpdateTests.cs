using System;
using System.Collections.Generic;
using System.Threading;
using Crestron.AutoUpdateApiCommon;
using Crestron.SimplSharp;
using Crestron.SimplSharp.AutoUpdate;
using Crestron.SimplSharp.Scheduler;
using StandIns;
using Xunit;
using AU = Crestron.SimplSharp.AutoUpdate.AutoUpdate;

namespace Tests.AutoUpdateApi
{
    /// <summary>048: the AutoUpdate API through the named-queue stand-in, against the AutoUpdate engine stand-in.</summary>
    public class AutoUpdateTests
    {
        readonly List<string> _events = new List<string>();

        /// <summary>
        /// Record pulses waiting threads so WaitFor wakes as soon as an event lands.
        /// </summary>
        void Record(string e) { lock (_events) { _events.Add(e); Monitor.PulseAll(_events); } }

        /// <summary>
        /// Waits up to five seconds in total. Each wake-up checks the list again, and the next wait
        /// gets only the time left, so a pulse for another event does not restart the clock. On
        /// timeout it reports whether the event arrived meanwhile.
        /// </summary>
        bool WaitFor(string e)
        {
            var end = DateTime.UtcNow.AddSeconds(5);
            lock (_events)
                while (!_events.Contains(e))
                    if (end <= DateTime.UtcNow || !Monitor.Wait(_events, end - DateTime.UtcNow)) return _events.Contains(e);
            return true;
        }

        /// <summary>The API syncs with the engine once, at its first call: one test runs the jobs in their order.</summary>
        [Fact]
        public void StartSyncGivesEverySettingThenSettingsComeBackAsChangeEventsAndCheckNowReportsAfterACancel()
        {
            using var engine = new AutoUpdateEngine(InitialParametersClass.ApplicationNumber);
            // These handlers are attached to static events and stay attached after the test ends.
            AU.AutoUpdateChange += a => Record("change " + a.EventId);
            AU.TimeToPerformUpdateChange += a => Record("time " + a.DayToPerformUpdate + " " + a.Hour + ":" + a.Minute);
            // The password properties report only whether a password is set, as "NOT SET" or
            // "SET", never its text.
            Assert.Equal("NOT SET", AU.RemoteServerLoginPassword);
            Assert.Equal("NOT SET", AU.DeviceConnectLoginPassword);
            Assert.Equal("", AU.ManifestUrl);

            AU.ManifestUrl = "http://127.0.0.1/manifest.txt";
            AU.Enabled = true;
            AU.RemoteServerLoginPassword = "secret";
            Assert.True(WaitFor("change " + AutoUpdateChange.ManifestUrl));
            Assert.True(WaitFor("change " + AutoUpdateChange.Enabled));
            Assert.Equal("http://127.0.0.1/manifest.txt", AU.ManifestUrl);
            Assert.True(AU.Enabled);
            Assert.Equal("SET", AU.RemoteServerLoginPassword);

            // Hour 24 is rejected for a single weekday but accepted below for Daily.
            Assert.Throws<ArgumentOutOfRangeException>(() => AU.SetTimeToPerformUpdate(ScheduledEventCommon.eWeekDays.Monday, 24, 0));
            AU.SetTimeToPerformUpdate(ScheduledEventCommon.eWeekDays.Daily, 24, 0);
            Assert.True(WaitFor("time Daily 24:0"));

            AU.CheckNow();
            Assert.True(WaitFor("change " + AutoUpdateChange.LastManifestCheckStatus));
            // The manifest URL names a local server, and the engine is expected to report it
            // unreachable and stamp the check time.
            Assert.Equal("Manifest not reachable", AU.LastManifestCheckStatus);
            Assert.False(string.IsNullOrEmpty(AU.LastManifestCheckDateTime));

            AU.CancelUpdate();
            Assert.True(WaitFor("change " + AutoUpdateChange.UpdateCancelComplete));
            // Clearing the list means the next wait needs a fresh status event from the second
            // CheckNow.
            lock (_events) _events.Clear();
            AU.CheckNow();
            Assert.True(WaitFor("change " + AutoUpdateChange.LastManifestCheckStatus));
        }

        [Fact]
        public void AScheduleWithAnEmptyHourGivesAnErrorCode()
        {
            // ParseAuDateTime returns 0 and fills hours, minutes and day on success; an empty hour
            // gives code 3.
            Assert.Equal(0u, AuiUtils.ParseAuDateTime("Monday 03:30", out var hours, out var minutes, out var day, out _));
            Assert.Equal((3, 30, DayOfWeek.Monday), (hours, minutes, day));
            Assert.Equal(3u, AuiUtils.ParseAuDateTime("Monday :30", out _, out _, out _, out _));
        }
    }
}
