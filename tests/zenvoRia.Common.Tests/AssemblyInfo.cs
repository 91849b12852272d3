using Xunit;

// The launcher tests start and kill connector processes by name, and share environment settings.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
