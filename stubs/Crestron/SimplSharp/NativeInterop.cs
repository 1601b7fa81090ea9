// Stand-in for the processor's Crestron.SimplSharp.NativeInterop: thread priorities are no-ops here, the time
// zone comes from this machine (Windows-style biases in minutes, UTC = local + bias).
using System;
using System.Threading;

namespace Crestron.SimplSharp
{
    public static class NativeInterop
    {
        public struct TimeZoneInformation
        {
            public int bias;
            public int standardBias;
            public int daylightBias;
        }

        public static class CoreDLL
        {
            public const int TIME_ZONE_ID_INVALID = -1;
            public const int TIME_ZONE_ID_UNKNOWN = 0;
            public const int TIME_ZONE_ID_STANDARD = 1;
            public const int TIME_ZONE_ID_DAYLIGHT = 2;

            public static bool SetThreadPriority(Thread thread, int priority) { return true; }
            public static bool SetCurrentThreadsPriority(int priority) { return true; }
            public static bool SetCurrentThreadPriority(int priority) { return true; }
            public static int GetCurrentThreadPriority() { return 0; }

            public static int GetTimeZoneInformation(out TimeZoneInformation info)
            {
                var tz = TimeZoneInfo.Local;
                var now = DateTime.Now;
                info = new TimeZoneInformation { bias = -(int)tz.BaseUtcOffset.TotalMinutes };
                if (!tz.SupportsDaylightSavingTime) return TIME_ZONE_ID_UNKNOWN;
                info.daylightBias = -(int)(tz.GetUtcOffset(new DateTime(now.Year, 7, 1)) + tz.GetUtcOffset(new DateTime(now.Year, 1, 1)) - tz.BaseUtcOffset - tz.BaseUtcOffset).TotalMinutes;
                return tz.IsDaylightSavingTime(now) ? TIME_ZONE_ID_DAYLIGHT : TIME_ZONE_ID_STANDARD;
            }
        }
    }
}
