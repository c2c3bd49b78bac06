using Xunit;

// The game and the engine stand-in keep their state in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
