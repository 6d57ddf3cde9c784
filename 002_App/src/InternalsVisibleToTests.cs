// The build file names Zalsatra.Tests as an InternalsVisibleTo item, but with
// GenerateAssemblyInfo off the SDK emits no attribute for it; this states it in the source.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Zalsatra.Tests")]
