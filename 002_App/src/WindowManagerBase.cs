/*
 * Defines the shared base for a window engine, plus two plain holders: NumberingContext keeps the
 * settings of a numbering source, and ViewBinding ties a model, host, view and controller
 * together. WindowManagerBase leaves view handling, arranging and disposal abstract, and builds
 * concrete helpers on FindView and GetEntry: sizing or filling the docked window found for an
 * accessor, turning an entry into text, and resolving stored entries back into options. SaveLayout
 * and RestoreLayout round-trip the main window's position, size and state through one settings
 * value.
 */
using Zalsatra.Core.BaseTypes;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// The prefix, number and point-code fields start as fresh instances, so their getters return
/// non-null until a setter stores null; isEnabled starts false and source starts null.
/// </summary>
public sealed class NumberingContext
{
    private StationCalculator.ObjectHandle source;
    private bool isEnabled;
    private GNumPrefix primaryPrefix = new GNumPrefix();
    private GNum number = new GNum();
    private GNumPrefix secondaryPrefix = new GNumPrefix();
    private GPntCode pointCode = new GPntCode();

    public StationCalculator.ObjectHandle GetSource()
    {
        return source;
    }

    public void SetSource(StationCalculator.ObjectHandle l)
    {
        source = l;
    }

    public GNumPrefix GetPrimaryPrefix()
    {
        return primaryPrefix;
    }

    public void SetPrimaryPrefix(GNumPrefix l)
    {
        primaryPrefix = l;
    }

    public GNum GetNumber()
    {
        return number;
    }

    public void SetNumber(GNum l)
    {
        number = l;
    }

    public GNumPrefix GetSecondaryPrefix()
    {
        return secondaryPrefix;
    }

    public void SetSecondaryPrefix(GNumPrefix l)
    {
        secondaryPrefix = l;
    }

    public GPntCode GetPointCode()
    {
        return pointCode;
    }

    public void SetPointCode(GPntCode l)
    {
        pointCode = l;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public void SetIsEnabled(bool l)
    {
        isEnabled = l;
    }
}

/// <summary>
/// Every field is null until set, and the host accessors are internal to the assembly.
/// </summary>
public sealed class ViewBinding
{
    private ProjectModel model;
    private ControlGroup host;
    private UIElement view;
    private CoordinateContext controller;

    public ProjectModel GetModel()
    {
        return model;
    }

    public void SetModel(ProjectModel l)
    {
        model = l;
    }

    internal ControlGroup GetHost()
    {
        return host;
    }

    internal void SetHost(ControlGroup l)
    {
        host = l;
    }

    public UIElement GetView()
    {
        return view;
    }

    public void SetView(UIElement l)
    {
        view = l;
    }

    public CoordinateContext GetController()
    {
        return controller;
    }

    public void SetController(CoordinateContext l)
    {
        controller = l;
    }
}

public abstract class WindowManagerBase : IFieldValidator, IDisposable
{
    /// <summary>
    /// Looked up once from CacheDecoder when the type is initialized; MessageFormat keys
    /// TryShowMessage, LayoutSection names the settings section for the layout, and DefaultCaption
    /// is both the message caption and the layout value's name.
    /// </summary>
    internal static readonly string DefaultCaption = CacheDecoder.LookupString(1405689008);
    internal static readonly string MessageFormat = CacheDecoder.LookupString(1405767746);
    internal static readonly string LayoutSection = CacheDecoder.LookupString(1405749817);
    /// <summary>
    /// ActivationKey is public and not readonly, so any code can replace it; OpenWindows is one
    /// list shared by every engine instance.
    /// </summary>
    public static string ActivationKey = CacheDecoder.LookupString(1405749771);
    public static List<WindowInfo> OpenWindows = new List<WindowInfo>();

    public MenuContext layout = new MenuContext();

