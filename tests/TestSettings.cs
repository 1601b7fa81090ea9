// The parts keep process-wide state (the processor's static events, registries, fixed ports): tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
