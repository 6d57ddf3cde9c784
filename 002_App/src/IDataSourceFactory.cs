using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public interface IDataSourceFactory
{
	/// <summary>
	/// Creates, opens and closes data sources. The close methods report success through their bool
	/// result.
	/// </summary>
	GDataSource CreateDataSource(GDataSource.DataContentsTypes l, GDataSource.CreationFlags m);

	IDataSourceAccessor OpenAccessor(GDataSource l, AccessorOptions m);

	bool CloseAllSources();

	bool CloseSource(GDataSource l);

	void Unload(GDataSource l);

	/// <summary>
	/// Takes the views of the source out of the document area without closing them or the source.
	/// </summary>
	void DetachDataSource(GDataSource l);
}
