// Tests share one database, one started site and Mono's process-wide configuration system: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
