using Xunit;

// One game at a time: the harness redirects the process's stderr while a game runs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
