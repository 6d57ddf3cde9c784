using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Attributes of a point or measurement kept with it in the store (see GDataObject.GetAttributes).
    /// </summary>
    [Flags]
    public enum DataObjectAttributes
    {
        None = 0,
        Station = 1 << 0,
        Orientation = 1 << 1,
        Auxiliary = 1 << 2,
        Deactivated = 1 << 3,
        Deleted = 1 << 4,
        Hidden = 1 << 5,
        Highlighted = 1 << 6,
        Locked = 1 << 7,
        Selected = 1 << 8,
        ChangedAgainstDb = 1 << 9,
        Face = 1 << 10,
        GeographicPosition = 1 << 11,
        IndexCorrected = 1 << 12,
        RefractionCorrected = 1 << 13,
        CurvatureCorrected = 1 << 14,
        ScaleNotCorrected = 1 << 15,

        /// <summary>
        /// The attributes that give the kind of a point: station, orientation, auxiliary.
        /// </summary>
        Combined_PointType = Station | Orientation | Auxiliary,

        /// <summary>
        /// The corrections of the instrument's errors applied to a measurement.
        /// </summary>
        Combined_TheoErrors = IndexCorrected | RefractionCorrected | CurvatureCorrected | ScaleNotCorrected
    }
}
