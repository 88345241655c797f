using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: System.Reflection.AssemblyDescription("Tests of the LineCounter program.")]
