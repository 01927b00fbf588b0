using Xunit;

// Engine and settings state is global: run the test classes one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
