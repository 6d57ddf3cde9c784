public static class ToolFactory
{
	internal static IProjectFileService CreateDefaultTool()
	{
		// Each call returns a new RegistryStore; no instance is shared between callers.
		return new RegistryStore();
	}
}
