using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Zalsatra.Core.Io;

/// <summary>
/// Keeps the settings objects (ConfigurableItem) in step with the settings store: each item's
/// marked properties are read from, and written to, the store's section of the item, one key a
/// property (SettingAttribute). Items register themselves when they are made.
/// </summary>
public sealed class SyncService
{
	private readonly List<ConfigurableItem> items = new List<ConfigurableItem>();

	public SyncService()
	{
	}

	/// <summary>Registers an item once; a second call for the same item changes nothing.</summary>
	public void Upsert(ConfigurableItem item)
	{
		lock (this.items)
		{
			if (!this.items.Contains(item))
			{
				this.items.Add(item);
			}
		}
	}

	/// <summary>
	/// The store a context reads and writes: its projection; a context with a path and no
	/// projection gets a store on that path, kept as its projection; the program's settings store
	/// when no context is given or it has neither. Reads nothing.
	/// </summary>
	public IProjectFileService Begin(DocumentContext context)
	{
		if (context != null && context.GetProjection() == null && GPathCommonBase.IsValid(context.GetPath()))
		{
			IProjectFileService projection = ToolFactory.CreateDefaultTool();
			projection.SetProjectPath(context.GetPath());
			context.SetProjection(projection);
		}
		return context?.GetProjection() ?? SettingsManager.GetStore();
	}

	/// <summary>
	/// Writes every registered item that is marked modified (NotifyChanged) to the context's store
	/// (Begin) and reads the others from it. A write runs through writeOn when one is given
	/// (SyncInBackground: the UI thread), else here.
	/// </summary>
	public void Synchronize(DocumentContext context, System.Action<System.Action> writeOn = null)
	{
		IProjectFileService store = Begin(context);
		List<ConfigurableItem> snapshot;
		lock (this.items)
		{
			snapshot = new List<ConfigurableItem>(this.items);
		}
		foreach (ConfigurableItem item in snapshot)
		{
			if (item.IsModified())
			{
				(writeOn ?? (write => write()))(() => NotifyChanged(item, context));
			}
			else
			{
				ApplyProperties(context, store, item);
			}
		}
	}

	/// <summary>
	/// Synchronize on a worker thread; returns at once. The modified items are written on the UI
	/// thread, since a write runs the item's OnBeforeSave, whose listeners may touch the window
	/// (ReductionSettings raises ReductionsChanged, which refreshes ReductionToolbar).
	/// </summary>
	public void SyncInBackground(DocumentContext context)
	{
		Task.Run(() => Synchronize(context, AppHost.RunOnUiThread));
	}

	/// <summary>
	/// Writes a changed item to the context's store (Begin) and marks it unchanged.
	/// </summary>
	public void NotifyChanged(ConfigurableItem item, DocumentContext context)
	{
		IProjectFileService store = Begin(context);
		item.OnBeforeSave();
		string section = item.GetName();
		foreach (PropertyInfo property in item.GetConfigurableProperties())
		{
			SettingAttribute setting = property.GetCustomAttribute<SettingAttribute>();
			store.TryFindFile(null, setting.Key ?? property.Name, setting.Section ?? section, item.FormatPropertyValue(property));
		}
		item.SetModified(false);
	}

	/// <summary>
	/// Reads one item's marked properties from the store: the key of each property in the item's
	/// section (or the property's own section); a key not stored gives the property's default.
	/// </summary>
	public static void ApplyProperties(DocumentContext context, IProjectFileService store, ConfigurableItem item)
	{
		string section = item.GetName();
		foreach (PropertyInfo property in item.GetConfigurableProperties())
		{
			SettingAttribute setting = property.GetCustomAttribute<SettingAttribute>();
			string value = store.ResolvePath(null, setting.Key ?? property.Name, setting.Section ?? section);
			item.TrySetPropertyValue(property, string.IsNullOrEmpty(value) ? null : value, setting.Default);
		}
		item.OnAfterLoad();
	}
}
