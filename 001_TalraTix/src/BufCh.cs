/*
 * Fixed array of T indexed by a character's distance from C0, covering every character from C0
 * through C1; reversed bounds are swapped with a warning. For example, BufCh('a','c') has three
 * slots, and 'b' maps to index 1.
 */
namespace TalraTix;

public class BufCh<T>
{
    public readonly char C0, C1;
    public readonly T[] Values;

    public BufCh(char c0, char c1)
    {
        if (c0 > c1)
        {
            AM.Warn("BufCh " + c0 + " > " + c1);
            C1 = c0;
            C0 = c1;
        }
        else
        {
            C0 = c0;
            C1 = c1;
        }
        Values = new T[C1 - C0 + 1];
    }
    public bool IsValid(char c) => c >= C0 & c <= C1;

    /// <summary>
    /// No range check here: a character outside C0..C1 throws from the array index.
    /// </summary>
    public void SetValue(char c, T val) => Values[c - C0] = val;

    public bool TryGetValue(char c, out T? val)
    {
        if (c >= C0 & c <= C1)
        {
            val = Values[c - C0];
            return true;
        }
        else
        {
            val = default;
            return false;
        }
    }
}