    /// <summary>
    /// The concrete helpers below rely on FindView and GetEntry from the derived engine.
    /// </summary>
    public abstract void ShowInGrid(Grid grid);
    public abstract void SetContent(DataSourceView view, AccessorOptions options);
    public abstract void Activate(DataSourceView view);
    public abstract void Close(DataSourceView view);
    public abstract void SetIndex(DataSourceView view, int index);
    public abstract void Redraw(IDataSourceAccessor accessor);
    public abstract void Remove(DataSourceView view);
    public abstract bool IsAllowed(IProjectFileService p0 = null);
    public abstract bool CanApply(LookupMode p0 = LookupMode.HotSpot, IProjectFileService p1 = null, AccessorOptions p2 = null);
    public abstract AccessorOptions GetEntry(DataSourceView p0);
    public abstract WindowInfo FindView(IDataSourceAccessor p0);
    public abstract void Dispose();
    /// <summary>
    /// Takes one of the ArrangeMode values declared at the end of this class.
    /// </summary>
    public abstract void Arrange(ArrangeMode p0);
    /// <summary>
    /// Saves the engine's window state (the main window calls it on closing): the main window's
    /// layout, which RestoreLayout reads back when the window is loaded; after Reset layout it stays
    /// cleared, so the next start restores none.
    /// </summary>
    public virtual void SaveState()
    {
        if (!AppHost.GetUserSettings().GetLayoutSettings().IsReset())
        {
            SaveLayout();
        }
    }
    /// <summary>Releases the engine's hold on a view; null releases every view (the main window, on closing with a stored session).</summary>
    public abstract void Release(DataSourceView p0);
    protected WindowManagerBase()
    {
    }

    public bool IsValidValue(IDataSourceAccessor accessor, string codeMark)
    {
        // When FindView finds nothing, or a window that is not a DockedWindow, the method logs and
        // returns false without touching any text.
        DockedWindow dockedWindow = FindView(accessor) as DockedWindow;
        if (dockedWindow == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405749780));
            return false;
        }
        // Blocks the calling thread for half a second before writing codeMark into the docked
        // window's child.
        System.Threading.Thread.Sleep(500);
        DisplayProvider.SetText(dockedWindow.GetChild(), codeMark);

