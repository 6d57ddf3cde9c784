/*
 * Holds two GDataSource references, primary and secondary, with plain getters and setters. Both
 * start null, and nothing links or checks one against the other.
 */
using Zalsatra.Core.Data.DataSource;

public sealed class DataSourcePair
{
    private GDataSource m_primary;
    private GDataSource m_secondary;

    public DataSourcePair()
    {
    }

    public GDataSource GetPrimary()
    {
        return m_primary;
    }

    public void SetPrimary(GDataSource value)
    {
        m_primary = value;
    }

    public GDataSource GetSecondary()
    {
        return m_secondary;
    }

    public void SetSecondary(GDataSource value)
    {
        m_secondary = value;
    }
}
