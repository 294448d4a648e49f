using Xunit;

// Windows Forms under Mono and the shared settings files don't take tests running side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
