/*
 * Writes a point's or a measurement's values into a TextParser as key and value pairs. Keys come
 * from CacheDecoder.LookupString, and values are formatted by a ValueFormatter. WritePoint and
 * WriteMeasurement both begin with WriteCommon, which writes the identifier parts, code, note and
 * type, and then add their own fields. A value whose presence check fails is written as an empty
 * string rather than left out, so each call writes a fixed set of keys; a null formatter is
 * replaced by GeometryFactory.GetFormatter().
 */
using Zalsatra.Core.BaseTypes;

public static class DataObjectExporter
{
    /// <summary>
    /// The identifier prefix, number, cadastre number and zpmz number are always written. The full
    /// identifier is formatted with AddFirstChar, and code, note and type fall back to empty when
    /// their checks fail.
    /// </summary>
    private static void WriteCommon(TextParser parser, GDataObject item, ValueFormatter formatter)
    {
        parser.SetPair(CacheDecoder.LookupString(1405744088), formatter.Format(item.PntId().GetNumPrefix()));
        parser.SetPair(CacheDecoder.LookupString(1405744080), formatter.Format(item.PntId().GetNumber()));
        parser.SetPair(CacheDecoder.LookupString(1405699596), formatter.Format(item.PntId(), ValueFormatter.FormatOptions.AddFirstChar));
        parser.SetPair(CacheDecoder.LookupString(1405705208), item.IsPntCodeValid() ? formatter.Format(item.GetCode()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405740607), item.HasNote2() ? item.GetNote() : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405699504), item.IsPntTypeFlagged() ? formatter.Format(item.GetType()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405743912), formatter.Format(item.PntId().GetCadastreNo()));
        parser.SetPair(CacheDecoder.LookupString(1405743906), formatter.Format(item.PntId().GetZpmzNo()));
    }
    /// <summary>
    /// Fills the common fields first, then the point's own precision, origin, cadastre and zpmz
    /// numbers, its coordinates, its secondary geometry values and extended info slots 0 to 3.
    /// </summary>
    public static void WritePoint(TextParser parser, GPoint point, ValueFormatter formatter)
    {
        if (formatter == null)
        {
            formatter = GeometryFactory.GetFormatter();
        }
        WriteCommon(parser, point, formatter);
        parser.SetPair(CacheDecoder.LookupString(1405699614), point.HasType() ? formatter.Format(point.GetPrecision()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405689341), point.HasArea() ? formatter.Format(point.GetOrigin()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405743925), formatter.Format(point.GetCadastreNo()));
        parser.SetPair(CacheDecoder.LookupString(1405740382), formatter.Format(point.GetZpmzNo()));
        // Written empty when the point has no secondary geometry; here the value is guarded by a
        // null check rather than by a Has method.
        parser.SetPair(CacheDecoder.LookupString(1405699192), point.GetSecondaryGeometry() != null ? formatter.Format(point.GetSecondaryGeometry().GetPrecision()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405707203), point.HasCoordinateA() ? formatter.Format(point.GetCoordinateA()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405699590), point.HasCoordinateB() ? formatter.Format(point.GetCoordinateB()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405701194), point.HasCoordinateC() ? formatter.Format(point.GetCoordinateC()) : string.Empty);
        // Without HasPoint, the three secondary coordinate keys are still written, empty, so every
        // point yields the same keys. Inside the branch, each coordinate has its own presence
        // check.
        if (point.HasPoint())
        {
            parser.SetPair(CacheDecoder.LookupString(1405699182), point.GetSecondaryGeometry().HasCoordinateA() ? formatter.Format(point.GetSecondaryGeometry().GetCoordinateA()) : string.Empty);
            parser.SetPair(CacheDecoder.LookupString(1405699175), point.GetSecondaryGeometry().HasCoordinateB() ? formatter.Format(point.GetSecondaryGeometry().GetCoordinateB()) : string.Empty);
            parser.SetPair(CacheDecoder.LookupString(1405740390), point.GetSecondaryGeometry().HasCoordinateC() ? formatter.Format(point.GetSecondaryGeometry().GetCoordinateC()) : string.Empty);
        }
        else
        {
            parser.SetPair(CacheDecoder.LookupString(1405699182), string.Empty);
            parser.SetPair(CacheDecoder.LookupString(1405699175), string.Empty);
            parser.SetPair(CacheDecoder.LookupString(1405740390), string.Empty);
        }
        // Each extended info slot gets its key, with an empty value when HasIndex reports the slot
        // absent.
        parser.SetPair(CacheDecoder.LookupString(1405743883), point.HasIndex(0) ? formatter.Format(point.GetExtendedInfo(0).GetValue()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405743903), point.HasIndex(1) ? formatter.Format(point.GetExtendedInfo(1).GetValue()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405743891), point.HasIndex(2) ? formatter.Format(point.GetExtendedInfo(2).GetValue()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405743975), point.HasIndex(3) ? formatter.Format(point.GetExtendedInfo(3).GetValue()) : string.Empty);
    }
    /// <summary>
    /// Writes the same common fields as for a point, followed by angle, distance, height
    /// difference, target height, orthogonal and levelling values, each empty when absent.
    /// </summary>
    public static void WriteMeasurement(TextParser parser, GMeasData measurement, ValueFormatter formatter)
    {
        if (formatter == null)
        {
            formatter = GeometryFactory.GetFormatter();
        }
        WriteCommon(parser, measurement, formatter);
        // This key is the same one WriteCommon wrote for the type; the measurement writes its type
        // again under it.
        parser.SetPair(CacheDecoder.LookupString(1405699504), measurement.IsPntTypeFlagged() ? formatter.Format(measurement.GetType()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405689153), measurement.HasHzAngle() ? formatter.Format(measurement.GetHzAngle()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405743995), measurement.HasZAngle() ? formatter.Format(measurement.GetZAngle()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405689153), measurement.HasHzAngle() ? formatter.Format(measurement.GetHzAngle()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405699601), measurement.HasDistance() ? formatter.Format(measurement.GetDistance()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405703094), measurement.HasHeightDifference() ? formatter.Format(measurement.GetHeightDifference()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405689005), measurement.HasTargetHeight() ? formatter.Format(measurement.GetTargetHeight()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405740516), measurement.HasOrthogonalRad() ? formatter.Format(measurement.GetOrthogonalRad()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405740532), measurement.HasOrthogonalPerp() ? formatter.Format(measurement.GetOrthogonalPerp()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405743987), measurement.HasLevellingBack() ? formatter.Format(measurement.GetLevellingBack()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405743938), measurement.HasLevellingForward() ? formatter.Format(measurement.GetLevellingForward()) : string.Empty);
        parser.SetPair(CacheDecoder.LookupString(1405743952), measurement.HasLevellingSide() ? formatter.Format(measurement.GetLevellingSide()) : string.Empty);
    }
}
