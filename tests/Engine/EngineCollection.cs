using Xunit;

// The engine stand-in is one process-wide scene and clock (as in Unity), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
