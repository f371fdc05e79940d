using Xunit;

// The viewer's tests build Windows Forms controls: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
