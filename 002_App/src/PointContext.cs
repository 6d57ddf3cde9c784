/*
 * Holds the settings for one point query: point and weight bounds, the source kind, data source,
 * filter, view state, scope and a PointGroupState of rules, each set and read through plain
 * accessor pairs. IsWithinBounds tests each geometry of a GPoint against the rules entry at the
 * same index. NativeWindowState keeps a process-wide window handle and DiagramControl, and it
 * decides identity by handle alone.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed partial class PointContext
{
    private GPoint minPoint;
    private GPoint maxPoint;
    private GWeight minWeight;
    private GWeight maxWeight;
    private GWeight stepWeight;
    private GWeight targetWeight;
    private GDataSource.SourceKind source;
    private GDataSource dataSource;
    private CacheableSource filter;
    private PointRecorder viewState;
    private ItemScope scope;
    /// <summary>
    /// Created up front so GetRules and IsWithinBounds have rules to read before any SetRules call.
    /// </summary>
    private PointGroupState rules = new ();

    public GPoint GetMinPoint ()
        => minPoint;

    public void SetMinPoint (GPoint value)
        => minPoint = value;

    public GPoint GetMaxPoint ()
        => maxPoint;

    public void SetMaxPoint (GPoint value)
        => maxPoint = value;

    public GWeight GetMinWeight ()
        => minWeight;

    public void SetMinWeight (GWeight value)
        => minWeight = value;

    public GWeight GetMaxWeight ()
        => maxWeight;

    public void SetMaxWeight (GWeight value)
        => maxWeight = value;

    public GWeight GetStepWeight ()
        => stepWeight;

    public void SetStepWeight (GWeight value)
        => stepWeight = value;

    public GWeight GetTargetWeight ()
        => targetWeight;

    public void SetTargetWeight (GWeight value)
        => targetWeight = value;

    public GDataSource.SourceKind GetSource ()
        => source;

    public void SetSource (GDataSource.SourceKind value)
        => source = value;

    public GDataSource GetDataSource ()
        => dataSource;

    public void SetDataSource (GDataSource value)
        => dataSource = value;

    public CacheableSource GetFilter ()
        => filter;

    public void SetFilter (CacheableSource value)
        => filter = value;

    public PointGroupState GetRules ()
        => rules;

    public void SetRules (PointGroupState value)
        => rules = value;

    public PointRecorder GetViewState ()
        => viewState;

    public void SetViewState (PointRecorder value)
        => viewState = value;

    public ItemScope GetScope ()
        => scope;

    public void SetScope (ItemScope value)
        => scope = value;

    public bool IsWithinBounds (GPoint p)
    {
        // Reads GetPoints() by geometry index, so the rules must hold at least GPoint.GeometryCount entries or
        // indexing throws.
        for (var i = 0; i < GPoint.GeometryCount; ++i)
        {
            // A fixed geometry fails when its rule has a negative min index. For example, if
            // geometry 0 is fixed and GetPoints()[0].GetMinIndex() is -1, the method returns false
            // without checking geometry 1.
            if (p.GetGeometryAt (i).IsFixed () &&
                GetRules ().GetPoints () [i].GetMinIndex () < 0)
                return false;

            // A free geometry fails when its rule's max index is negative; a geometry that is
            // neither fixed nor free is not checked.
            if (p.GetGeometryAt (i).IsFree () &&
                GetRules ().GetPoints () [i].GetMaxIndex () < 0)
                return false;
        }

        // Reached only when no geometry hit either rejection case.
        return true;
    }
}

/// <summary>
/// Static storage for one window handle and one DiagramControl, set independently of each other.
/// </summary>
public static class NativeWindowState
{
    private static nint windowHandle;
    private static DiagramControl window;

    public static nint GetWindowHandle ()
        => windowHandle;

    public static void SetWindowHandle (nint value)
        => windowHandle = value;

    public static DiagramControl GetWindow ()
        => window;

    public static void SetWindow (DiagramControl value)
        => window = value;

    /// <summary>
    /// Only the stored handle is compared, never the stored DiagramControl, so callers must keep
    /// SetWindowHandle and SetWindow in step.
    /// </summary>
    public static bool IsSameWindow (DiagramControl control)
        => GetWindowHandle ().Equals (control.NativeHandle ());
}
