using Xunit;

// The engine stand-in keeps one scene and one frame loop for the whole process, as Unity does,
// so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
