/*
 * Picks a concrete IDataSourceAccess implementation for a requested kind of content.
 * CreateForContents tests the content flags in a fixed order: list class, then an exact Project
 * match, then text class. For list content it also reads the storage format flags, and falls back
 * to CreateDefault, which follows the user's data settings.
 */
using Zalsatra.Core.BaseTypes;
using static Zalsatra.Core.Data.DataSource.GDataSource;
using static Zalsatra.Core.BaseTypes.GDataObject;

internal static class ContentFactory
{
    public static IDataSourceAccess CreateDefault()
    {
        if (AppHost.GetUserSettings().GetDataSettings().UseFileStorage)
            return new DataSourceFileWriter();

        return new SqliteDataStore();
    }

    [Marker(2)]
    public static IDataSourceAccess CreateForContents(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes vt, Zalsatra.Core.Data.DataSource.GDataSource.StorageFormat ver161Window)
    {
        if ((vt & Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.ListClass) != 0)
        {
            // The low array format is tested first, so a value carrying both format bits gets the
            // file writer.
            if ((ver161Window & StorageFormat.LowArrayVer1) != 0)
                return new DataSourceFileWriter();
            else if ((ver161Window & StorageFormat.HighMutableVer2) != 0)
                return new SqliteDataStore();
            else return CreateDefault();
        }
        else if (vt == Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Project)
            return new FileDataSource();
        else if ((vt & Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.TextClass) != 0)
            return new TextContentHandler();
        else {
            // An unmatched content kind is logged and yields null, so callers must check the
            // result.
            Logger.Log(CacheDecoder.LookupString(1405730325));
            return null;
        }
    }
}
