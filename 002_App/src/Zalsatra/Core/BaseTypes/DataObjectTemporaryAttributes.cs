using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Attributes of a point or measurement kept only while the program runs (see GDataObject.TemporaryAttributes).
    /// </summary>
    [Flags]
    public enum DataObjectTemporaryAttributes
    {
        None = 0,
        Used = 1 << 0,
        Disabled = 1 << 1,
        MarkForDeletion = 1 << 2,
        Modified = 1 << 3,
        All = Used | Disabled | MarkForDeletion | Modified
    }
}
