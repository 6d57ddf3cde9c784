/*
 * Compares a new point with a stored point of the same id and writes one row per comparison into a
 * twelve-column match table. InitializeColumns runs first to title the table and set the column
 * kinds, MatchPoint calls WriteRow for each point, and EndTable writes the trailer. The
 * DontStoreTempPointToDb flag turns all three table writers into no-ops. MatchPoint still compares
 * and may still replace the caller's point.
 */
using Zalsatra.Core.BaseTypes;
using System.Windows;
using System.Windows.Controls;

public sealed partial class PointRecorder2 : SourceSearchBase
{
    /// <summary>
    /// Read by every table writer and by MatchPoint; it stays at the enum's default until SetFlags
    /// is called.
    /// </summary>
    private RecordFlags m_TempPointFlags;

    public PointRecorder2()
    {
    }

    #region Get & Set

    public RecordFlags GetFlags4()
    {
        return m_TempPointFlags;
    }
    public void SetFlags(RecordFlags value)
    {
        m_TempPointFlags = value;
    }

    #endregion

    public void InitializeColumns()
    {
        if ((GetFlags4() & RecordFlags.DontStoreTempPointToDb) == RecordFlags.DontStoreTempPointToDb)
        {
            return;
        }
        // Writes the header row first, then the column kinds: 0 is the id, 1 to 4 are X, Y, Z and
        // precision, 5 to 8 are the second set that WriteRow fills from the existing point, and 9
        // to 11 are the differences.
        GetReference().BeginRecord(ResourceStrings8.PointMatchTitle());
        GetReference().TryWriteRow((ColumnDescriptor)ResourceStrings8.PointMatchColumns(), null);
        GetReference().SetFieldKind(0, ColumnKind.PntId, null);
        GetReference().SetFieldKind(1, ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(2, ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(3, ColumnKind.Coord_Z, null);
        GetReference().SetFieldKind(4, ColumnKind.Prec, null);
        GetReference().SetFieldKind(5, ColumnKind.Coord_X2, null);
        GetReference().SetFieldKind(6, ColumnKind.Coord_Y2, null);
        GetReference().SetFieldKind(7, ColumnKind.Coord_Z2, null);
        GetReference().SetFieldKind(8, ColumnKind.Prec2, null);
        GetReference().SetFieldKind(9, ColumnKind.CoordDiff_X, null);
        GetReference().SetFieldKind(10, ColumnKind.CoordDiff_Y, null);
        GetReference().SetFieldKind(11, ColumnKind.CoordDiff_Z, null);
        GetReference().WriteRecords(ActionMode.Refresh);
    }

    public void EndTable()
    {
        if ((GetFlags4() & RecordFlags.DontStoreTempPointToDb) == RecordFlags.DontStoreTempPointToDb)
        {
            return;
        }
        GetReference().WriteTrailer(ActionMode.Refresh);
    }

    /// <summary>
    /// A row always starts with the point id in column 0 and always ends with FlushRecords, whatever
    /// the match result.
    /// </summary>
    public void WriteRow(GPoint newPoint, GPoint existPoint, MatchResult setPointDuplFlags)
    {
        if ((GetFlags4() & RecordFlags.DontStoreTempPointToDb) == RecordFlags.DontStoreTempPointToDb)
        {
            return;
        }
        GetReference().SetValue(0, newPoint.PntId());
        // For identical points and for points whose precision differs, columns 1 and 2 each get a
        // span of 4 and a note text in place of coordinates.
        if (setPointDuplFlags == MatchResult.IdenticPnt)
        {
            GetReference().SetColumnSpan(1, 4, null);
            GetReference().SetTextValue(1, ResourceStrings8.IdenticalPointText());
            GetReference().SetFieldAlign(1, ColumnFormat2.Note, null);
            GetReference().SetColumnSpan(2, 4, null);
            GetReference().SetTextValue(2, ResourceStrings8.IdenticalPointText());
            GetReference().SetFieldAlign(2, ColumnFormat2.Note, null);
        }
        else if (setPointDuplFlags == MatchResult.DiffPrec)
        {
            GetReference().SetColumnSpan(1, 4, null);
            GetReference().SetTextValue(1, ResourceStrings8.UnfixedPointText());
            GetReference().SetFieldAlign(1, ColumnFormat2.Note, null);
            GetReference().SetColumnSpan(2, 4, null);
            GetReference().SetTextValue(2, ResourceStrings8.UnfixedPointText());
            GetReference().SetFieldAlign(2, ColumnFormat2.Note, null);
        }
        else
        {
            // Columns 1 and 2 are reset because an earlier row may have spanned them with a note;
            // span 0 and the kinds InitializeColumns gave them return them to coordinate cells.
            GetReference().SetColumnSpan(1, 0, null);
            GetReference().SetFieldKind(1, ColumnKind.Coord_X, null);
            GetReference().SetColumnSpan(2, 0, null);
            GetReference().SetFieldKind(2, ColumnKind.Coord_Y, null);
            if (existPoint != null)
            {
                GetReference().AddMeasurement(newPoint, SurveyTable.UpdateMode.Default);
                GetReference().SetValue(5, existPoint.GetCoordinateA());
                GetReference().SetValue(6, existPoint.GetCoordinateB());
                GetReference().SetValue(7, existPoint.GetCoordinateC());
                GetReference().SetValue(8, existPoint.GetPrecision());

                // Differences are existing minus new; for example, existing X 100.25 and new X
                // 100.20 give 0.05 in column 9. An axis missing on either point leaves its cell
                // unwritten.
                if (newPoint.HasCoordinateA() && existPoint.HasCoordinateA())
                {
                    GCoordinate coord = new GCoordinate(GCoordinate.CoordinateType.TypeX,
                        (double)existPoint.GetCoordinateA() - (double)newPoint.GetCoordinateA());
                    GetReference().SetValue(9, coord);
                }

                if (newPoint.HasCoordinateB() && existPoint.HasCoordinateB())
                {
                    GCoordinate coord = new GCoordinate(GCoordinate.CoordinateType.TypeY,
                        (double)existPoint.GetCoordinateB() - (double)newPoint.GetCoordinateB());
                    GetReference().SetValue(10, coord);
                }

                // The Z difference is written only when both points have coordinate C (Z).
                if (newPoint.HasCoordinateC() && existPoint.HasCoordinateC())
                {
                    GCoordinate coord = new GCoordinate(GCoordinate.CoordinateType.TypeZ,
                        (double)existPoint.GetCoordinateC() - (double)newPoint.GetCoordinateC());
                    GetReference().SetValue(11, coord);
                }
            }
            else
            {
                // MatchPoint passes a null existPoint for NonExistPnt, and that spans column 1
                // with the missing-point text.
                GetReference().SetColumnSpan(1, 4, null);
                GetReference().SetTextValue(1, ResourceStrings8.MissingPointText());
            }
        }

        GetReference().FlushRecords(null);
    }

    public MatchResult MatchPoint(ref GPoint pNewPoint, KeyBinding2 typCbForDuplPnt)
    {
        if (typCbForDuplPnt == null)
        {
            typCbForDuplPnt = new KeyBinding2();
        }
        MatchResult tempPntDuplFlags = MatchResult.NoDupl;
        // Looks up a stored point by the new point's id; a null result means the outcome is
        // NonExistPnt.
        GPoint existsPoint = AppHost.GetMessageHub().ResolvePoint(pNewPoint.PntId(), typCbForDuplPnt, DrawFlags.None);
        if (existsPoint == null)
        {
            tempPntDuplFlags = MatchResult.NonExistPnt;
        }
        else
        {
            AppHost.GetMeasurementConverter().ConvertPointAngles(existsPoint, -1, -1);
            ValueFormatter formatter = GeometryFactory.GetFormatter();
            // When the two points are not both fixed, order decides. An unfixed existing point
            // gives DiffPrec even if the new point is also unfixed; otherwise an unfixed new point
            // gives DiffCoordXYZ.
            if (!pNewPoint.IsFixed())
                tempPntDuplFlags = MatchResult.DiffCoordXYZ;
            if (!existsPoint.IsFixed())
                tempPntDuplFlags = MatchResult.DiffPrec;

            if (pNewPoint.IsFixed() && existsPoint.IsFixed())
            {
                bool coordinatesSame = true;

                // X and Y are compared after both are rounded by the formatter, allowing a
                // difference of 1e-08, so values that round alike count as equal.
                GCoordinate xCoord1 = formatter.RoundCoordinate(pNewPoint.GetCoordinateA(), -1);
                GCoordinate xCoord2 = formatter.RoundCoordinate(existsPoint.GetCoordinateA(), -1);
                if (!MathUtil.IsWithinTolerance((double)xCoord1, (double)xCoord2, 1e-08))
                {
                    coordinatesSame = false;
                }

                xCoord1 = formatter.RoundCoordinate(pNewPoint.GetCoordinateB(), -1);
                xCoord2 = formatter.RoundCoordinate(existsPoint.GetCoordinateB(), -1);
                if (!MathUtil.IsWithinTolerance((double)xCoord1, (double)xCoord2, 1e-08))
                {
                    coordinatesSame = false;
                }

                // An existing point without a type is given the user's default precision before
                // the comparison, and that change stays on the existing point.
                if (!existsPoint.HasType())
                    existsPoint.SetPrecision(AppHost.GetUserSettings().GetPointSettings().DefaultPrecision);
                if (pNewPoint.GetPrecision() != existsPoint.GetPrecision())
                    coordinatesSame = false;
                // Z is compared only when UseInterpolatedOrComputedPointZ is clear: the free state
                // must then match and, if both points are free, the rounded Z values must agree.
                // With the flag set, Z is ignored.
                if ((GetFlags4() & RecordFlags.UseInterpolatedOrComputedPointZ) != RecordFlags.UseInterpolatedOrComputedPointZ)
                {
                    if (pNewPoint.IsFree() != existsPoint.IsFree())
                        coordinatesSame = false;
                    else if (pNewPoint.IsFree() && existsPoint.IsFree())
                    {
                        GCoordinate val1 = formatter.RoundCoordinate(pNewPoint.GetCoordinateC(), -1);
                        GCoordinate val2 = formatter.RoundCoordinate(existsPoint.GetCoordinateC(), -1);
                        if (!MathUtil.IsWithinTolerance((double)val1, (double)val2, 1e-08))
                        {
                            coordinatesSame = false;
                        }
                    }
                }
                if (coordinatesSame)
                    tempPntDuplFlags = MatchResult.IdenticPnt;
                else
                    tempPntDuplFlags = MatchResult.DiffCoordXYZ;
            }
        }

        // The row is written before pNewPoint may be replaced, so the table shows the point as it
        // was passed in.
        WriteRow(pNewPoint, existsPoint, tempPntDuplFlags);

        // DiffCoordXYZ is only set after existsPoint was found, so existsPoint is not null here;
        // the caller's point is replaced through ref by the existing point's typed item.
        if (tempPntDuplFlags == MatchResult.DiffCoordXYZ)
        {
            if ((GetFlags4() & RecordFlags.UseInterpolatedOrComputedPointZ) == RecordFlags.UseInterpolatedOrComputedPointZ)
            {
                // With the Z flag set, the replacement keeps the new point's Z, or gets an empty Z
                // coordinate when the new point had none.
                if (pNewPoint.HasCoordinateC())
                {
                    GCoordinate zCoord = pNewPoint.GetCoordinateC();
                    pNewPoint = existsPoint.GetTypedItem();
                    pNewPoint.SetZValue((double)zCoord);
                }
                else
                {
                    pNewPoint = existsPoint.GetTypedItem();
                    pNewPoint.SetZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ));
                }
            }
            else
            {
                pNewPoint = existsPoint.GetTypedItem();
            }
        }
        return tempPntDuplFlags;
    }
}
