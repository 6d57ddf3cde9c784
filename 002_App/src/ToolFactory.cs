public static class ToolFactory
{
	internal static IProjectFileService CreateDefaultTool()
	{
		// Each call returns a new ProjectFileService; no instance is shared between callers.
		return new ProjectFileService();
	}
}
