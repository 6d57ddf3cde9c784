using System;

namespace Zalsatra.Core.Data
{
    /// <summary>
    /// Sort settings of a DataComparer.
    /// </summary>
    [Flags]
    public enum ComparerSettings
    {
        None = 0,
        SortDescending = 0x01,
        SortHighlightedFirst = 0x02
    }
}
