using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;

/// <summary>
/// Base of the editors that apply one set of changes to every object of a data source
/// (MeasurementCorrector): the options and the mode the page sets, the source, and Run, which
/// walks the source's objects through Process with a formula evaluator and saves the changed ones.
/// </summary>
public abstract class BuilderOptions
{
    /// <summary>
    /// Selected: only the selected objects are walked (the pages set it while a selection exists).
    /// </summary>
    [System.Flags]
    public enum BuilderOption
    {
        None = 0,
        Selected = 1,
        Replace = Selected,
        Overwrite = Selected,
        BATCH = Selected
    }

    /// <summary>
    /// Which conversion Process runs: Observer applies the settings' attributes and value sets
    /// (the pages' Commit and Store, the point edit dialog's INSERT); CHANGE_P1..P4 are the point
    /// edit dialog's four other edits.
    /// </summary>
    public enum BuilderMode
    {
        Observer = 0,
        Commit = Observer,
        Store = Observer,
        Left = 1,
        Right = 2,
        OK = 3,
        Append = 4,
        Replace = 5,
        Cancel = 6,
        INSERT = Observer,
        CHANGE_P1 = 7,
        CHANGE_P2 = 8,
        CHANGE_P3 = 9,
        CHANGE_P4 = 10
    }

    private BuilderOption options;
    private BuilderMode mode;
    private GDataSource source;

    public BuilderOption GetOptions()
    {
        return options;
    }

    public void SetOptions(BuilderOption value)
    {
        options = value;
    }

    public BuilderMode GetStatus()
    {
        return mode;
    }

    public void SetMode(BuilderMode value)
    {
        mode = value;
    }

    public GDataSource GetSource()
    {
        return source;
    }

    public void SetSource(GDataSource value)
    {
        source = value;
    }

    public void SetRecord(GDataSource value)
    {
        SetSource(value);
    }

    public abstract DataObjectResult Process(GDataObject data, DataObjectContext context);

    public abstract void Reset();

    /// <summary>
    /// Walks the source (only its selected objects with the Selected option) and saves each object
    /// Process changed. False when there is no source or the walk stopped on an error.
    /// </summary>
    public bool Run()
    {
        if (source == null)
        {
            return false;
        }
        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.eOptions.eOptions_none, null);
        if ((options & BuilderOption.Selected) != 0)
        {
            cursor.SetSearchFlags(cursor.GetSearchFlags() | GDataSourceCursor.SearchFlags.SkipUnselected);
        }
        RecordHolder holder = new RecordHolder();
        holder.SetPayload(new FormulaEvaluator());
        holder.SetAccess(DataAccess.Write);
        bool result = cursor.ForEachObject(new DataObjectHandler(Process), holder);
        Reset();
        return result;
    }
}
