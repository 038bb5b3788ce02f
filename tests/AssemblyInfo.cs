using Xunit;

// Several tests set process-wide state (Console, the MEF container, the registry path), so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
