using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

/// <summary>
/// The progress of a long job. Made with a kind (or with a caption and the file worked on, which
/// asks for the dialog box), it drives the progress view that ViewFactory2 makes for that kind;
/// made for a document, it is the plain session itself and only keeps the state. The job sets a
/// range and steps through it; a data source cursor gives the range (its count) and the position
/// (its index). Disposing it closes the view.
/// </summary>
public sealed class ProgressDialog : IStorageSession
{
    public enum DialogKind
    {
        DialogBox,
        StatusBar,
    }

    private readonly IStorageSession view;
    private readonly DocumentHandle document;
    private long minimum;
    private long maximum;
    private long position;
    private string title;
    private string fileName;
    private string key;
    private StatusTypes.StatusKind statusKind;
    private bool readOnly;
    private bool cancellable = true;
    private bool open = true;

    public ProgressDialog(DialogKind kind)
    {
        view = ViewFactory2.Create(kind);
    }

    public ProgressDialog(DocumentHandle document)
    {
        this.document = document;
    }

    public ProgressDialog(string caption, string path) : this(DialogKind.DialogBox)
    {
        SetTitle(caption);
        SetFileName(path);
    }

    public ProgressDialog(string caption, GPathName path) : this(caption, path?.ToString())
    {
    }

    public long GetPosition() => position;

    public void SetPosition(long value)
    {
        position = value;
        view?.SetPosition(value);
    }

    public void SetTitle(string value)
    {
        title = value;
        view?.SetTitle(value);
    }

    public void SetCaption(string value)
    {
        SetTitle(value);
    }

    public void SetFileName(string value)
    {
        fileName = value;
        view?.SetFileName(value);
    }

    public bool IsOpen() => open;

    public void SetReadOnly(bool value)
    {
        readOnly = value;
        view?.SetReadOnly(value);
    }

    public bool IsUpgraded() => view != null && view.IsUpgraded();

    public void SetRange(long min, long max)
    {
        minimum = min;
        maximum = max;
        view?.SetRange(min, max);
    }

    public void SetMaximum(long max)
    {
        SetRange(0, max);
    }

    public void SetValue(long value)
    {
        SetPosition(value);
    }

    public void Step()
    {
        SetPosition(position + 1);
    }

    /// <summary>
    /// The range runs over the items that the cursor walks.
    /// </summary>
    public void SetCursor(GDataSourceCursor cursor)
    {
        SetRange(0, cursor.GetCount());
    }

    /// <summary>
    /// The position is the cursor's current index.
    /// </summary>
    public void Step(GDataSourceCursor cursor)
    {
        SetPosition(cursor.GetCursorIndex().GetIndex());
    }

    public void SetKey(string value)
    {
        key = value;
        view?.SetKey(value);
    }

    public void SetStatusKind(StatusTypes.StatusKind kind)
    {
        statusKind = kind;
        view?.SetStatusKind(kind);
    }

    /// <summary>
    /// The dialog box shows a bar without range while the length of the step is not known.
    /// </summary>
    public void SetIndeterminate(bool value)
    {
        (view as ProgressController)?.SetIndeterminate(value);
    }

    public void SetCancellable(bool value)
    {
        cancellable = value;
    }

    /// <summary>
    /// The view reports a cancel (the dialog box when it is closed), and only while the job allows it.
    /// </summary>
    public bool IsCancelled()
    {
        return cancellable && view != null && view.IsUpgraded();
    }

    public void Flush()
    {
        view?.Flush();
    }

    public void Dispose()
    {
        if (open)
        {
            open = false;
            view?.Flush();
            view?.Dispose();
        }
    }
}
