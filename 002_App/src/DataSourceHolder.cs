/*
 * Wraps one optional GDataSource; ToString shows its display name, or the unspecified-model text
 * when none is set.
 */
using Zalsatra.Core.Data.DataSource;

internal sealed class DataSourceHolder
{
	private GDataSource m_DataSource;

	public GDataSource GetDataSource() => m_DataSource;

	public void SetDataSource(GDataSource ds) => m_DataSource = ds;

	public override string ToString() => GetDataSource() == null ? Strings.UnspecifiedModel() : GetDataSource()!.GetDisplayName();
}
