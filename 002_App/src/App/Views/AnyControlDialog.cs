/// <summary>
/// Base of the program's dialog pages (DataSourceSelectionDialog) under the name their code gives it: a
/// PageBase, whose hooks these pages override.
/// </summary>
public abstract class AnyControlDialog : PageBase
{
}
