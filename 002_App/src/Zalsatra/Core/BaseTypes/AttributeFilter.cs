using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Which points a search takes (see GDataObject.MatchesFilter): stations (main points),
    /// orientations (reference points), or any point. Unknown matches none.
    /// </summary>
    [Flags]
    public enum AttributeFilter
    {
        None = 0,
        Detail = None,
        Station = 1 << 0,
        MainPoint = Station,
        Orientation = 1 << 1,
        ReferencePoint = Orientation,
        Unknown = 1 << 2,
        Tagged = 1 << 3,
        Selected = 1 << 4,
        LineStart = 1 << 5,
        SlopedDistance = 1 << 6,
        Before = 1 << 7,
        After = 1 << 8,
        Both = Before | After,
        Limited = 1 << 9,
        Full = 1 << 10
    }
}
