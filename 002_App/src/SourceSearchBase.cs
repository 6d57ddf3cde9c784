using Zalsatra.Core.Data.DataSource;

/// <summary>
/// A tool that works through the points of a data source: the primary source it reads, and for
/// tools that compare or copy, a secondary source.
/// </summary>
public abstract class SourceSearchBase : DrawingElement
{
    private GDataSource primarySource;
    private GDataSource secondarySource;
    private GDataSourceCursor.SearchFlags searchFlags;

    protected SourceSearchBase()
    {
    }

    public GDataSource GetPrimarySource()
    {
        return primarySource;
    }

    public void SetPrimarySource(GDataSource value)
    {
        primarySource = value;
    }

    public GDataSource GetSecondarySource()
    {
        return secondarySource;
    }

    public void SetSecondarySource(GDataSource value)
    {
        secondarySource = value;
    }

    /// <summary>
    /// Which records the tool's cursors visit (for example only the selected ones).
    /// </summary>
    public GDataSourceCursor.SearchFlags GetSearchFlags()
    {
        return searchFlags;
    }

    public void SetSearchFlags(GDataSourceCursor.SearchFlags value)
    {
        searchFlags = value;
    }
}
