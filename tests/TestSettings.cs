using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// The parts keep process-wide state (the processor's static events, registries, fixed ports): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Tests.ProgramStopLast", "Tests")]

namespace Tests
{
    /// <summary>The program-stopping event ends the scheduler, AutoUpdate and others for the process, as on the processor,
    /// where it comes once: the one test that raises it runs last.</summary>
    public class ProgramStopLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
            => collections.OrderBy(c => c.DisplayName == "ProgramStop");
    }

    [CollectionDefinition("ProgramStop")]
    public class ProgramStopCollection { }
}
