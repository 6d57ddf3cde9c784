using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data;
using Zalsatra.Core.Data.Index;

/// <summary>
/// The data options of the user settings (ProjectSettings.GetDataOptions): how point lists are ordered.
/// </summary>
[Setting(Section = "DataOptions")]
public sealed class ProxyTypes : ConfigurableItem
{
    /// <summary>
    /// Which proxy web requests use (ConnectionSettings.Mode): none (the state while nothing is
    /// configured), the system's proxy, or the manually entered address.
    /// </summary>
    public enum ProxyMode
    {
        None = 0,
        System,
        Manual
    }

    /// <summary>The choice of PointSettingsWindow's three option boxes (PointDataSettings.Mode).</summary>
    public enum OptionMode
    {
        First,
        Second,
        Third
    }

    /// <summary>Highlighted points sort before the others.</summary>
    private bool highlightedFirst;
    [Setting(Key = "HighlightedFirst")]
    public bool HighlightedFirst
    {
        get { return highlightedFirst; }
        set { highlightedFirst = value; }
    }

    /// <summary>The data type the lists are ordered by.</summary>
    private DataType orderedBy = DataType.NumPrefix;
    [Setting(Key = "OrderedBy")]
    public DataType OrderedBy
    {
        get { return orderedBy; }
        set { orderedBy = value; }
    }

    private ComparerSettings sortFlags = ComparerSettings.None;
    [Setting(Key = "SortFlags")]
    public ComparerSettings SortFlags
    {
        get { return sortFlags; }
        set { sortFlags = value; }
    }

    /// <summary>
    /// The ordering of the lists that AppHost builds its default comparer and table ordering from.
    /// </summary>
    public OrderingKey GetOrderingKey()
    {
        return new OrderingKey(OrderedBy, SortFlags);
    }
}
