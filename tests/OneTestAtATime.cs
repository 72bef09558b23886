using Xunit;

// Every test assembly runs one test at a time: the programs keep their settings, singletons and
// WinForms message loop once per process, and under Mono, test classes started side by side now and
// then failed to compile a method ("Method has zero rva") or crashed the test host.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
