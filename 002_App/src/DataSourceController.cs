/*
 * Exposes a GDataSource through DataSourceBase by handing it to the base constructor.
 */
using Zalsatra.Core.Data.DataSource;

public sealed class DataSourceController : DataSourceBase
{
    public DataSourceController (GDataSource dataSource, AccessorOptions? options = null)
        : base (dataSource)
    {}
}
