// The tests share one virtual reader, one printer stand-in and one display.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
