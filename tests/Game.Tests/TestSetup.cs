using Xunit;

// The game keeps its state in statics and singletons, as Unity games do, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
