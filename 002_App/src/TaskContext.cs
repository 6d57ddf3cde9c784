/// <summary>
/// Bundles one TaskParameters and one LayoutSettings, each created with the context.
/// </summary>
internal sealed class TaskContext
{
	internal TaskParameters taskParameters = new TaskParameters();
	internal LayoutSettings layoutSettings = new LayoutSettings();
}
