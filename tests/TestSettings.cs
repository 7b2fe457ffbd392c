using Xunit;

// The tests share process-wide state (the emulated device, Mono's native drawing and file
// layers), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
