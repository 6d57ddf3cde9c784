using Zalsatra.Core.Data.DataSource;

/// <summary>
/// The view of a text data source (TextDataSource), as DocumentManager opens it: its lines are
/// shown in the source's text editor, like a report's (DataSourceController).
/// </summary>
public sealed class TextDocument : DataSourceBase
{
    /// <summary>
    /// The options argument is accepted but not used, as for the report view.
    /// </summary>
    public TextDocument (GDataSource dataSource, AccessorOptions? options = null)
        : base (dataSource)
    {}
}
