/// <summary>
/// Pairs a kind number with a path. IsLoadable is true only when the kind equals GlobalState's
/// StakeOutKind and PrinterHelper.HasPermission accepts the path. Any exception thrown during that
/// check yields false.
/// </summary>
internal sealed class FileEntry
{
    private int kind;
    private string path;

    public int GetKind()
    {
        return kind;
    }

    public void SetKind(int value)
    {
        kind = value;
    }

    public string GetPath()
    {
        return path;
    }

    public void SetPath(string value)
    {
        path = value;
    }

    public bool IsTargetKind()
    {
        return (GetKind() == GlobalState.Instance.StakeOutKind);
    }

    public bool IsLoadable()
    {
        try {
            if (IsTargetKind()) {
                return PrinterHelper.HasPermission(GetPath(), SearchMode.None);
            } else
                return false;
        } catch {
            return false;
        }
    }
}
