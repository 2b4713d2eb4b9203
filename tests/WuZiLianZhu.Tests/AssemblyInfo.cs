using Xunit;

// The engine stand-in, PlayerPrefs and the game's singletons are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
