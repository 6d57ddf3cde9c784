/// <summary>
/// An open document window of the window engine (WindowManagerBase.OpenWindows, FindView): the
/// view it shows and the options it was opened with (GetEntry).
/// </summary>
public class WindowInfo
{
    private readonly IDataSourceAccessor accessor;
    private AccessorOptions options;

    public WindowInfo(IDataSourceAccessor accessor, AccessorOptions options)
    {
        this.accessor = accessor;
        this.options = options;
    }

    public IDataSourceAccessor GetAccessor()
    {
        return this.accessor;
    }

    public AccessorOptions GetOptions()
    {
        return this.options;
    }

    public void SetOptions(AccessorOptions value)
    {
        this.options = value;
    }
}
