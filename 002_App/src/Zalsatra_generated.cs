using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

#pragma warning disable

public sealed class DocumentSelection
{
  private Item2 selected;

  private List<Item2> items = new List<Item2>();

  private GroupState options = new GroupState();

  public Item2 GetSelected()
  {
    return selected;
  }

  public void SetSelected(Item2 value)
  {
    selected = value;
  }

  public List<Item2> GetItems()
  {
    return items;
  }

  public void SetItems(List<Item2> value)
  {
    items = value;
  }

  public GroupState GetOptions()
  {
    return options;
  }

  public void SetOptions(GroupState value)
  {
    options = value;
  }
}

public sealed class GroupCollection
{
  private bool isActive;

  private readonly List<StationGroup> groups = new List<StationGroup>();

  public List<StationGroup> GetGroups()
  {
    return groups;
  }

  public bool GetIsActive()
  {
    return isActive;
  }

  public void SetIsActive(bool value)
  {
    isActive = value;
  }

  /// <summary>
  /// Returns the largest chain count among the groups, or 0 when there are no groups.
  /// </summary>
  public int GetMaxGroupSize()
  {
    int max = 0;
    foreach (StationGroup group in GetGroups())
    {
      if (group.GetGroups().Count > max)
      {
        max = group.GetGroups().Count;
      }
    }
    return max;
  }

  /// <summary>
  /// For every chain, DrawAll runs before the conditional refresh and angle alignment. The group is
  /// averaged only after all its chains are aligned. This always returns true.
  /// </summary>
  public bool ApplyTo(DrawContext context)
  {
    foreach (StationGroup group in GetGroups())
    {
      foreach (MeasureChain chain in group.GetGroups())
      {
        chain.DrawAll(context);
        if (chain.HasSameEndpoints())
        {
          chain.RefreshAll(context);
        }
        chain.AlignAngles(GetIsActive());
      }
      group.AverageAligned(context.plk(), context.pln());
    }
    return true;
  }

  /// <summary>
  /// Returns a fixed text when there are no groups. Otherwise it lists station ids separated by
  /// commas, stopping after ten: for 12 groups, ids 0 to 9 are written and then a trailing marker
  /// is appended.
  /// </summary>
  public string Describe()
  {
    if (GetGroups().Count == 0)
    {
      return CacheDecoder.LookupString(1405707029);
    }
    StringBuilder builder = new StringBuilder();
    for (int i = 0; i < GetGroups().Count; i++)
    {
      if (i >= 10)
      {
        builder.Append(CacheDecoder.LookupString(1405702335));
        break;
      }
      if (i > 0)
      {
        builder.Append(',');
      }
      builder.Append(GeometryFactory.xjz().Format(GetGroups()[i].GetStationId(), ValueFormatter.FormatOptions.Short));
    }
    return builder.ToString();
  }
}

public sealed class ViewContext : ViewBase3
{
  /// <summary>
  /// An external plug-in that adjusts the data of a view before it is shown
  /// (DataSourceTreeView.BuildContent takes one); nothing is called on it.
  /// </summary>
  public interface Executor
  {
  }

  private BindingDescriptor data;

  private ContentDocument layout;

  private Format format;

  private CursorPhase palette;

  public BindingDescriptor GetData()
  {
    return data;
  }

  public void SetData(BindingDescriptor value)
  {
    data = value;
  }

  public ContentDocument GetLayout()
  {
    return layout;
  }

  public void SetLayout(ContentDocument value)
  {
    layout = value;
  }

  public Format GetFormat()
  {
    return format;
  }

  public void SetFormat(Format value)
  {
    format = value;
  }

  public CursorPhase GetPalette()
  {
    return palette;
  }

  public void SetPalette(CursorPhase value)
  {
    palette = value;
  }
}

public sealed partial class PluginLoader : CodeGroup
{
  private LoadMode mode;

  public PluginLoader()
  {
  }

  /// <summary>
  /// Builds the entry list from every IPointValidator class in this assembly. A descriptor is kept
  /// only if it is valid and shares at least one bit with both the requested content types and the
  /// load mode. Kept descriptors are tagged with their validator type and converter, then the whole
  /// list is sorted once at the end.
  /// </summary>
  public PluginLoader(GDataSource.DataContentsTypes contentsTypes, LoadMode loadMode)
  {
    SetMode(loadMode);
    IPointValidator validator;
    foreach (Type type in FindPluginTypes())
    {
      // Each plugin type needs a public parameterless constructor, because
      // Activator.CreateInstance is called without arguments.
      validator = Activator.CreateInstance(type) as IPointValidator;
      foreach (BindingDescriptor descriptor in validator.GetMessage().orq())
      {
        if (descriptor.IsValid() && (descriptor.GetContentsType() & contentsTypes) != 0 && (descriptor.GetKind2() & loadMode) != 0)
        {
          descriptor.SetValueType2(type);
          descriptor.SetConverter(validator.GetMessage());
          GetEntries().Add(descriptor);
        }
      }
    }
    GetEntries().Sort(new ItemComparer());
  }

