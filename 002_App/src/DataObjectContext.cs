using Zalsatra.Core.Data.DataSource;

/// <summary>
/// State handed to each call of a DataObjectHandler while GDataSourceCursor.ForEachObject walks a
/// source: the cursor, the transaction the writes share, and whether changed objects are saved.
/// Tools derive from it to carry their own options.
/// </summary>
public class DataObjectContext
{
    private GDataSourceCursor cursor;
    private IScope earlyOut;
    private ModifierOptions options;
    private GDataSource.StoreOptions changeRefPolicy;

    public DataObjectContext()
    {
    }

    public GDataSourceCursor getCursor()
    {
        return cursor;
    }

    public void setNewCursor(GDataSourceCursor value)
    {
        cursor = value;
    }

    public IScope getEarlyOut()
    {
        return earlyOut;
    }

    public void setEarlyOut(IScope value)
    {
        earlyOut = value;
    }

    public ModifierOptions getOptions()
    {
        return options;
    }

    public void setOptions(ModifierOptions value)
    {
        options = value;
    }

    public GDataSource.StoreOptions getChangeRefPolicy()
    {
        return changeRefPolicy;
    }

    public void setChangeRefPolicy(GDataSource.StoreOptions value)
    {
        changeRefPolicy = value;
    }

    /// <summary>
    /// Write access makes the walk save the objects whose status the handler changed.
    /// </summary>
    public void SetAccess(DataAccess access)
    {
        if (access == DataAccess.Write)
        {
            options |= ModifierOptions.SaveNewStatus;
        }
        else
        {
            options &= ~ModifierOptions.SaveNewStatus;
        }
    }
}
