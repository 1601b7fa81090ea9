namespace TalraTix;

public static class Sig2Helpers
{
    /// <summary>
    /// Type codes of the packed SIMPL+ gate word (bits 28-29, see GetSigSP32): D, A, S, U32.
    /// </summary>
    public static class Str3
    {
        public const ushort dasuD = 0, dasuA = 1, dasuS = 2, dasuU32 = 3;
    }
}
