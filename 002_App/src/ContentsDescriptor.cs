using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Describes what of a data source's contents is shown and stored: the base of the per-type
/// visibility filter (DataTypeFilter) that a source and its views carry.
/// </summary>
public abstract class ContentsDescriptor
{
	private readonly GDataSource.DataContentsTypes contentsType;

	protected ContentsDescriptor(GDataSource.DataContentsTypes contentsType)
	{
		this.contentsType = contentsType;
	}

	public GDataSource.DataContentsTypes GetContentsType()
	{
		return this.contentsType;
	}
}
