using Zalsatra.Core.Data.DataSource;

/// <summary>
/// What an import or export works on (DocumentState, ViewContext): the data source, the progress
/// window that shows how far it got, the recorder its messages go to, and the root element the
/// elements of the run (cache file, checks) hang under.
/// </summary>
public abstract class ViewBase3
{
    private GDataSource dataSource;
    private ProgressDialog progress;
    private PointRecorder recorder;
    private readonly DrawingElement rootElement = new DrawingElement();

    protected ViewBase3()
    {
    }

    public GDataSource GetDataSource()
    {
        return dataSource;
    }

    public void SetDataSource(GDataSource value)
    {
        dataSource = value;
    }

    public ProgressDialog GetProgress()
    {
        return progress;
    }

    public void SetProgress(ProgressDialog value)
    {
        progress = value;
    }

    public PointRecorder GetRecorder()
    {
        return recorder;
    }

    public void SetRecorder(PointRecorder value)
    {
        recorder = value;
    }

    public DrawingElement GetRootElement()
    {
        return rootElement;
    }
}
