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

internal sealed class ArcDefinition
{
  internal int StartIndex;

  internal int EndIndex;

  internal int StepIndex;

  internal GPntId StartPoint;

  internal GPntId EndPoint;

  internal GPntId CenterPoint;

  internal LevelingCommand.LineStyle Style;
}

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

public static class KeyConversions
{
  public static ColumnDescriptor ToKey(string value)
  {
    return (ColumnDescriptor)value;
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

public sealed class ConfigEntry2
{
  private readonly MeasurementImporter2.ImportStatus kind;

  private readonly string label;

  private readonly MessageTypes.Severity level;

  public ConfigEntry2(MeasurementImporter2.ImportStatus kind, string label, MessageTypes.Severity level = MessageTypes.Severity.Error)
  {
    this.kind = kind;
    this.label = label;
    this.level = level;
  }

  public MeasurementImporter2.ImportStatus GetKind()
  {
    return kind;
  }

  public string GetLabel()
  {
    return label;
  }

  public MessageTypes.Severity GetLevel()
  {
    return level;
  }
}

public sealed class RunStatistics
{
  private MatrixStatus session;

  private bool isRunning;

  private double minValue;

  private double maxValue;

  private long byteCount;

  private long readCount;

  private long writeCount;

  private long elapsedTicks;

  private int errors;

  private int warnings;

  private int retries;

  private int skipped;

  private int passes;

  private Stopwatch timer;

  private double tolerance = 0.0001;

  private string headerText = CacheDecoder.LookupString(1405776723);

  private string footerText = CacheDecoder.LookupString(1405776549);

  private string fileName = CacheDecoder.LookupString(1405776571);

  public double GetTolerance()
  {
    return tolerance;
  }

  public void SetTolerance(double value)
  {
    tolerance = value;
  }

  public string GetHeaderText()
  {
    return headerText;
  }

  public void SetHeaderText(string value)
  {
    headerText = value;
  }

  public string GetFooterText()
  {
    return footerText;
  }

  public void SetFooterText(string value)
  {
    footerText = value;
  }

  public string GetFileName()
  {
    return fileName;
  }

  public void SetFileName(string value)
  {
    fileName = value;
  }

  public MatrixStatus GetSession()
  {
    return session;
  }

  public void SetSession(MatrixStatus value)
  {
    session = value;
  }

  public bool GetIsRunning()
  {
    return isRunning;
  }

  public void SetIsRunning(bool value)
  {
    isRunning = value;
  }

  public double GetMinValue()
  {
    return minValue;
  }

  public void SetMinValue(double value)
  {
    minValue = value;
  }

  public double GetMaxValue()
  {
    return maxValue;
  }

  public void SetMaxValue(double value)
  {
    maxValue = value;
  }

  public long GetByteCount()
  {
    return byteCount;
  }

  public void SetByteCount(long value)
  {
    byteCount = value;
  }

  public long GetReadCount()
  {
    return readCount;
  }

  public void SetReadCount(long value)
  {
    readCount = value;
  }

  public long GetWriteCount()
  {
    return writeCount;
  }

  public void SetWriteCount(long value)
  {
    writeCount = value;
  }

  public long GetElapsedTicks()
  {
    return elapsedTicks;
  }

  public void SetElapsedTicks(long value)
  {
    elapsedTicks = value;
  }

  public int GetErrors()
  {
    return errors;
  }

  public void SetErrors(int value)
  {
    errors = value;
  }

  public int GetWarnings()
  {
    return warnings;
  }

  public void SetWarnings(int value)
  {
    warnings = value;
  }

  public int GetRetries()
  {
    return retries;
  }

  public void SetRetries(int value)
  {
    retries = value;
  }

  public int GetSkipped()
  {
    return skipped;
  }

  public void SetSkipped(int value)
  {
    skipped = value;
  }

  public int GetPasses()
  {
    return passes;
  }

  public void SetPasses(int value)
  {
    passes = value;
  }

  public Stopwatch GetTimer()
  {
    return timer;
  }

  public void SetTimer(Stopwatch value)
  {
    timer = value;
  }
}

[Serializable]
internal sealed class InvalidInputException : ArgumentException
{
  public InvalidInputException()
  {
  }

  public InvalidInputException(string message)
    : base(message)
  {
  }
}

public sealed class DocumentReference
{
  private DocumentHandle document;

  private string title;

  public DocumentHandle GetDocument()
  {
    return document;
  }

  public void SetDocument(DocumentHandle value)
  {
    document = value;
  }

  public string GetTitle()
  {
    return title;
  }

  public void SetTitle(string value)
  {
    title = value;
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
    GPathName exePath = AppHost.GetCommands().ggv().Combine(new ResourcePath(CacheDecoder.LookupString(1405708108))).Combine(new PathSegment(CacheDecoder.LookupString(1405797173)));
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
    if (ProcessLauncher.RunProcess(exePath, arguments.ToString(), ProcessLauncher.LaunchFlags.Detached) <= 0)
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

public static class CoordinateHelpers
{
  public static void Initialize()
  {
  }

  private sealed class PointRecord
  {
    private GPntPrec precision;

    private GPntOrigin origin;

    private GCoordinate coordinateX;

    private GCoordinate coordinateY;

    private GCoordinate coordinateZ;

    public GPntPrec GetPrecision()
    {
      return precision;
    }

    public void SetPrecision(GPntPrec value)
    {
      precision = value;
    }

    public GPntOrigin GetOrigin()
    {
      return origin;
    }

    public void SetOrigin(GPntOrigin value)
    {
      origin = value;
    }

    public GCoordinate GetCoordinateX()
    {
      return coordinateX;
    }

    public void SetCoordinateX(GCoordinate value)
    {
      coordinateX = value;
    }

    public GCoordinate GetCoordinateY()
    {
      return coordinateY;
    }

    public void SetCoordinateY(GCoordinate value)
    {
      coordinateY = value;
    }

    public GCoordinate GetCoordinateZ()
    {
      return coordinateZ;
    }

    public void SetCoordinateZ(GCoordinate value)
    {
      coordinateZ = value;
    }
  }

  /// <summary>
  /// Stores bare doubles and rebuilds a typed GCoordinate on every read, so the returned instances
  /// are new each time and carry the axis type X, Y or Z.
  /// </summary>
  private sealed class CoordinateRecord
  {
    private double x;

    private double y;

    private double z;

    private GPntPrec precision;

    private GPntOrigin origin;

    public GCoordinate GetCoordinateX()
    {
      return new GCoordinate(GCoordinate.CoordinateType.TypeX, x);
    }

    public void SetValueX(GCoordinate value)
    {
      x = (double)value;
    }

    public GCoordinate GetCoordinateY()
    {
      return new GCoordinate(GCoordinate.CoordinateType.TypeY, y);
    }

    public void SetValueY(GCoordinate value)
    {
      y = (double)value;
    }

    public GCoordinate GetCoordinateZ()
    {
      return new GCoordinate(GCoordinate.CoordinateType.TypeZ, z);
    }

    public void SetValueZ(GCoordinate value)
    {
      z = (double)value;
    }

    public GCoordinate ReadX()
    {
      return GetCoordinateX();
    }

    public void WriteX(GCoordinate value)
    {
      SetValueX(value);
    }

    public GCoordinate ReadY()
    {
      return GetCoordinateY();
    }

    public void WriteY(GCoordinate value)
    {
      SetValueY(value);
    }

    public GCoordinate ReadZ()
    {
      return GetCoordinateZ();
    }

    public void WriteZ(GCoordinate value)
    {
      SetValueZ(value);
    }

    public GPntPrec GetPrecision()
    {
      return precision;
    }

    public void SetPrecision(GPntPrec value)
    {
      precision = value;
    }

    public GPntOrigin GetOrigin()
    {
      return origin;
    }

    public void SetOrigin(GPntOrigin value)
    {
      origin = value;
    }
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

public class ElementHost : TextElement, IDocumentHost, IStatusSource
{
  private PointRecorder reference;

  private ElementFlags flags;

  private CoordinateContext context;

  /// <summary>
  /// A nested host never keeps its own recorder and always uses the one of its nearest ElementHost
  /// ancestor. Only the outermost host lazily creates one, bound to itself.
  /// </summary>
  public PointRecorder GetReference()
  {
    ElementHost parent = GetParent() as ElementHost;
    if (parent != null)
    {
      return parent.GetReference();
    }
    if (reference == null)
    {
      reference = new PointRecorder(this);
    }
    return reference;
  }

  public void SetReference(PointRecorder value)
  {
    reference = value;
  }

  IRecordItem IDocumentHost.GetCurrentItem()
  {
    return GetReference();
  }

  void IDocumentHost.SetCurrentItem(IRecordItem item)
  {
    SetReference(item as PointRecorder);
  }

  public ElementFlags GetFlags()
  {
    return flags;
  }

  public void SetFlags(ElementFlags value)
  {
    flags = value;
  }

  public CoordinateContext GetContext()
  {
    return context;
  }

  public void SetContext(CoordinateContext value)
  {
    context = value;
  }

  /// <summary>
  /// Order matters: state is cleared before CreateDefault installs new content and a new registered
  /// recorder, and the overridable hook runs last so subclasses see the fresh defaults.
  /// </summary>
  public void Reset()
  {
    ClearState();
    CreateDefault();
    __ndeed4161fd9f86056f92bd15();
  }

  public virtual void __ndeed4161fd9f86056f92bd15()
  {
  }

  public void CreateDefault()
  {
    SetContent(new DocumentHandle());
    SetReference(new PointRecorder(this));
    ItemRegistry.Upsert(GetReference());
  }

  /// <summary>
  /// A host without a parent starts a fresh recorder and registers it each time. A nested host
  /// writes into the shared recorder instead. The NoRecord flag skips writing the message, but a
  /// root host still gets and registers a new recorder.
  /// </summary>
  public void SetMessage(string message)
  {
    if (GetParent() == null)
    {
      SetReference(new PointRecorder(this));
      if ((GetFlags() & ElementFlags.NoRecord) == 0)
      {
        GetReference().BeginRecord(message);
      }
      ItemRegistry.Upsert(GetReference());
    }
    else if ((GetFlags() & ElementFlags.NoRecord) == 0)
    {
      GetReference().WriteMessage(message);
    }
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

public static class InstructionCatalog
{
  private static List<ValueDescriptor> catalog;

  private static ValueDescriptor CreateEntry(OkoRule rule, CategoryVersion version, string label)
  {
    ValueDescriptor entry = new ValueDescriptor();
    entry.SetCategory(rule);
    entry.SetValueKind(version);
    entry.SetLabel(label);
    return entry;
  }

  /// <summary>
  /// Builds the rule list lazily on the first call and reuses it afterwards. The check is
  /// unsynchronized, so two threads arriving first could each build a list.
  /// </summary>
  public static List<ValueDescriptor> GetCatalog()
  {
    if (catalog == null)
    {
      catalog = new List<ValueDescriptor>();
      catalog.Add(CreateEntry(OkoRule.OKO_2_5_1_1_b, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405714164)));
      catalog.Add(CreateEntry(OkoRule.OKO_2_5_1_1_c, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405714139)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_2_2_2, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405713978)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_2_3_3, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405713945)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_2_3_4, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405714040)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_2_3_5, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405714015)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_5_1_2_a, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405713854)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_5_1_2_b, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405713823)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_5_1_2_c, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405713912)));
      catalog.Add(CreateEntry(OkoRule.CatR_Par75_4, CategoryVersion.CatR_2017, CacheDecoder.LookupString(1405713881)));
    }
    return catalog;
  }

  /// <summary>
  /// Returns the first entry for the rule, or null when the rule is not in the catalog.
  /// </summary>
  public static ValueDescriptor FindByCode(OkoRule code)
  {
    return GetCatalog().Where((ValueDescriptor entry) =>
    {
      return entry.GetCategory() == code;
    }).FirstOrDefault();
  }
}
