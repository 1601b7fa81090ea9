using TalraTix;

public static partial class lst_ext
{
    /// <summary>
    /// Index of key in arr[ix0..ix1) sorted by sel (ix1 0: to the end); when it is not there, the index of the
    /// first greater item if returnGE, else -1.
    /// </summary>
    public static int BinarySearchAM<T, K>(this IList<T> arr, K key, Func<T, K> sel, bool returnGE, int ix0 = 0, int ix1 = 0) where K : IComparable<K>
    {
        ix1 = ix1 <= 0 ? arr.Count : ix1;
        while (ix0 < ix1)
        {
            var m = ix0 + (ix1 - ix0) / 2;
            var c = key.CompareTo(sel(arr[m]));
            if (c == 0) return m;
            if (c > 0) ix0 = m + 1; else ix1 = m;
        }
        return returnGE ? ix0 : -1;
    }

    public static T? Get<T>(this IList<T> arr, int ix, object? sender) => arr.Get(ix, sender, "");

    public static bool IsEqual<T>(this T[] a, T[] b) => a != null && b != null && a.AsSpan().SequenceEqual(b);

    /// <summary>Both null, or equal.</summary>
    public static bool IsEqualOrNull<T>(this T[] a, T[] b) => a == null ? b == null : a.IsEqual(b);
}
