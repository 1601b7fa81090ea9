/*
 * Strips one leading prefix character. Null, empty or non-matching strings are returned unchanged,
 * and a lone prefix becomes an empty string.
 */
namespace TalraTix;

public static class StringX
{
	public static string RemovePrefix(this string s, char prefix)
		=> string.IsNullOrEmpty(s) || s[0] != prefix
			? s
			: s.Length <= 1 ? "" : s.Substring(1);
}
