using System.Windows;
using System.Windows.Controls;

/// <summary>
/// A document window placed in the engine's document area: its pane (GetChild, GetContentWindow;
/// the view's control is its content) and the control the view registered as its own
/// (SetChildReference, as DataSourceTreeView.BuildContent does with its tree).
/// </summary>
public sealed class DockedWindow : WindowInfo
{
    private readonly DocumentPane pane = new DocumentPane();
    private object childReference;
    private int count;

    public DockedWindow(IDataSourceAccessor accessor, AccessorOptions options)
        : base(accessor, options)
    {
    }

    public DocumentPane GetChild()
    {
        return this.pane;
    }

    public ContentControl GetContentWindow()
    {
        return this.pane;
    }

    /// <summary>The count the caption shows (WindowManagerBase.SetIndex).</summary>
    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        this.count = value;
    }

    public object GetChildReference()
    {
        return this.childReference;
    }

    public void SetChildReference(object value)
    {
        this.childReference = value;
    }

    /// <summary>
    /// The pane of a document window: a captioned frame in the engine's document area, placed at
    /// Position (its left and top edges in that area).
    /// </summary>
    public sealed class DocumentPane : GroupBox
    {
        public Point Position
        {
            get { return new Point(Canvas.GetLeft(this), Canvas.GetTop(this)); }
            set
            {
                Canvas.SetLeft(this, value.X);
                Canvas.SetTop(this, value.Y);
            }
        }
    }
}
