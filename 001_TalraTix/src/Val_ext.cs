using System.Xml.Serialization;

namespace TalraTix;

/// <summary>
/// Value helpers: ranges, units, SIMPL+ values, guarded calls.
/// </summary>
public static class Val_ext
{
    public static T Clamp<T>(this T v, T min, T max) where T : IComparable<T> =>
        v.CompareTo(min) < 0 ? min : v.CompareTo(max) > 0 ? max : v;

    /// <summary>lo &lt;= v &lt;= hi.</summary>
    public static bool Between<T>(this T v, T lo, T hi) where T : IComparable<T> => v.CompareTo(lo) >= 0 && v.CompareTo(hi) <= 0;

    /// <summary>Tenths of a degree Fahrenheit to tenths of a degree Celsius.</summary>
    public static int F2C10(this int f10) => (int)Math.Round((f10 - 320) * 5 / 9.0);

    public static bool HasBit(this uint v, int bit) => ((v >> bit) & 1) != 0;

    /// <summary>A SIMPL+ digital: 1 or 0.</summary>
    public static ushort ToCres(this bool b) => (ushort)(b ? 1 : 0);

    /// <summary>f(o), or default when it throws (logged).</summary>
    public static R GetCatch<T, R>(this T o, Func<T, R> f)
    {
        try { return f(o); }
        catch (Exception ex) { AM.Ex(ex, $"GetCatch({o})"); return default; }
    }

    public static T ParseXML<T>(this System.IO.Stream s) => (T)new XmlSerializer(typeof(T)).Deserialize(s);
}
