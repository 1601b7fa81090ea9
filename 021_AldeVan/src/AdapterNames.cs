namespace AldeVan
{
    /// <summary>The SIMPL socket adapter under the name the Dorrorel driver wrappers use (031, 032, 034).</summary>
    public class SimplDorrorelCommunicationsAdapter : SimplPelvaTro { }

    /// <summary>The SIMPL socket adapter under the name the DGI decoder wrapper uses (035).</summary>
    public class SimplDgiCommunicationsAdapter : SimplPelvaTro { }
}
