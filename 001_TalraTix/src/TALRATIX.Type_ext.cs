using System;
using System.Linq;

namespace TalraTix {
    /// <summary>Time string representation</summary>
    public static class Time_ext
    {

        /// <param name="t"> mm/dd or mm/dd/yy or dd/mm/yy optionally followed by a hh:mm or hh:mm:ss</param>
        /// <param name="dt">DateTime</param>
        /// <param name="isMMDD">! european format</param>
        /// <returns>true if parsed </returns>
        public static bool TryParseDate(this string t, out DateTime dt, bool isMMDD) {
        dt = DateTime.MinValue;
        if (string.IsNullOrEmpty(t)) return false;
        var mdyhms = new System.Collections.Generic.List<int>();
        var t_ = t.GetFirst(' ', out var hhmmss);
        // The date must have exactly three parts separated by '/'; the year is always the third.
        foreach (var n in t_.Split('/')) if (int.TryParse(n, out var nn)) mdyhms.Add(nn); else return false;
        if (mdyhms.Count != 3) return false;
        var y = mdyhms[2];
        // A two-digit year takes the usual century window, e.g. 24 gives 2024 and 99 gives 1999.
        if (y is >= 0 and < 100) y = System.Globalization.CultureInfo.InvariantCulture.Calendar.ToFourDigitYear(y);
        var m = mdyhms[isMMDD ? 0 : 1];
        var d = mdyhms[isMMDD ? 1 : 0];
        // The time is appended after the three date numbers, so 5 items mean hh:mm and 6 mean
        // hh:mm:ss.
        if (!string.IsNullOrEmpty(hhmmss)) foreach (var n in hhmmss.Split(':')) if (int.TryParse(n, out var nn)) mdyhms.Add(nn); else return false;
        // Out of range numbers, such as month 13, make the DateTime constructor throw; that is false.
        try {
            switch (mdyhms.Count) {
                case 3: dt = new DateTime(y, m, d); return true;
                case 5: dt = new DateTime(y, m, d, mdyhms[3], mdyhms[4], 0); return true;
                case 6: dt = new DateTime(y, m, d, mdyhms[3], mdyhms[4], mdyhms[5]); return true;
                default:
                    return false;
            }
        } catch (ArgumentOutOfRangeException) { return false; }
    }

    /// <summary>Converion to TimeSpan from a Time format string.
    /// With includeSeconds: [hh:][mm:]ss, otherwise [hh:]mm; the last part may have decimals.
    /// </summary>
    public static bool TryParseTimeSpan(this string t, out TimeSpan timespan, bool includeSeconds) {
        timespan = TimeSpan.Zero;
        if (string.IsNullOrWhiteSpace(t)) return false;
        var tt = t.Split(':');                                  //[hh:][mm:]ss 
        // Allows up to three parts with seconds and two without.
        if (tt.Length > (includeSeconds ? 3 : 2)) return false;   //only 2 or 3
        float nHrMinSec;
        // Only the last part may have decimals and it must not be negative.
        if (!float.TryParse(tt[tt.Length - 1], out nHrMinSec) || nHrMinSec < 0) return false;  //valid seconds
        int multiplier = 1;
        for (int i = tt.Length - 2; i >= 0; i--) {              //for xx:<mm:>xx
            multiplier *= 60;
            byte nxx;
            // The higher parts are read as byte, so each one is 0..255.
            if (!byte.TryParse(tt[i], out nxx)) return false;
            nHrMinSec += nxx * multiplier;
        }
        // The total is seconds with includeSeconds, otherwise minutes, e.g. "1:30" gives 90 min
        // without seconds.
        timespan = includeSeconds ? TimeSpan.FromSeconds(nHrMinSec) : TimeSpan.FromMinutes(nHrMinSec);
        return true;
    }

    //Converts to seconds: ex t: 1.23444, digits: 2 -> "1.23"; t: 500, digits 2 -> "---"
    public static string GetElapsedSecs(this TimeSpan t, int digits = 2, double absLimit = 999, string limitStr = "---")
        => Math.Abs(t.TotalSeconds) < absLimit ? Math.Round(t.TotalSeconds, digits).ToString() : limitStr;

    public static string GetSignFmt(this TimeSpan t, string fmt = @"hh\:mm", bool plusForZero = true) {
        if (t < TimeSpan.Zero) fmt = @"\-" + fmt;
        else if ((t > TimeSpan.Zero) || plusForZero) fmt = @"\+" + fmt;
        return t.ToString(fmt);
    }

    /// <summary>Converts hhMMss.ddd.[fff]] to TimeSpan, dd and fff are optional</summary>
    public static TimeSpan GetTimeSpanSec(this string hhMMss) {
        var ms = hhMMss.Split('.');
        switch (ms.Length) {
            // Four dots mean days.hours.minutes.seconds.milliseconds; fewer parts drop the largest
            // units first.
            case 5: return new TimeSpan(int.Parse(ms[0]), int.Parse(ms[1]), int.Parse(ms[2]), int.Parse(ms[3]), int.Parse(ms[4]));
            case 4: return new TimeSpan(0, int.Parse(ms[0]), int.Parse(ms[1]), int.Parse(ms[2]), int.Parse(ms[3]));
            case 3: return new TimeSpan(0, int.Parse(ms[0]), int.Parse(ms[1]), int.Parse(ms[2]));
            case 2: return new TimeSpan(0, 0, int.Parse(ms[0]), int.Parse(ms[1]));
            case 1: return new TimeSpan(0, 0, 0, int.Parse(ms[0]));
            default: throw new FormatException(hhMMss);
        }
    }

    ///<summary>Tiemspan desribes a ramo max full range, delta = value for 250ms free run time </summary>
    public static int GetRamp_delta(this TimeSpan fullRange_time, int min, int max, int ramp_ms = 250) {
        // Change per step for a full range ramp, e.g. range 0..65535 over 10 s with 250 ms steps
        // gives 1638.
        return (int)Math.Ceiling(Math.Round((max - min) * ramp_ms / fullRange_time.TotalMilliseconds));
    }

    public static bool DoCmd(this System.Collections.Generic.IDictionary<string, Action<int>> cmds, string cmd, int? val = null, bool debug = false, string msg = null) {
        Func<string, int, bool> set = (c, v) => {
            if (cmds.TryGetValue(c, out var a)) {
                if (debug) AM.Notice($"{msg} Excecuting action {c}({v})...");
                try { a(v); return true; } catch (Exception ex) { AM.Ex(ex, $"{msg} Excecuting action {c}({v})..."); }
            } else AM.Error($"{msg} Action {c}({v}) not found!");
            return false;
        };
        // An explicit value runs the single named command; otherwise cmd is split into lines, each
        // "name" or "name number".
        if (val != null) return set(cmd, val.Value);
        bool ret = true;
        foreach (var l in cmd.Split('\r').Select(x => x.Trim())) {
            var c = l.GetLast(' ', out var c_);
            // A line without a number runs with 0.
            if (string.IsNullOrEmpty(c)) ret &= set(l, 0);
            else if (int.TryParse(c, out var vv)) ret &= set(c_, vv);
            else {
                AM.Error(msg + " command " + c_ + " invalid parameter " + c);
                ret = false;
            }
        }
        return ret;
    }
    }

}
