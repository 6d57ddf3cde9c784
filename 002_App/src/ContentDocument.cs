/// <summary>
/// Holds one document's code group, a PluginLoader, together with its container, resolver, content
/// kind, sort index, progress handler and view options, each behind a plain get/set pair. The four
/// constructors differ only in how the PluginLoader is obtained: built around an entry list, taken
/// as given, built from a contents type and load mode, or built from a data source's contents type.
/// The content kind field is filled only by the loader constructor or by SetContentKind.
/// </summary>
public sealed class ContentDocument : DocumentBase {
	private ContentBox container;
	private DataTypeFilter resolver;
	private PluginLoader.LoadMode contentKind;
	private int sortIndex;
	private ProgressDialog handler;
	/// <summary>
	/// Starts as a new ViewOptions, so GetOptions returns null only after SetOptions(null).
	/// </summary>
	private ViewOptions options = new ViewOptions();
	/// <summary>
	/// A fresh PluginLoader receives the entries; the title and content kind keep their defaults.
	/// </summary>
	public ContentDocument(System.Collections.Generic.List<FieldDescriptor> entries) {
		this.SetCodeGroup(new PluginLoader());
		this.GetCodeGroup().SetEntries(entries);
	}
	/// <summary>
	/// Copies the loader's group name into the title and its mode into the content kind.
	/// </summary>
	public ContentDocument(PluginLoader loader) {
		this.SetCodeGroup(loader);
		this.SetTitle(loader.GetGroupName());
		this.SetContentKind(loader.GetMode());
	}
	public ContentDocument(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes contentsType, PluginLoader.LoadMode mode) {
		this.SetCodeGroup(new PluginLoader(contentsType, mode));
	}
	public ContentDocument(Zalsatra.Core.Data.DataSource.GDataSource source, PluginLoader.LoadMode mode) {
		// A null source is logged and the constructor returns early, so the document gets neither
		// a code group nor a data source.
		if (source == null) {
			Logger.Log(CacheDecoder.LookupString(1405642326));
			return;
		}
		this.SetCodeGroup(new PluginLoader(source.GetContentsType(), mode));
		this.SetDataSource(source);
	}
	public BindingDescriptor ToPlainView() {
		// The explicit cast passes a null view through as null and throws InvalidCastException
		// when the view is of any other type.
		return (BindingDescriptor)this.GetView();
	}
	public ViewOptions GetOptions() {
		return this.options;
	}
	public void SetOptions(ViewOptions value) {
		this.options = value;
	}
	public ContentBox GetContainer() {
		return this.container;
	}
	public void SetContainer(ContentBox value) {
		this.container = value;
	}
	public DataTypeFilter GetResolver() {
		return this.resolver;
	}
	public void SetResolver(DataTypeFilter value) {
		this.resolver = value;
	}
	public PluginLoader.LoadMode GetContentKind() {
		return this.contentKind;
	}
	public void SetContentKind(PluginLoader.LoadMode value) {
		this.contentKind = value;
	}
	public int GetSortIndex() {
		return this.sortIndex;
	}
	public void SetSortIndex(int value) {
		this.sortIndex = value;
	}
	public ProgressDialog GetHandler() {
		return this.handler;
	}
	public void SetHandler(ProgressDialog value) {
		this.handler = value;
	}
}
