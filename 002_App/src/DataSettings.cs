using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

/// <summary>
/// The data source options of the user settings (ProjectSettings.GetDataSettings), as the data
/// source hub reads them: whether a point is looked up in every open coordinates source or only
/// in the current one (DataSourceManager.FeedMeasurement), and the template file that a new file of
/// each list type is copied from (DataSourceManager.GetNewFilePath); no template means the engine
/// creates an empty file; and whether new lists are kept in the plain file format instead of
/// SQLite (ContentFactory.CreateDefault).
/// </summary>
[Setting(Section = "DataSettings")]
public sealed class DataSettings : ConfigurableItem
{
    private bool searchAllSources;
    private bool useFileStorage;
    private GPathName coordsTemplatePath;
    private GPathName polarTemplatePath;
    private GPathName orthogonalTemplatePath;
    private GPathName levellingTemplatePath;

    [Setting(Key = "SearchAllSources")]
    public bool SearchAllSources
    {
        get { return searchAllSources; }
        set { searchAllSources = value; }
    }

    [Setting(Key = "UseFileStorage")]
    public bool UseFileStorage
    {
        get { return useFileStorage; }
        set { useFileStorage = value; }
    }

    [Setting(Key = "CoordsTemplatePath")]
    public GPathName CoordsTemplatePath
    {
        get { return coordsTemplatePath; }
        set { coordsTemplatePath = value; }
    }

    [Setting(Key = "PolarTemplatePath")]
    public GPathName PolarTemplatePath
    {
        get { return polarTemplatePath; }
        set { polarTemplatePath = value; }
    }

    [Setting(Key = "OrthogonalTemplatePath")]
    public GPathName OrthogonalTemplatePath
    {
        get { return orthogonalTemplatePath; }
        set { orthogonalTemplatePath = value; }
    }

    [Setting(Key = "LevellingTemplatePath")]
    public GPathName LevellingTemplatePath
    {
        get { return levellingTemplatePath; }
        set { levellingTemplatePath = value; }
    }

    /// <summary>
    /// The template of a contents type; null for a type that has none.
    /// </summary>
    public GPathName GetTemplatePath(GDataSource.DataContentsTypes contentsType)
    {
        switch (contentsType)
        {
            case GDataSource.DataContentsTypes.Coords:
                return coordsTemplatePath;
            case GDataSource.DataContentsTypes.Polar:
                return polarTemplatePath;
            case GDataSource.DataContentsTypes.Orthogonal:
                return orthogonalTemplatePath;
            case GDataSource.DataContentsTypes.Levelling:
                return levellingTemplatePath;
            default:
                return null;
        }
    }
}
