using Xunit;

// The worlds share the stand-in's static state (SystemAPI's current system, Input, UIManager): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
