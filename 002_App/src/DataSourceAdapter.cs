/*
 * Provides a data source that keeps its own list of entries, each pairing accessor options with a
 * key made of contents type and file path. To the base class it reports itself as unavailable, not
 * ready and holding zero items. Adding and removing entries raises DataSourceContentsChanged on
 * the shared EventBus with this adapter as sender, and adding skips any path already listed.
 * Settings are built lazily over the adapter's SyncService, and CreateContext wraps a PluginLoader
 * shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;
using Zalsatra.Core.Data.DataSource;


public sealed class DataSourceAdapter: GDataSource
{
    private Settings m_settings;
    /// <summary>
    /// Static, so every instance shares it. It is built again when CreateContext asks for another
    /// storageType.
    /// </summary>
    private static PluginLoader m_actions;
    /// <summary>
    /// Backing source handed to Settings when GetSettings first creates it.
    /// </summary>
    internal SyncService m_dbSettings = new SyncService();
    /// <summary>
    /// One entry; both parts start as new objects, so the getters return null only after a setter
    /// was given null.
    /// </summary>
    public sealed class DataItem
    {
        private AccessorOptions m_dataObject = new AccessorOptions();
        private DataKey m_location = new DataKey();
        public DataItem() { }

        public AccessorOptions GetDataObject() { return m_dataObject; }
        public void SetDataObject(AccessorOptions f) { m_dataObject = f; }

        public DataKey GetLocation() { return m_location; }
        public void SetLocation(DataKey f) { m_location = f; }
    }
    /// <summary>
    /// Insertion order is kept; AddEntry stops a second entry with an equal path from being added.
    /// </summary>
    private readonly List<DataItem> m_entries = new List<DataItem>();
    public DataSourceAdapter()
    {
        // The handler does nothing. Tag and state are both this adapter, and delay 0 means
        // synchronous calls. It therefore runs only for reloads raised by this adapter or with a
        // null sender, and Unsubscribe(this) removes it.
        System.EventHandler<ChangeArgs> onAnyDataSourceChanged = (object l, ChangeArgs m) =>
        {

        };
        EventBus.Subscribe(NotificationKind.DataSourceReloadNeeded, this, this, onAnyDataSourceChanged, 0);
    }
    /// <summary>
    /// Creates Settings on the first call and returns that same object afterwards.
    /// </summary>
    public Settings GetSettings()
    {
        if (m_settings == null)
            m_settings = new Settings(m_dbSettings);
        return m_settings;
    }
    /// <summary>
    /// Falls back to an empty PathName when the path is not valid.
    /// </summary>
    public PathName GetResolvedPath()
    {
        if (GPathCommonBase.IsValid(GetPath()))
            return GetPath().ToPathName();
        return new PathName();
    }

    public override bool IsAvailable() { return false; }
    public override bool IsReady() { return false; }
    public override void Reset()
    {
        GetOwner().Reset();
    }
    public override ContentDocument CreateContext(PluginLoader.LoadMode storageType)
    {
        if (m_actions == null || m_actions.GetMode() != storageType)
        {
            m_actions = new PluginLoader(GetContentsType(), storageType);
        }
        return new ContentDocument(m_actions);
    }
    /// <summary>
    /// Raises the contents-changed notification with this adapter as sender, the same event
    /// AddEntry and RemoveEntry raise.
    /// </summary>
    public void RaiseContentsChanged(string name)
    {
        EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
    }
    public override int CountItems(DataScope mode = DataScope.All) { return 0; }
    /// <summary>
    /// Logs this adapter and reports no attributes for any index.
    /// </summary>
    protected override DataObjectAttributes GetAttributes(StorageIndex s)
    {
        Logger.LogObject(this);
        return DataObjectAttributes.None;
    }
    public override void SetTemporaryAttributes(StorageIndex s, DataObjectTemporaryAttributes attr, bool? show)
    {
        Logger.LogObject(this);
    }
    public List<DataItem> GetEntries() { return m_entries; }

    /// <summary>
    /// Returns false for a null source, and for an unnamed one after showing an error. An already
    /// listed path returns true without adding. Otherwise a new entry copies the source's contents
    /// type and path and goes through AddEntry.
    /// </summary>
    public bool AddDataSource(GDataSource ds)
    {
        if (ds == null)
        {
            return false;
        }
        if (ds.IsUnnamed())
        {
            AppHost.ShowErrorMessage(LogLevel3.Default, MessageResources2.DataSourceUnavailable(), null, null, MessageOptions.None);
            return false;
        }

        if (FindEntry(ds.GetPath()) != null)
        {
            return true;
        }
        DataItem item = new DataItem();
        item.GetLocation().SetContentsType(ds.GetContentsType());
        item.GetLocation().SetFilePath(ds.GetPath());
        return AddEntry(item);
    }

    /// <summary>
    /// A duplicate path returns true with no event; only a real addition raises contents-changed,
    /// and the result is true in every case.
    /// </summary>
    public bool AddEntry(DataItem ds) { 
        if (FindEntry(ds.GetLocation().GetFilePath()) != null)
        {
            return true;
        }
        GetEntries().Add(ds);
        EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
        return true; 
    }

    /// <summary>
    /// Raises contents-changed and returns true even when the item was not in the list.
    /// </summary>
    public bool RemoveEntry(DataItem ds)
    {
        GetEntries().Remove(ds);
        EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
        return true;
    }

    /// <summary>
    /// Linear scan comparing each entry's file path with name through the GPathName equality
    /// operator; returns the first match, or null when none matches.
    /// </summary>
    public DataItem FindEntry(GPathName name) { 
        GPathName currentName = name;
        GPathName newPathName;
        IEnumerator<DataItem> enumerator = GetEntries().GetEnumerator();
        while (enumerator.MoveNext())
        {
            DataItem item = enumerator.Current;
            newPathName = item.GetLocation().GetFilePath();
            if (newPathName == currentName)
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// Accepts any configuration without reading it.
    /// </summary>
    public override bool SetConfig(ContentDocument config)
    {
        return true;
    }

    /// <summary>
    /// Settings group holding three title strings; each property only stores and returns its
    /// backing field, and the Setting attributes give their names.
    /// </summary>
    [Setting(Category = "Settings", Kind = SettingAttribute.AttributeKind.Group)]
    public sealed class Settings : ConfigurableItem
    {
        private string m_crdTitle;
        private string m_measTitle;
        private string m_protocolTitle;
        public Settings(SyncService src) : base(src) { }

        [Setting(Name = "CrdTitle")]
        public string CrdTitle
        {
            get
            {
                return this.m_crdTitle;
            }
            set
            {
                this.m_crdTitle = value;
            }
        }
        [Setting(Name = "MeasTitle")]
        public string MeasTitle
        {
            get
            {
                return this.m_measTitle;
            }
            set
            {
                this.m_measTitle = value;
            }
        }
        [Setting(Name = "ProtocolTitle")]
        public string ProtocolTitle
        {
            get
            {
                return this.m_protocolTitle;
            }
            set
            {
                this.m_protocolTitle = value;
            }
        }
    }
}
