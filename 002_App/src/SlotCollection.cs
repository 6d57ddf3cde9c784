/// <summary>
/// Holds four PageRange slots, each created on its first access. An out-of-range index is logged
/// and gets a new PageRange that is not stored.
/// </summary>
public sealed class SlotCollection
{
    private PageRange[] f_Slots = new PageRange[4];

    public SlotCollection()
    {
    }

    public PageRange this[int index]
    {
        get
        {
            if (index < 0 || index >= f_Slots.Length)
            {
                Logger.Log(CacheDecoder.LookupString(1405695475) + index.ToString());
                return new PageRange();
            }
            if (f_Slots[index] == null)
            {
                f_Slots[index] = new PageRange();
            }
            return f_Slots[index];
        }
    }
}