  public LoadMode GetMode()
  {
    return mode;
  }

  public void SetMode(LoadMode value)
  {
    mode = value;
  }

  /// <summary>
  /// Scans only the executing assembly. Interfaces and abstract bases are skipped unless they are
  /// classes. The result keeps reflection order, so callers needing a stable order must sort.
  /// </summary>
  public static List<Type> FindPluginTypes()
  {
    Type validatorType = typeof(IPointValidator);
    return Assembly.GetExecutingAssembly().GetTypes().Where((Type type) =>
    {
      if (type.IsClass)
      {
        return validatorType.IsAssignableFrom(type);
      }
      return false;
    }).ToList();
  }
}

internal sealed class VersionNumber
{
  private Account owner;

  private ushort major;

  private ushort minor;

  public Account GetOwner()
  {
    return owner;
  }

  public void SetOwner(Account value)
  {
    owner = value;
  }

  public ushort GetMajor()
  {
    return major;
  }

  public void SetMajor(ushort value)
  {
    major = value;
  }

  public ushort GetMinor()
  {
    return minor;
  }

  public void SetMinor(ushort value)
  {
    minor = value;
  }

  /// <summary>
  /// The minor number appears twice in the argument list: once as is and once through a format
  /// string.
  /// </summary>
  public string ToDisplayString()
  {
    return string.Format(CacheDecoder.LookupString(1405764700), GetMajor(), GetMinor(), GetMinor().ToString(CacheDecoder.LookupString(1405707203)));
  }
}

public sealed class NullModelView : DataSourceView
{
  public NullModelView(GDataSource dataSource, AccessorOptions options = null)
    : base(dataSource)
  {
  }

  public override void __n251976595931641abc54fdea()
  {
  }

  public override void OpenSourceDialog()
  {
  }

  public override void OnMessage(TableLayout layout)
  {
  }

  public override int __ncfb175f081186ceaab923d06()
  {
    return 0;
  }
}

public static class ReportWindowFactory
{
  /// <summary>
  /// The key source depends on the report flag. The second branch appends a printer-derived value
  /// before the result is passed through PasswordCipher.
  /// </summary>
  private static string BuildEncryptedKey(ReportData report)
  {
    string key;
    if (report.hqw())
    {
      key = CacheDecoder.LookupString(1405797330);
    }
    else
    {
      key = CacheDecoder.LookupString(1405797157) + PrinterHelper.xxt();
    }
    return PasswordCipher.equ(key);
  }

  /// <summary>
  /// Starts the external report tool detached, passing the main window handle, a key derived from
  /// the report, container values and the database id as command-line text. It returns null when
  /// the launcher reports a result of zero or less. On success it returns a shell window that is
  /// shown and then collapsed at once.
  /// </summary>
  public static ComponentBase OpenReportWindow(ReportData report, IObjectFactory factory)
  {
    WindowInteropHelper interopHelper = new WindowInteropHelper(AppHost.GetMainWindow());
    StringBuilder arguments;
    // The main window handle is passed as text so the external process can attach to it.
    string handle = interopHelper.Handle.ToInt64().ToString(CacheDecoder.LookupString(1405707211));
    GPathName exePath = AppHost.GetCommands().GetBaseFolder().Combine(new ResourcePath(CacheDecoder.LookupString(1405708108))).Combine(new PathSegment(CacheDecoder.LookupString(1405797173)));
    string key = BuildEncryptedKey(report);
    arguments = new StringBuilder();
    arguments.Append(CacheDecoder.LookupString(1405797120) + handle);
    arguments.Append(CacheDecoder.LookupString(1405797139) + key);
    arguments.Append(CacheDecoder.LookupString(1405797216) + factory.GetContainer().qhz() + CacheDecoder.LookupString(1405703542));
    arguments.Append(CacheDecoder.LookupString(1405797235) + factory.GetContainer().qib() + CacheDecoder.LookupString(1405703542));
    arguments.Append(CacheDecoder.LookupString(1405797185) + factory.GetContainer().qht() + CacheDecoder.LookupString(1405703542));
    arguments.Append(CacheDecoder.LookupString(1405797202) + factory.GetContainer().qid() + CacheDecoder.LookupString(1405703542));
    arguments.Append(CacheDecoder.LookupString(1405797053));
    arguments.Append(CacheDecoder.LookupString(1405796996) + factory.GetContainer().qhx() + CacheDecoder.LookupString(1405703542));
    arguments.Append(CacheDecoder.LookupString(1405797013) + factory.GetContainer().qih() + CacheDecoder.LookupString(1405703542));
    arguments.Append(string.Format(CacheDecoder.LookupString(1405797117), factory.GetDbId()));
    // A result of zero or less counts as a failed launch, and no window is created in that case.
    if (ProcessLauncher.RunProcess(exePath, arguments.ToString(), LaunchFlags.None) <= 0)
    {
      return null;
    }
    App.Views.ShellView window = new App.Views.ShellView();
    // Showing the window before collapsing it gives it a real window instance, while keeping it
    // out of the taskbar and off screen.
    window.ShowInTaskbar = false;
    window.Show();
    window.Visibility = Visibility.Collapsed;
    return window;
  }
}

