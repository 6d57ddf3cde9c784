/// <summary>
/// Holds one ColumnDefinition3 array, null until SetItems; GetItems returns the stored reference.
/// </summary>
public sealed
class ItemArrayHolder
{
    private ColumnDefinition3[] items;

    public ItemArrayHolder()
    {
    }

    public ColumnDefinition3[] GetItems()
    {
        return items;
    }

    public void SetItems(ColumnDefinition3[] value)
    {
        items = value;
    }
}
