// The tests share one stand-in host (WINSTUB_DIR, registry), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
