/*
 * Holds a keyed item and a database id. Both start at their default values and change only through
 * the setters.
 */
using Zalsatra.Core.BaseTypes;

public sealed class Binding2
{
    private IKeyedItem target;
    private GDbId dbId;

    public IKeyedItem GetTarget()
    {
        return target;
    }

    public void SetTarget(IKeyedItem value)
    {
        target = value;
    }

    public GDbId GetDbId()
    {
        return dbId;
    }

    public void SetDbId(GDbId value)
    {
        dbId = value;
    }
}