        return true;
    }

    public void SetValidation(IDataSourceAccessor accessor, IValidatable.WindowFlags mode = default)
    {
        // A missing or non-docked window is logged and leaves every size unchanged.
        DockedWindow dockedWindow = FindView(accessor) as DockedWindow;
        if (dockedWindow == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405749875));
            return;
        }
        // The two flags are tested independently: Compact picks width 600 over 800, Change picks
        // height 500 over 250, so the default mode gives 800 by 250 and both flags together give
        // 600 by 500.
        dockedWindow.GetChild().Position = new System.Windows.Point(10, 10);
        if ((mode & IValidatable.WindowFlags.Compact) != 0)
        {
            dockedWindow.GetChild().Width = 600;
        }
        else
        {
            dockedWindow.GetChild().Width = 800;
        }
        if ((mode & IValidatable.WindowFlags.Change) != 0)
        {
            dockedWindow.GetChild().Height = 500;
        }
        else
        {
            dockedWindow.GetChild().Height = 250;
        }
        AppHelpers.PumpDispatcher(dockedWindow.GetChild());
    }

    public bool TryShowMessage(DataSourceView view, int strCode, IProjectFileService p)
    {
        // A null service falls back to the store from SettingsManager, so callers may omit it.
        if (p == null) { p = SettingsManager.GetStore(); }
        // The text passed on is the one GetEntryText builds, from the view's entry options and a
        // fresh descriptor of its data source.
        string strKey = String.Format(MessageFormat, strCode);

        AccessorOptions prefix = GetEntry(view);
        DataKey prop = view.GetDataSource().CreateDescriptor();
        string strClipboard = AccessorOptions.Format(prefix, prop, null);
        // The result is whatever TryFindFile reports; this method adds no check of its own.
        return p.TryFindFile(null, strKey, DefaultCaption, strClipboard);
    }

    public string GetEntryText(DataSourceView view)
    {
        AccessorOptions prefix = GetEntry(view);
        DataKey prop = view.GetDataSource().CreateDescriptor();
        return AccessorOptions.Format(prefix, prop, null);
    }

    public static AccessorOptions ResolveEntry(int strCode, LookupMode mode, string strName, IProjectFileService p, AccessorOptions prefix)
    {
        if (p == null) { p = SettingsManager.GetStore(); }
        // The key comes from RecentFilesSettings.SettingsKey filled with strCode, not from
        // MessageFormat.
        string strKey = String.Format(RecentFilesSettings.SettingsKey, strCode);
        string strPath = p.ResolvePath(null, strKey, strName);
        // A null, empty or whitespace path means nothing is stored, and the caller gets null.
        if (string.IsNullOrWhiteSpace(strPath))
        {
            return null;
        }
        AccessorOptions options;
        DataKey prop;
        // If parsing fails, options is still returned as TryParse left it.
        if (AccessorOptions.TryParse(strPath, out options, out prop))
        {
            // An entry without source information returns its options without creating any data
            // source.
            if (prop.GetSourceInfo() is null)
            {
                return options;
            }

            if (prop.GetContentsType() == Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Project)
            {
                // For project contents the parsed project is copied into prefix when one is given;
                // with the ReadOnly flag set in mode the method then returns before any data
                // source is created.
                if (prefix != null)
                {
                    prefix.SetProject(options.GetProject());
                }
                if ((mode & LookupMode.ReadOnly) != 0
                    && prop.GetContentsType() == Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Project)
                {
                    return options;
                }
            }
            // Each other parsed entry, project contents without ReadOnly included, has the message
            // hub get or create its data source before the options are returned.
            AppHost.GetMessageHub().GetOrCreateDataSource(prop, options, null, default(DataSourceManager.SourceOptions));
        }
        return options;
    }

    public void SaveLayout()
    {
        // Stores six fields: state code, left, top, right (left plus width), bottom (top plus
        // height), and 1 or 0 for maximized; left 100, top 50, 800 by 600 gives right 900 and
        // bottom 650.
        FieldFormWindow.WindowLayout windowLayout = FieldFormWindow.CaptureLayout(AppHost.GetMainWindow());
        string str = String.Format(CacheDecoder.LookupString(1405749674), (int)AccessorOptions.ToStateCode(windowLayout.GetState()), windowLayout.Left, windowLayout.Top,
            windowLayout.Left + windowLayout.GetWidth(), windowLayout.Top + windowLayout.GetHeight(), (windowLayout.GetIsMaximized() ? 1 : 0));
        // Written under LayoutSection with DefaultCaption as the value name, the same pair
        // RestoreLayout reads.
        SettingsManager.WriteValue(LayoutSection, DefaultCaption, str);
    }

    public void RestoreLayout()
    {
        // An absent or blank value leaves the main window as it is.
        string str = SettingsManager.ReadValue(LayoutSection, DefaultCaption);
        if (!string.IsNullOrWhiteSpace(str))
        {
            TextParser parser = new TextParser();
            parser.SetWhitespace(CacheDecoder.LookupString(1405707037));
            parser.SplitFields(str);
            // Fewer than six fields also change nothing; of the six, only the first five are read
            // below.
            if (parser.GetFields().Count < 6)
            {
                return;
            }
            FieldFormWindow.WindowLayout windowLayout = new FieldFormWindow.WindowLayout();
            AccessorOptions.StateCode winState = (AccessorOptions.StateCode)RecordFormat.ParseInt(parser.GetFields()[0]);
            windowLayout.SetState(AccessorOptions.FromStateCode(winState));
            // A window saved minimized reopens in the normal state.
            if (windowLayout.GetState() == WindowState.Minimized)
            {
                windowLayout.SetState(WindowState.Normal);
            }
            windowLayout.Left = RecordFormat.ParseInt(parser.GetFields()[1]);
            windowLayout.Top = RecordFormat.ParseInt(parser.GetFields()[2]);
            // Width and height are recovered from the stored edges: right 900 minus left 100 gives
            // width 800, matching what SaveLayout wrote.
            windowLayout.SetWidth(RecordFormat.ParseInt(parser.GetFields()[3]) - windowLayout.Left);
            windowLayout.SetHeight(RecordFormat.ParseInt(parser.GetFields()[4]) - windowLayout.Top);
            FieldFormWindow.ApplyLayout(AppHost.GetMainWindow(), windowLayout);
        }
    }

    /// <summary>
    /// The explicit values 0 to 2 fix each mode's integer form.
    /// </summary>
    public enum ArrangeMode : int
    {
        TileHorizontally = 0,
        TileVertically = 1,
        Cascade = 2,
    }
}
