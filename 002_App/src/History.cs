/// <summary>
/// The alignment editor's history, kept by ElementFactory beside its edit log and undo stack and
/// handed out by GetHistory(). Nothing reads a member of it.
/// </summary>
public sealed class History
{
	public History()
	{
	}
}
