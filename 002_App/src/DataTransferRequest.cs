/*
 * Carries one GDataSource, null until SetDataSource stores one, which GetDataSource then returns.
 */
using Zalsatra.Core.Data.DataSource;

public sealed class DataTransferRequest
{
    private GDataSource dataSource;

    public DataTransferRequest()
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
}
