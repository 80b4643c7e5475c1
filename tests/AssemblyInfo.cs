// The tests time real threads, timers and sockets; run one class at a time so they do not starve
// each other of threads.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
