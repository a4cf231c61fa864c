using Xunit;

// IIS7Manager is driven through an environment variable and the console, and the SQL Server
// utility through process-wide singletons and the registry: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