public sealed partial class GeometryPoint
{
  private double latitude;

  private double longitude;

  private GAngle rotation;

  private double scale;

  private LabelFlag options;

  private GPntGeometry geometry = new GPntGeometry(default(GPntGeometry.cfp));

  public GPntGeometry GetGeometry()
  {
    return geometry;
  }

  public void SetGeometry(GPntGeometry value)
  {
    geometry = value;
  }

  public double GetLatitude()
  {
    return latitude;
  }

  public void SetLatitude(double value)
  {
    latitude = value;
  }

  public double GetLongitude()
  {
    return longitude;
  }

  public void SetLongitude(double value)
  {
    longitude = value;
  }

  public GAngle GetRotation()
  {
    return rotation;
  }

  public void SetRotation(GAngle value)
  {
    rotation = value;
  }

  public double GetScale()
  {
    return scale;
  }

  public void SetScale(double value)
  {
    scale = value;
  }

  public LabelFlag GetOptions()
  {
    return options;
  }

  public void SetOptions(LabelFlag value)
  {
    options = value;
  }
}

public sealed class DebounceLogger
{
  private int attempts;

  private StringBuilder buffer = new StringBuilder();

  private Timer timer;

  private readonly ServiceContext service;

  public DebounceLogger(ServiceContext service)
  {
    this.service = service;
  }

  public int GetAttempts()
  {
    return attempts;
  }

  public void SetAttempts(int value)
  {
    attempts = value;
  }

  public StringBuilder GetBuffer()
  {
    return buffer;
  }

  public void SetBuffer(StringBuilder value)
  {
    buffer = value;
  }

  public bool HasPending()
  {
    return GetAttempts() > 0;
  }

  /// <summary>
  /// Queues one change and restarts a 300 ms one-shot timer, so a burst of calls produces a single
  /// command after the last call. From the fifth call in a burst on, the buffer is cleared instead
  /// of appended, so the command then carries an empty list while the pending count stays above
  /// zero.
  /// </summary>
  public void Record(GDbId id, RecordKind kind)
  {
    int count = GetAttempts();
    SetAttempts(count + 1);
    // Counting happens before this check, so calls one to four append entries and every later call
    // in the same burst empties the buffer again.
    if (GetAttempts() > 4)
    {
      GetBuffer().Clear();
    }
    else
    {
      // Each entry is written as id, comma, numeric kind, semicolon, so two changes give
      // "id1,k1;id2,k2;".
      GetBuffer().Append(id.ToString());
      GetBuffer().Append(',');
      GetBuffer().Append((int)kind);
      GetBuffer().Append(';');
    }
    // The timer is created once and reused; every later call only pushes its due time forward.
    if (timer == null)
    {
      timer = new Timer(delegate
      {
        // Disables further firings before the work runs. The buffer is read and cleared on the UI
        // thread, not on the timer thread.
        timer.Change(-1, -1);
        if (HasPending())
        {
          AppHost.RunOnUiThread(delegate
          {
            CommandRouter.Execute(string.Format(CacheDecoder.LookupString(1405696810), service.GetHostInfo().erg(), GetBuffer()));
            GetBuffer().Clear();
            // Resetting the count to zero is what makes HasPending false and lets the next burst
            // append entries again.
            SetAttempts(0);
          });
        }
      });
    }
    // A period of zero makes this a single firing 300 ms after the latest call. Each new call
    // restarts the wait.
    timer.Change(300, 0);
  }
}
