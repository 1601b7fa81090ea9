using Xunit;

namespace Tests
{
    /// <summary>Tests that raise the processor's program-stop event (every live wrapper reacts to it) run alone, after the others.</summary>
    [CollectionDefinition("ProgramStop", DisableParallelization = true)]
    public class ProgramStopCollection { }
}
