namespace midaLio
{
    /// <summary>
    /// The driver's licence check. The algorithm that tells a valid licence is not in the code base, so no licence
    /// can be verified here: every one is refused, and NanoleafAccount runs its one-hour trial.
    /// </summary>
    internal static class LicenceChecker
    {
        public static bool Check(string product, string secret, string licence, bool report)
        {
            if (report)
            {
                DebugLog.LogNotice("LicenceChecker", "Check", "{0}: no valid licence, trial mode", product);
            }
            return false;
        }
    }
}
