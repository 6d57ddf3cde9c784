/*
 * Writes two report sections through a PointRecorder, a points table and an observations table.
 * Each writer begins the section with its title and stops there when the filter is null. Otherwise
 * it adds label/value rows for source attributes that have values, using CopySourceField, and
 * writes the column header text. It then assigns a ColumnKind to every column, flags columns whose
 * data type the filter rejects, and finally calls WriteRecords. The points writer can also write a
 * row that centres two geometry names over the first and second coordinate column groups.
 */
using System;

using Zalsatra.Core.BaseTypes;

public static class PointExport
{
    /// <summary>
    /// The numeric values are used directly as cell indexes in the width loops below. CoordX
    /// through Origin (1 to 9) form the first group span and CoordX2 through ZpmzMeters (10 to 15)
    /// the second, so reordering members changes what those spans cover.
    /// </summary>
    private enum PointColumn
    {
        PointId,
        CoordX,
        CoordY,
        CoordZ,
        GeoB,
        GeoL,
        GeoH,
        Type,
        Prec,
        Origin,
        CoordX2,
        CoordY2,
        CoordZ2,
        Prec2,
        FsuMeters,
        ZpmzMeters,
        CadastreNum,
        CadastreName,
        Info1,
        Info2,
        Info3,
        Info4,
        Code,
        Note
    }
    /// <summary>
    /// Writes the points section. The title is always written. Only with a non-null filter does it
    /// go on to write the coordinate and height system rows, the header, the column setup, an
    /// optional group header row and the records.
    /// </summary>
    public static void WritePointRecord(PointRecorder recorder, Zalsatra.Core.Data.DataSource.GDataSource source, DataTypeFilter filter)
    {
        ExportField field;
        int firstWidth;
        int secondWidth;
        ColumnDescriptor firstHeader;
        ColumnDescriptor secondHeader;
        SurveyTable records;
        string firstName;
        string secondName;
        int firstIndex;
        int secondIndex;
        // The title is written before the null check, so a null filter yields a section holding
        // only its title.
        recorder.BeginRecord(TextResources.PointsTitle());
        if (filter == null)
        {
            return;
        }
        // Coordinate and height system rows appear only when the source has a non-empty value for
        // them.
        var table = new TextTable();
        CopySourceField(source, table, AttributeCatalog.AttributeKind.CoordinateSystem, TextResources.CoordinateSystemLabel());
        CopySourceField(source, table, AttributeCatalog.AttributeKind.HeightSystem, TextResources.HeightSystemLabel());
        recorder.ApplyLayout(table, FormatOptions.None);
        // hasCoords selects the two-coordinate-set layout: the first-set kinds (Coord_X1, Prec1
        // and so on), a header suffix and the group header row further down. When it is false the
        // plain kinds are used and Prec2 is flagged.
        var hasCoords = filter.AllowsCoords(source);
        recorder.TryWriteRow((ColumnDescriptor)TextResources.PointsHeader(), null);
        recorder.SetFieldKind(PointColumn.PointId, ColumnKind.PntId, null);
        if (hasCoords)
        {
            recorder.SetFieldKind(PointColumn.CoordX, ColumnKind.Coord_X1, null);
            recorder.SetFieldKind(PointColumn.CoordY, ColumnKind.Coord_Y1, null);
            recorder.SetFieldKind(PointColumn.CoordZ, ColumnKind.Coord_Z1, null);
            recorder.SetFieldKind(PointColumn.Prec, ColumnKind.Prec1, null);
        }
        else
        {
            recorder.SetFieldKind(PointColumn.CoordX, ColumnKind.Coord_X, null);
            recorder.SetFieldKind(PointColumn.CoordY, ColumnKind.Coord_Y, null);
            recorder.SetFieldKind(PointColumn.CoordZ, ColumnKind.Coord_Z, null);
            recorder.SetFieldKind(PointColumn.Prec, ColumnKind.Prec, null);
        }
        recorder.SetFieldKind(PointColumn.GeoB, ColumnKind.Geographic_B, null);
        recorder.SetFieldKind(PointColumn.GeoL, ColumnKind.Geographic_L, null);
        recorder.SetFieldKind(PointColumn.GeoH, ColumnKind.Geographic_H, null);
        recorder.SetFieldKind(PointColumn.Type, ColumnKind.Type, null);
        recorder.SetFieldKind(PointColumn.Origin, ColumnKind.Origin, null);
        recorder.SetFieldKind(PointColumn.CoordX2, ColumnKind.Coord_X2, null);
        recorder.SetFieldKind(PointColumn.CoordY2, ColumnKind.Coord_Y2, null);
        recorder.SetFieldKind(PointColumn.CoordZ2, ColumnKind.Coord_Z2, null);
        recorder.SetFieldKind(PointColumn.Prec2, ColumnKind.Prec2, null);
        recorder.SetFieldKind(PointColumn.FsuMeters, ColumnKind.KatuzeMer, null);
        recorder.SetFieldKind(PointColumn.ZpmzMeters, ColumnKind.ZpmzMer, null);
        recorder.SetFieldKind(PointColumn.CadastreNum, ColumnKind.CadastreNo, null);
        recorder.SetFieldKind(PointColumn.CadastreName, ColumnKind.CadastreName, null);
        recorder.SetFieldKind(PointColumn.Code, ColumnKind.Code, null);
        recorder.SetFieldKind(PointColumn.Note, ColumnKind.Note, null);
        recorder.SetFieldKind(PointColumn.Info1, ColumnKind.Text, null);
        recorder.SetFieldKind(PointColumn.Info2, ColumnKind.Text, null);
        recorder.SetFieldKind(PointColumn.Info3, ColumnKind.Text, null);
        recorder.SetFieldKind(PointColumn.Info4, ColumnKind.Text, null);
        // records is read once, after every kind is set; cells taken from it may be null, so each
        // access below is guarded.
        records = recorder.GetRecords();
        if (hasCoords)
        {
            // The same looked-up suffix is appended to the X, Y and Z headers, only in the two-set
            // layout.
            field = recorder.GetRecords().GetCell(PointColumn.CoordX);
            if (field != null)
            {
                field.GetHeader().Append(CacheDecoder.LookupString(1405706470));
            }
            field = records.GetCell(PointColumn.CoordY);
            if (field != null)
            {
                field.GetHeader().Append(CacheDecoder.LookupString(1405706470));
            }
            field = records.GetCell(PointColumn.CoordZ);
            if (field != null)
            {
                field.GetHeader().Append(CacheDecoder.LookupString(1405706470));
            }
        }
        records.MarkHeightCells(recorder);
        // Each column or column pair whose DataType the filter rejects gets its flag set. B covers
        // both GeoB and GeoL, Prec covers Prec and Prec2, and X2 covers CoordX2 and CoordY2.
        // PointId, CoordX and CoordY are never flagged.
        if (!filter.IsTypeAllowed(DataType.Z))
        {
            recorder.SetFieldFlag(PointColumn.CoordZ, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.B))
        {
            recorder.SetFieldFlag(PointColumn.GeoB, true, null);
            recorder.SetFieldFlag(PointColumn.GeoL, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.H))
        {
            recorder.SetFieldFlag(PointColumn.GeoH, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.Type))
        {
            recorder.SetFieldFlag(PointColumn.Type, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.Prec))
        {
            recorder.SetFieldFlag(PointColumn.Prec, true, null);
            recorder.SetFieldFlag(PointColumn.Prec2, true, null);
        }
        // Without a second coordinate set Prec2 is flagged even when the filter allows Prec.
        if (!hasCoords)
        {
            recorder.SetFieldFlag(PointColumn.Prec2, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.Origin))
        {
            recorder.SetFieldFlag(PointColumn.Origin, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.X2))
        {
            recorder.SetFieldFlag(PointColumn.CoordX2, true, null);
            recorder.SetFieldFlag(PointColumn.CoordY2, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.Z2))
        {
            recorder.SetFieldFlag(PointColumn.CoordZ2, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.Info1))
        {
            recorder.SetFieldFlag(PointColumn.Info1, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.Info2))
        {
            recorder.SetFieldFlag(PointColumn.Info2, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.Info3))
        {
            recorder.SetFieldFlag(PointColumn.Info3, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.Info4))
        {
            recorder.SetFieldFlag(PointColumn.Info4, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.CadastreMNo))
        {
            recorder.SetFieldFlag(PointColumn.FsuMeters, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.ZpmzM))
        {
            recorder.SetFieldFlag(PointColumn.ZpmzMeters, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.CadastreNo))
        {
            recorder.SetFieldFlag(PointColumn.CadastreNum, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.CadastreName))
        {
            recorder.SetFieldFlag(PointColumn.CadastreName, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.Code))
        {
            recorder.SetFieldFlag(PointColumn.Code, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.Note))
        {
            recorder.SetFieldFlag(PointColumn.Note, true, null);
        }
        // The group header row needs the two-set layout, geometries with ids 0 and 1, and
        // non-empty names for both; if any of these is missing no row is written and only the
        // records follow.
        if (hasCoords && source.GetGeometries().HasGeometryWithId(0) && source.GetGeometries().HasGeometryWithId(1))
        {
            firstName = source.GetGeometries()[0].GetName();
            secondName = source.GetGeometries()[1].GetName();
            if (!string.IsNullOrEmpty(firstName) && !string.IsNullOrEmpty(secondName))
            {
                // indentWidth covers the point id column plus one separator when that column is
                // visible, so the first name starts above CoordX. A hidden or missing id column
                // leaves the indent at 0.
                var indentWidth = 0;
                var idField = records.GetCell(PointColumn.PointId);
                if (idField != null && !idField.IsHidden())
                {
                    indentWidth += idField.GetWidth() + PointRecorder.GetDefaultNameLength();
                }
                firstWidth = 0;
                ExportField column;
                // firstWidth adds width plus GetDefaultNameLength for each visible column from
                // CoordX to Origin, and the separator counted after the last column is taken off
                // below. Example: visible widths 12, 12 and 10 with a separator length of 1 give
                // 13 + 13 + 11 = 37, then 36.
                for (firstIndex = Convert.ToInt32(PointColumn.CoordX); firstIndex <= Convert.ToInt32(PointColumn.Origin); firstIndex++)
                {
                    column = records.GetCell(firstIndex);
                    if (column != null && !column.IsHidden())
                    {
                        firstWidth += column.GetWidth() + PointRecorder.GetDefaultNameLength();
                    }
                }
                // If no column in the span is visible the width ends at minus the separator
                // length, which the length test below handles like a span too narrow for the name.
                firstWidth -= PointRecorder.GetDefaultNameLength();
                secondWidth = 0;
                // The second span runs from CoordX2 to ZpmzMeters; the cadastre, Info, Code and
                // Note columns lie outside both spans.
                for (secondIndex = Convert.ToInt32(PointColumn.CoordX2); secondIndex <= Convert.ToInt32(PointColumn.ZpmzMeters); secondIndex++)
                {
                    column = records.GetCell(secondIndex);
                    if (column != null && !column.IsHidden())
                    {
                        secondWidth += column.GetWidth() + PointRecorder.GetDefaultNameLength();
                    }
                }
                secondWidth -= PointRecorder.GetDefaultNameLength();
                var indent = new ColumnDescriptor();
                indent.Fill(' ', indentWidth);
                firstHeader = new ColumnDescriptor();
                // The name is centred with (width - length) / 2 spaces on the left and the rest on
                // the right, so an odd leftover space goes to the right. Example: width 36 and a
                // 7-character name give 14 spaces, the name, then 36 - 14 - 7 = 15 spaces.
                if (firstWidth > firstName.Length)
                {
                    var firstPad = (firstWidth - firstName.Length) / 2;
                    firstHeader.Fill(' ', firstPad);
                    firstHeader = (ColumnDescriptor)((string)firstHeader + firstName);
                    var firstTail = new ColumnDescriptor();
                    firstTail.Fill(' ', firstWidth - firstPad - firstName.Length);
                    firstHeader = (ColumnDescriptor)((string)firstHeader + (string)firstTail);
                }
                else
                {
                    // A name as long as or longer than its span is used bare, so the row no longer
                    // lines up with the columns below.
                    firstHeader = (ColumnDescriptor)firstName;
                }
                // The second name is centred over its own span the same way.
                secondHeader = new ColumnDescriptor();
                if (secondWidth > secondName.Length)
                {
                    var secondPad = (secondWidth - secondName.Length) / 2;
                    secondHeader.Fill(' ', secondPad);
                    secondHeader = (ColumnDescriptor)((string)secondHeader + secondName);
                    var secondTail = new ColumnDescriptor();
                    secondTail.Fill(' ', secondWidth - secondPad - secondName.Length);
                    secondHeader = (ColumnDescriptor)((string)secondHeader + (string)secondTail);
                }
                else
                {
                    secondHeader = (ColumnDescriptor)secondName;
                }
                // Writes one SubHead line made of the indent, the centred first name, the
                // GetDefaultName text in the gap between the spans, and the centred second name.
                recorder.WriteRaw((string)indent + (string)firstHeader + PointRecorder.GetDefaultName() + (string)secondHeader, ActionMode.SubHead);
            }
        }
        // Records are written last, after every kind and flag has been set.
        recorder.WriteRecords(ActionMode.Body);
    }
    /// <summary>
    /// Looks the attribute up in GetGeometryNames by kind and adds a label/value row with
    /// DataType.Unset and no cell flags. A null or empty value adds nothing, so absent attributes
    /// leave no blank rows.
    /// </summary>
    public static void CopySourceField(Zalsatra.Core.Data.DataSource.GDataSource source, TextTable table, AttributeCatalog.AttributeKind kind, string label)
    {
        var value = source.GetGeometryNames()[kind];
        if (!string.IsNullOrEmpty(value))
        {
            table.AddEntry(label, value, DataType.Unset, CellFlags.None);
        }
    }
    /// <summary>
    /// Writes the observations section; as in the points writer, the title comes before the
    /// null-filter check.
    /// </summary>
    public static void WriteObservationRecord(PointRecorder recorder, Zalsatra.Core.Data.DataSource.GDataSource source, DataTypeFilter filter)
    {
        recorder.BeginRecord(TextResources.ObservationsTitle());
        if (filter == null)
        {
            return;
        }
        // Builds eleven attribute rows, each present only when its value is non-empty, followed by
        // one blank line.
        var table = new TextTable();
        CopySourceField(source, table, AttributeCatalog.AttributeKind.Description, TextResources.DescriptionLabel());
        CopySourceField(source, table, AttributeCatalog.AttributeKind.CreateDate, TextResources.CreateDateLabel());
        CopySourceField(source, table, AttributeCatalog.AttributeKind.Observer, TextResources.ObserverLabel());
        CopySourceField(source, table, AttributeCatalog.AttributeKind.Project, TextResources.ProjectLabel());
        CopySourceField(source, table, AttributeCatalog.AttributeKind.ObservedObject, TextResources.ObservedObjectLabel());
        CopySourceField(source, table, AttributeCatalog.AttributeKind.Instrument, TextResources.InstrumentLabel());
        CopySourceField(source, table, AttributeCatalog.AttributeKind.ObservationDate, TextResources.ObservationDateLabel());
        CopySourceField(source, table, AttributeCatalog.AttributeKind.ObservationTime, TextResources.ObservationTimeLabel());
        CopySourceField(source, table, AttributeCatalog.AttributeKind.ScaleFactor, TextResources.ScaleFactorLabel());
        CopySourceField(source, table, AttributeCatalog.AttributeKind.Temperature, TextResources.TemperatureLabel());
        CopySourceField(source, table, AttributeCatalog.AttributeKind.Pressure, TextResources.PressureLabel());
        recorder.ApplyLayout(table, FormatOptions.None);
        recorder.WriteBlankLines(1);
        // The comment is written as two SubHead lines, the label and then the text, and is skipped
        // entirely when empty.
        string comment = source.GetGeometryNames()[AttributeCatalog.AttributeKind.Comment];
        if (!string.IsNullOrEmpty(comment))
        {
            recorder.WriteRaw(TextResources.CommentLabel(), ActionMode.SubHead);
            recorder.WriteRaw(comment, ActionMode.SubHead);
        }
        // Without measurement contents the method logs and returns after the title, attribute rows
        // and comment, so neither a header nor records are written.
        if (source.IsMeasContents())
        {
            recorder.TryWriteRow((ColumnDescriptor)TextResources.ObservationsHeader(), null);
        }
        else
        {
            Logger.Log(CacheDecoder.LookupString(1405768151));
            return;
        }
        // All thirteen ObservationColumn members get a ColumnKind whatever the filter; filtering
        // only adds flags afterwards.
        recorder.SetFieldKind(ObservationColumn.PointType, ColumnKind.ObservationType, null);
        recorder.SetFieldKind(ObservationColumn.ObservationPointId, ColumnKind.PntId, null);
        recorder.SetFieldKind(ObservationColumn.HzAngle, ColumnKind.HzAngle, null);
        recorder.SetFieldKind(ObservationColumn.ZAngle, ColumnKind.ZAngle, null);
        recorder.SetFieldKind(ObservationColumn.Distance, ColumnKind.Distance, null);
        recorder.SetFieldKind(ObservationColumn.HeightDifference, ColumnKind.HeightDifference, null);
        recorder.SetFieldKind(ObservationColumn.SignalHeight, ColumnKind.SignalHeight, null);
        recorder.SetFieldKind(ObservationColumn.OrthoRad, ColumnKind.OrthogonalRad, null);
        recorder.SetFieldKind(ObservationColumn.OrthoPerp, ColumnKind.OrthogonalPerp, null);
        recorder.SetFieldKind(ObservationColumn.LevellingBack, ColumnKind.LevellingBack, null);
        recorder.SetFieldKind(ObservationColumn.LevellingFwd, ColumnKind.LevellingFwd, null);
        recorder.SetFieldKind(ObservationColumn.LevellingSide, ColumnKind.LevellingSide, null);
        recorder.SetFieldKind(ObservationColumn.Code, ColumnKind.Code, null);
        // The point type column is flagged for non-polar sources, whatever the filter allows.
        if (!source.IsPolar())
        {
            recorder.SetFieldFlag(ObservationColumn.PointType, true, null);
        }
        // Every remaining optional column is flagged when the filter rejects its DataType;
        // ObservationPointId is never flagged.
        if (!filter.IsTypeAllowed(DataType.HzAngle))
        {
            recorder.SetFieldFlag(ObservationColumn.HzAngle, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.ZAngle))
        {
            recorder.SetFieldFlag(ObservationColumn.ZAngle, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.Distance))
        {
            recorder.SetFieldFlag(ObservationColumn.Distance, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.HeightDifference))
        {
            recorder.SetFieldFlag(ObservationColumn.HeightDifference, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.SignalHeight))
        {
            recorder.SetFieldFlag(ObservationColumn.SignalHeight, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.OrthogonalRad))
        {
            recorder.SetFieldFlag(ObservationColumn.OrthoRad, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.OrthogonalPerp))
        {
            recorder.SetFieldFlag(ObservationColumn.OrthoPerp, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.LevelBack))
        {
            recorder.SetFieldFlag(ObservationColumn.LevellingBack, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.LevelFwd))
        {
            recorder.SetFieldFlag(ObservationColumn.LevellingFwd, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.LevelSide))
        {
            recorder.SetFieldFlag(ObservationColumn.LevellingSide, true, null);
        }
        if (!filter.IsTypeAllowed(DataType.Code))
        {
            recorder.SetFieldFlag(ObservationColumn.Code, true, null);
        }
        recorder.WriteRecords(ActionMode.Body);
    }
    /// <summary>
    /// Column keys for the observations table, from PointType = 0 to Code = 12.
    /// </summary>
    public enum ObservationColumn
    {
        PointType = 0,
        ObservationPointId,
        HzAngle,
        ZAngle,
        LevellingBack,
        LevellingFwd,
        LevellingSide,
        Distance,
        HeightDifference,
        SignalHeight,
        OrthoRad,
        OrthoPerp,
        Code
    }
}
