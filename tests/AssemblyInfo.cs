using Xunit;

// Windows, GL contexts and message boxes belong to the thread that made them: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
