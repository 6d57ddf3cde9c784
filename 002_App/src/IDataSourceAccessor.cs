using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public interface IDataSourceAccessor
{
	GDataSource GetDataSource();

	ContentsDescriptor GetContents();

	/// <summary>
	/// SetStorageIndex, SetCount and HandleChange update what this accessor points at and react to
	/// source changes.
	/// </summary>
	void SetStorageIndex(StorageIndex l);

	void SetCount(int l);

	void HandleChange(object l, ChangeArgs2 m);

	/// <summary>
	/// Counts the items that fall within the given DataScope.
	/// </summary>
	long CountItems(DataScope l);

	bool CanImport(ImportOptions3 l);

	void Reset();
}
