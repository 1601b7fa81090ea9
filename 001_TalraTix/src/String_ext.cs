using System.Text;

namespace TalraTix;

/// <summary>
/// Text helpers. Text and bytes map one to one (Latin-1), as on the processor's serial strings.
/// </summary>
public static class String_ext
{
    static readonly Encoding Latin1 = Encoding.Latin1;

    /// <summary>Value of a hex digit by its character code, 255 for any other character.</summary>
    public static readonly byte[] hexBytes = Enumerable.Range(0, 256).Select(c =>
        (byte)(c >= '0' && c <= '9' ? c - '0' : c >= 'a' && c <= 'f' ? c - 'a' + 10 : c >= 'A' && c <= 'F' ? c - 'A' + 10 : 255)).ToArray();

    /// <summary>string.Format, or the format and its arguments as they are when they do not match.</summary>
    public static string TryStringFormat(this string fmt, params object[] args)
    {
        if (args == null || args.Length == 0) return fmt;
        try { return string.Format(fmt, args); }
        catch (FormatException) { return fmt + " " + string.Join(", ", args); }
    }

    /// <summary>The text before the last c (all of it when there is none).</summary>
    public static string RemoveLast(this string s, char c)
    {
        var i = s.LastIndexOf(c);
        return i < 0 ? s : s.Substring(0, i);
    }

    /// <summary>The part after the last c; first gets the part before it. Without c: "" and first = s.</summary>
    public static string GetLast(this string s, char c, out string first)
    {
        var i = s.LastIndexOf(c);
        first = i < 0 ? s : s.Substring(0, i);
        return i < 0 ? "" : s.Substring(i + 1);
    }

    /// <summary>The number after the last c (0 when it is none).</summary>
    public static int GetLastN(this string s, char c, out string first) => int.TryParse(s.GetLast(c, out first), out var n) ? n : 0;

    /// <summary>The part before the first c; rest gets the part after it. Without c: s and rest = "".</summary>
    public static string GetFirst(this string s, char c, out string rest)
    {
        var i = s.IndexOf(c);
        rest = i < 0 ? "" : s.Substring(i + 1);
        return i < 0 ? s : s.Substring(0, i);
    }

    /// <summary>The rest of the line that holds key, from ix on, trimmed; "" when key is not there.</summary>
    public static string GetLine(this string s, string key, int ix)
    {
        var i = s?.IndexOf(key, ix) ?? -1;
        if (i < 0) return "";
        i += key.Length;
        var e = s.IndexOfAny(new[] { '\r', '\n' }, i);
        return (e < 0 ? s.Substring(i) : s.Substring(i, e - i)).Trim();
    }

    /// <summary>Split at spaces into at most n parts (the last keeps the rest).</summary>
    public static string[] Split(this string s, int n) => s.Trim().Split(' ', n, StringSplitOptions.RemoveEmptyEntries);

    /// <summary>"key: value" as a trimmed pair; the value is null when there is no sep.</summary>
    public static KeyValuePair<string, string> GetKeyValuePair(this string s, char sep)
    {
        var i = s.IndexOf(sep);
        return i < 0 ? new(s.Trim(), null) : new(s.Substring(0, i).Trim(), s.Substring(i + 1).Trim());
    }

    public static string Underline(this string s, char c) => new string(c, s.Length);

    public static byte[] GetBytes(this string s) => Latin1.GetBytes(s);

    /// <summary>Copies len characters of s from sIx into buf at bufIx; gives the count.</summary>
    public static int GetBytes(string s, byte[] buf, int sIx, int len, int bufIx) => Latin1.GetBytes(s, sIx, len, buf, bufIx);

    public static string GetString(this byte[] buf) => Latin1.GetString(buf);

    /// <summary>The bytes from start up to, not including, end.</summary>
    public static string GetString(this byte[] buf, int start, int end) => Latin1.GetString(buf, start, end - start);

    /// <summary>Four characters from ix as a big-endian number.</summary>
    public static uint GetUInt32(this string s, int ix) => (uint)(s[ix] << 24 | s[ix + 1] << 16 | s[ix + 2] << 8 | s[ix + 3]);

    /// <summary>The two hex digits at s[ix] as a byte.</summary>
    public static bool TryFromHex(string s, int ix, out byte b)
    {
        b = 0;
        if (ix + 1 >= s.Length || s[ix] > 255 || s[ix + 1] > 255) return false;
        byte h = hexBytes[s[ix]], l = hexBytes[s[ix + 1]];
        if (h == 255 || l == 255) return false;
        b = (byte)(h << 4 | l);
        return true;
    }

    /// <summary>A MAC address (12 hex digits, or pairs separated by ':', '-' or '.') as 6 bytes.</summary>
    public static bool TryMac2Bytes(string mac, out byte[] data, out string err)
    {
        data = null;
        var hex = new string((mac ?? "").Trim().Where(c => c != ':' && c != '-' && c != '.').ToArray());
        var buf = new byte[6];
        for (int i = 0; hex.Length == 12 && i < 6; i++)
            if (!TryFromHex(hex, i * 2, out buf[i])) { err = "Invalid MAC " + mac; return false; }
        if (hex.Length != 12) { err = "Invalid MAC " + mac; return false; }
        data = buf; err = "";
        return true;
    }
}
