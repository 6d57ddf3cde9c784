using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// The point edit of App.Views.PointSettingsWindow: walks the points of the primary source (only the
/// selected ones with SelectedOnly) in the source's order and gives each a new id and elevation as
/// the page's flags choose: Note = the renumbering list (GetAttributes, old id -> new id; points not
/// in it keep theirs), else Prefix (typed prefix, else the prefix of the given point id) and Number
/// (numbered from the typed number, step 1); Elevation = the elevation of the reference point (the
/// typed source text read as a point id, else the given point id, found in the primary source) plus
/// the typed offset; ElevationValue = the typed elevation. Apply and Edit store the points back into
/// the primary source, Renumber stores only the new ids, Copy adds the edited points to the secondary
/// source. The option flags and the option value are kept but change nothing: what they do is not in
/// the code.
/// </summary>
public sealed class PointDataEditor : PointDataFlags
{
    private string prefixText;
    private string elevationSource;
    private int elevationValue;
    private long number;
    private int elevation;
    private string optionValue;

    public string GetPrefixText() { return prefixText; }
    public void SetPrefixText(string value) { prefixText = value; }
    public string GetElevationSource() { return elevationSource; }
    public void SetElevationSource(string value) { elevationSource = value; }
    public int GetElevationValue() { return elevationValue; }
    public void SetElevationValue(int value) { elevationValue = value; }
    public long GetNumber() { return number; }
    public void SetNumber(long value) { number = value; }
    public int GetElevation() { return elevation; }
    public void SetElevation(int value) { elevation = value; }
    public string GetOptionValue() { return optionValue; }
    public void SetOptionValue(string value) { optionValue = value; }

    private bool Has(BaseFlags flag)
    {
        return (GetFlags() & flag) == flag;
    }

    /// <summary>
    /// Runs the action chosen by SetKind; false without the source it needs, when the typed prefix
    /// or reference point cannot be read or found, or when a point cannot be stored (the points
    /// stored before it keep their changes).
    /// </summary>
    public bool Execute()
    {
        GDataSource source = GetPrimarySource();
        GDataSource target = GetKind() == PointAction.Copy ? GetSecondarySource() : source;
        if (source == null || target == null)
        {
            return false;
        }
        ValueFormatter formatter = GeometryFactory.GetFormatter();
        GNumPrefix prefix = GetPointId().GetPrefix();
        if (prefixText != null && !formatter.TryParsePrefix(prefixText, out prefix, ValueFormatter.ParseOptions.Default))
        {
            return false;
        }
        double height = 0;
        if (Has(BaseFlags.Elevation))
        {
            GPntId reference = GetPointId();
            if (elevationSource != null && !formatter.TryParsePointId(elevationSource, out reference, ValueFormatter.ParseOptions.Default))
            {
                return false;
            }
            GPoint found = source.FindPoint(reference, DrawFlags.None);
            if (found == null)
            {
                return false;
            }
            height = found.GetZValue() + elevation;
        }
        GPntId next = new GPntId(number);

        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
        if (Has(BaseFlags.SelectedOnly))
        {
            cursor.SetSearchFlags(cursor.GetSearchFlags() | GDataSourceCursor.SearchFlags.SkipUnselected);
        }
        using (IScope scope = target.BeginTransaction(null))
        {
            while (cursor.SkipForward())
            {
                GPoint point = cursor.FetchItem()?.GetTypedItem() as GPoint;
                if (point == null)
                {
                    continue;
                }
                if (GetKind() == PointAction.Copy)
                {
                    point = new GPoint(point);
                }
                GPntId id = point.PntId();
                if (Has(BaseFlags.Note))
                {
                    PointPair pair = GetAttributes().FindItemByPoint(id);
                    if (pair != null)
                    {
                        id = pair.GetToPoint();
                    }
                }
                else
                {
                    if (Has(BaseFlags.Prefix))
                    {
                        id = new GPntId(id, prefix);
                    }
                    if (Has(BaseFlags.Number))
                    {
                        id = new GPntId(id, next.GetNumber());
                        next = next.Increment(1, GPntId.IncrementMode.Numeric);
                    }
                }
                point.SetPntId(id);
                if (GetKind() != PointAction.Renumber)
                {
                    if (Has(BaseFlags.Elevation))
                    {
                        point.SetZValue(height);
                    }
                    else if (Has(BaseFlags.ElevationValue))
                    {
                        point.SetZValue(elevationValue);
                    }
                }
                bool stored = GetKind() == PointAction.Copy
                    ? target.AddObject(point, scope, GDataSource.SourceKind.Default, null)
                    : cursor.Update(point, scope, NotifyMode.Deferred, GDataSource.StoreOptions.None);
                if (!stored)
                {
                    return false;
                }
            }
        }
        target.NotifyContentsChanged();
        return true;
    }
}
