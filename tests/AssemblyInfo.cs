using Xunit;

// The engine stand-in keeps one scene, one clock and one data folder for the whole process, as the engine does:
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
