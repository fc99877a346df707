// The app keeps its state in statics (IoC container, main looper), as one process on a phone does.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
