// The game keeps static state per process: tests run one at a time, each in its own JogoIsolado.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
