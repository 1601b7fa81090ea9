using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Crestron.SimplSharp.Scheduler;
using Xunit;

namespace Tests.Scheduler
{
    /// <summary>052: events kept and fired by the timer engine stand-in, and the managed sun calculation.</summary>
    public class SchedulerTests
    {
        readonly List<string> _fired = new List<string>();

        ScheduledEvent At(ScheduledEventGroup g, string name, DateTime t)
        {
            var e = new ScheduledEvent(name, g);
            e.UserCallBack += (ev, reason) => { lock (_fired) { _fired.Add(ev.Name + " " + reason); Monitor.PulseAll(_fired); } };
            e.DateAndTime.SetAbsoluteEventTime(t.Year, t.Month, t.Day, t.Hour, t.Minute);
            return e;
        }

        bool WaitFired(string what, int ms)
        {
            var end = DateTime.UtcNow.AddMilliseconds(ms);
            lock (_fired)
                while (!_fired.Contains(what))
                    if (end <= DateTime.UtcNow || !Monitor.Wait(_fired, end - DateTime.UtcNow)) return _fired.Contains(what);
            return true;
        }

        [Fact]
        public void EventsFireWhenDueAndDisableSnoozeAcknowledgeChangeWhatFires()
        {
            var g = new ScheduledEventGroup("JobGroup");
            var due = DateTime.Now.AddMinutes(1);
            var once = At(g, "once", due);
            var daily = At(g, "daily", due);
            daily.Recurrence.Daily();
            var off = At(g, "off", due);
            var ack = At(g, "ack", due);
            ack.Acknowledgeable = true;
            foreach (var e in new[] { once, daily, off, ack }) Assert.Equal(ScheduledEventCommon.eResultCodes.Success, e.Enable());
            Assert.Equal(ScheduledEventCommon.eResultCodes.Success, off.Disable());

            Assert.True(WaitFired("once NormalExpiration", 65000));
            Assert.True(WaitFired("daily NormalExpiration", 2000));
            Assert.True(WaitFired("ack NormalExpiration", 2000));
            Assert.DoesNotContain("once", g.ScheduledEvents.Keys);
            Assert.Contains("ack", g.ScheduledEvents.Keys);

            Assert.Equal(ScheduledEventCommon.eResultCodes.Success, ack.Acknowledge());
            Assert.DoesNotContain("ack", g.ScheduledEvents.Keys);
            Assert.Equal(ScheduledEventCommon.eResultCodes.Success, daily.Snooze(1));
            Assert.True(WaitFired("daily SnoozeExpiration", 65000));
            Assert.Contains("daily", g.ScheduledEvents.Keys);
            lock (_fired) Assert.DoesNotContain(_fired, f => f.StartsWith("off"));
        }

        [Fact]
        public void SunriseAndSunsetForAPlaceAndDate()
        {
            var e = new ScheduledEvent("sun", new ScheduledEventGroup("SunGroup"));
            e.Location.Latitude = 51.48; // Greenwich, 21 June 2030: sunrise 03:43, sunset 20:21 UTC
            e.Location.Longitude = 0;
            foreach (var (what, utc) in new[] { (ScheduledEventCommon.eAstronomicalEvent.Sunrise, new DateTime(2030, 6, 21, 3, 43, 0, DateTimeKind.Utc)),
                                                (ScheduledEventCommon.eAstronomicalEvent.Sunset, new DateTime(2030, 6, 21, 20, 21, 0, DateTimeKind.Utc)) })
            {
                e.DateAndTime.SetAstronomicalEventTime(what, 2030, 6, 21);
                Assert.Equal(ScheduledEventCommon.eResultCodes.Success, ScheduledEventCommon.CalculateAstronomicalTime(e, out ushort h, out ushort m));
                var local = utc.ToLocalTime();
                Assert.InRange(Math.Abs((h * 60 + m) - (local.Hour * 60 + local.Minute)), 0, 3);
                // Offsets carry minutes into hours and wrap past midnight: sunrise + 1:59, sunset + 12:59 (next morning).
                int ho = what == ScheduledEventCommon.eAstronomicalEvent.Sunrise ? 1 : 12;
                e.DateAndTime.SetAstronomicalEventTime(what, 2030, 6, 21, ho, 59);
                Assert.Equal(ScheduledEventCommon.eResultCodes.Success, ScheduledEventCommon.CalculateAstronomicalTime(e, out ushort oh, out ushort om));
                var want = new DateTime(2030, 6, 21).AddMinutes(h * 60 + m + ho * 60 + 59);
                Assert.Equal((want.Hour, want.Minute), ((int)oh, (int)om));
            }
        }

        [Fact]
        public void ASeriesIsCheckedFromTheEventDateOnlyUpToItsExpiry()
        {
            var g = new ScheduledEventGroup("SeriesGroup");
            var e = new ScheduledEvent("series", g);
            e.DateAndTime.SetAbsoluteEventTime(2031, 8, 31, 12, 0);
            // Every 5 months on the 31st: August, then January 2032, past the December expiry (June 2032 has 30 days).
            Assert.Equal(ScheduledEventCommon.eResultCodes.Success,
                e.Recurrence.EveryNthMonth(5, ScheduledEventCommon.eRecurrenceDate.ThirtyFirstOfTheMonth, 2031, 12, 31, 0, 0));
            // Every 4 years from 29 February 2032: 2036, 2040, ... are leap years, whether or not this year is one.
            var leap = new ScheduledEvent("leap", g);
            leap.DateAndTime.SetAbsoluteEventTime(2032, 2, 29, 12, 0);
            Assert.Equal(ScheduledEventCommon.eResultCodes.Success, leap.Recurrence.EveryNthYear(4, 2, 29));
        }
    }
}
