/*
 * Wraps event args together with a row index and its owner, both set at construction and exposed
 * read-only.
 */
#pragma warning disable CS1591
public sealed class RowContext : DataSourceWrapper
{
    private readonly RowIndex myRow;
    private readonly RowOwner myOwner;

    public RowContext(EventArgsBase args, RowIndex row, RowOwner owner) : base(args)
    {
        myRow = row;
        myOwner = owner;
    }

    public RowIndex Row
    {
        get
        {
            return myRow;
        }
    }

    public RowOwner GetOwner()
    {
        return myOwner;
    }
} // of class 'RowContext'
