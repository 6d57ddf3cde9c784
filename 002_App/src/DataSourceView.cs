/*
 * Abstract base for views bound to one data source. The constructor stores the source and
 * subscribes to its change and contents-change notifications, which call back into SetCount and
 * RefreshStatus. SetCount keeps the selected index and pushes it to the document host.
 * BuildDescription composes a caption from the source's name, checker, count, frozen state and
 * check status. Most virtual members only log the view and return 0, false or null, so a subclass
 * must override each one it supports.
 */
using System;
using System.Text;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Daemons;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Base class of the views showing a data source.
/// </summary>
public abstract class DataSourceView : IDataViewHost, IDataSourceAccessor
{
    /// <summary>
    /// Data source.
    /// </summary>
    GDataSource _DataSource;

    /// <summary>
    /// Selected index.
    /// </summary>
    private int _SelectedIndex;

    /// <summary>
    /// The value formatter.
    /// </summary>
    ValueFormatter _DisplayFormat;

    #region Abstract methods
    public abstract void OnMessage(TableLayout layout);

    public abstract void OpenSourceDialog();

    public abstract int GetItemCount();
    #endregion

    /// <summary>
    /// DataSourceView constructor.
    /// </summary>
    public DataSourceView(GDataSource ds)
    {
        // The source must be stored before subscribing, because both subscriptions pass
        // GetDataSource() as the source to listen to.
        SetDataSource(ds);

        EventBus.Subscribe(
            NotificationKind.DataSourceChanged,
            this,
            GetDataSource(),
            new EventHandler<ChangeArgs>(OnDataSourceChanged),
            0);

        EventBus.Subscribe(
            NotificationKind.DataSourceContentsChanged,
            this,
            GetDataSource(),
            new EventHandler<ChangeArgs>(OnDataSourceContentsChanged),
            0);
    }
    #region Properties
    [System.Runtime.CompilerServices.SpecialName]
    public GDataSource GetDataSource()
    {
        return _DataSource;
    }

    public void SetDataSource(GDataSource value)
    {
        _DataSource = value;
    }


    [System.Runtime.CompilerServices.SpecialName]
    public virtual ContentsDescriptor GetContents()
    {
        return null;
    }

    /// <summary>
    /// The default formatter is created on first use only. A formatter given through
    /// SetDisplayFormat is kept, and setting null makes the next call create a new default.
    /// </summary>
    public ValueFormatter GetDisplayFormat()
    {
        if (_DisplayFormat == null)
        {
            _DisplayFormat = GeometryFactory.CreateFormatter();
        }
        return _DisplayFormat;
    }

    public void SetDisplayFormat(ValueFormatter value)
    {
        _DisplayFormat = value;
    }
    #endregion
    public void Subscribe()
    {
        EventBus.Unsubscribe(this);
    }

    /// <summary>
    /// Data source changed message received.
    /// </summary>
    public void OnDataSourceChanged(object _, ChangeArgs __)
    {
        // Passing -1 keeps the stored selection and only sends it to the host again.
        SetCount(-1);
    }


    #region Message call back methods
    /// <summary>
    /// Negative values leave _SelectedIndex unchanged, and 0 or more is stored first. The host is
    /// told the stored index either way. For example, SetCount(3) stores and sends 3, and a later
    /// SetCount() sends 3 again.
    /// </summary>
    public void SetCount(int selectedIndex = -1)
    {
        if (selectedIndex >= 0)
            _SelectedIndex = selectedIndex;

        DocumentManager.GetHost().SetIndex(this, _SelectedIndex);
    }

    /// <summary>
    /// DataSourceContents changed message received.
    /// </summary>
    public void OnDataSourceContentsChanged(object _, ChangeArgs __)
    {
        // Delegates to RefreshStatus, so a subclass reacts to both contents changes and
        // OnDataChanged by overriding that one method.
        RefreshStatus();
    }

    /// <summary>
    /// This and the defaults below log and return a neutral value. Callers get 0, false or null
    /// until a subclass overrides them.
    /// </summary>
    public virtual long CountItems(DataScope scope)
    {
        Logger.Log(CacheDecoder.LookupString(1405749220), scope, null, Logger.LogOptions.None);

        return (0);
    }

    public virtual bool CanImport(ImportOptions3 __)
    {
        Logger.LogObject(this);

        return false;
    }

    public virtual void Reset()
    {
        Logger.LogObject(this);
    }

    public virtual void PreparePrint()
    {
        Logger.LogObject(this);
    }

    public virtual void OnDataChanged()
    {
        RefreshStatus();
    }
    #endregion
    public string WrapLabel(string name)
    {
        // Encloses the name between two fixed strings. BuildDescription uses it for the frozen
        // label.
        return CacheDecoder.LookupString(1405714147) + name + CacheDecoder.LookupString(1405708516);
    }

    public string BuildDescription(int count)
    {
        // Starts from the file name alone. Then it appends the checker name in parentheses when a
        // checker is active, the count only when it is above zero, and the frozen label.
        StringBuilder name = new StringBuilder(GetDataSource().FormatName(GDataSource.IdentFlags.FileNameOnly));

        if (GetDataSource().HasActiveChecker())
        {
            name.Append(CacheDecoder.LookupString(1405696793));
            name.Append(GetDataSource().GetChecker().GetName());
            name.Append(')');
        }

        if (count > 0)
        {
            name.Append(CacheDecoder.LookupString(1405730553));
            name.Append(count.ToString());
        }

        if (GetDataSource().IsFrozen())
        {
            name.Append(WrapLabel(App.Views.LocalizedStrings3.GetText38()));
        }

        // Status prefixes are inserted at position 0 after everything else is appended, so they
        // appear before the file name. Statuses other than unchecked or error add no prefix.
        if (AppState.DisabledFeatures.Enabled && AppState.DisabledFeatures.IsFeatureOne())
        {
            if (GetDataSource().GetStatus() == Watchdog.CheckStatus.Unchecked)
            {
                name.Insert(0, CacheDecoder.LookupString(1405749205));
            }
            else if (GetDataSource().GetStatus() == Watchdog.CheckStatus.CheckedError)
            {
                name.Insert(0, CacheDecoder.LookupString(1405749038));
            }
        }

        return name.ToString();
    }

    /// <summary>
    /// Update GUI contents with current data
    /// </summary>
    public virtual void RefreshStatus()
    {
        Logger.LogObject(this);
    }

    public virtual void SetStorageIndex(StorageIndex index)
    {
        Logger.LogObject(this);
    }

    public virtual long CountRecords()
    {
        Logger.LogObject(this);

        return (0);
    }

    public virtual object CreateCursorObject(CursorIndex index)
    {
        Logger.LogObject(this);

        return null;
    }

    public virtual void HandleChange(object what, ChangeArgs2 windowType = ChangeArgs2.ChildDialog)
    {
        Logger.LogObject(this);
    }

    public virtual bool Print(System.Drawing.Printing.PrinterSettings printerSettings)
    {
        Logger.LogObject(this);

        return (false);
    }
}
