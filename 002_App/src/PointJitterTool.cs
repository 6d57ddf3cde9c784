/*
 * Moves the points of a data source by random offsets within set limits and records each point in
 * a table with its new coordinates, offsets and original coordinates. ApplyJitter prepares the
 * options and the recorder's columns, then walks the source with JitterPoint as the callback and
 * the options as the shared context. Horizontal shifts apply only to points where IsFixed is true,
 * and height shifts only where IsFree is true.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;
using System;

public sealed class PointJitterTool : SourceSearchBase
{
    /// <summary>
    /// Set by the caller before ApplyJitter; each run replaces Generator and makes both limits
    /// positive.
    /// </summary>
    public JitterOptions options = new JitterOptions();

    public bool ApplyJitter(GDataSource source)
    {
        if (source == null)
        {
            return false;
        }
        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.eOptions.eOptions_none, null);
        if (options.SkipUnselected)
        {
            cursor.SetSearchFlags(cursor.GetSearchFlags() | GDataSourceCursor.SearchFlags.SkipUnselected);
        }
        options.SetAccess(DataAccess.Write);
        // A new unseeded Random for each run, so repeated runs usually give different offsets.
        options.Generator = new Random();
        // Limits are made positive so the offset range is symmetric about zero: -0.05 becomes
        // 0.05.
        if (options.MaxOffset.IsSignificant())
        {
            options.MaxOffset = (GDistance)Math.Abs(options.MaxOffset.GetValue());
        }
        if (options.MaxHeightOffset.IsSignificant())
        {
            options.MaxHeightOffset = (GHeight)Math.Abs(options.MaxHeightOffset.GetValue());
        }
        // A new recorder for each run; JitterPoint writes its rows into it through GetReference.
        SetReference(new PointRecorder());
        GetReference().BeginRecord(ResourceStrings7.GetMessage());
        GetReference().TryWriteRow((ColumnDescriptor)ResourceStrings7.GetTitle(), null);
        // Column kinds follow JitterColumn: id, new coordinates, offsets, then original
        // coordinates.
        GetReference().SetFieldKind(JitterColumn.PointId, ColumnKind.PntId, null);
        GetReference().SetFieldKind(JitterColumn.X, ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(JitterColumn.Y, ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(JitterColumn.Z, ColumnKind.Coord_Z, null);
        GetReference().SetFieldKind(JitterColumn.OffsetX, ColumnKind.CoordDiff_X, null);
        GetReference().SetFieldKind(JitterColumn.OffsetY, ColumnKind.CoordDiff_Y, null);
        GetReference().SetFieldKind(JitterColumn.OffsetZ, ColumnKind.CoordDiff_Z, null);
        GetReference().SetFieldKind(JitterColumn.OriginalX, ColumnKind.Coord_X2, null);
        GetReference().SetFieldKind(JitterColumn.OriginalY, ColumnKind.Coord_Y2, null);
        GetReference().SetFieldKind(JitterColumn.OriginalZ, ColumnKind.Coord_Z2, null);
        GetReference().WriteRecords(ActionMode.Table);
        if (source != null)
        {
            // When neither limit is significant no point is visited, and the table gets only its
            // header and trailer.
            if (options.MaxOffset.IsSignificant() || options.MaxHeightOffset.IsSignificant())
            {
                cursor.ForEachObject(new DataObjectHandler(JitterPoint), options);
            }
        }
        GetReference().WriteTrailer(ActionMode.Table);
        // The finished recorder is stored in the registry.
        ItemRegistry.Upsert(GetReference());
        // Returns false only for a null source.
        return true;
    }

    public DataObjectResult JitterPoint(GDataObject dataObject, DataObjectContext context)
    {
        GPoint point = dataObject as GPoint;
        JitterOptions jitter = context as JitterOptions;
        // The row starts from the point's current values; for a moved point, the shifted values
        // replace them below.
        GetReference().AddMeasurement(point, SurveyTable.UpdateMode.None);
        if (jitter.MaxOffset.IsSignificant() && point.IsFixed())
        {
            // NextDouble lies in [0, 1), so the offset lies in [-max, max). With max 0.05 and a
            // draw of 0.8: 2 × 0.8 × 0.05 − 0.05 = 0.03. Each axis draws its own number.
            double dx = (double)((GDistance)(2d * (jitter.Generator.NextDouble() * (double)jitter.MaxOffset)) - jitter.MaxOffset);
            double dy = (double)((GDistance)(2d * (jitter.Generator.NextDouble() * (double)jitter.MaxOffset)) - jitter.MaxOffset);
            // Original coordinates are recorded before the point is moved.
            GetReference().SetValue(JitterColumn.OriginalX, point.GetCoordinateA());
            GetReference().SetValue(JitterColumn.OriginalY, point.GetCoordinateB());
            point.SetXValue((double)point.GetCoordinateA() + dx);
            point.SetYValue((double)point.GetCoordinateB() + dy);
            GetReference().SetValue(JitterColumn.OffsetX, new GCoordinate(GCoordinate.CoordinateType.TypeX, dx));
            GetReference().SetValue(JitterColumn.OffsetY, new GCoordinate(GCoordinate.CoordinateType.TypeY, dy));
            // The X and Y columns were filled before the move: they take the shifted coordinates.
            GetReference().SetValue(JitterColumn.X, point.GetCoordinateA());
            GetReference().SetValue(JitterColumn.Y, point.GetCoordinateB());
        }
        if (jitter.MaxHeightOffset.IsSignificant() && point.IsFree())
        {
            // Same rule for height, using the height limit and its own draw.
            double dz = (double)((GHeight)(2d * (jitter.Generator.NextDouble() * (double)jitter.MaxHeightOffset)) - jitter.MaxHeightOffset);
            GetReference().SetValue(JitterColumn.OriginalZ, point.GetCoordinateC());
            point.SetZValue((double)point.GetCoordinateC() + dz);
            GetReference().SetValue(JitterColumn.OffsetZ, new GCoordinate(GCoordinate.CoordinateType.TypeZ, dz));
            GetReference().SetValue(JitterColumn.Z, point.GetCoordinateC());
        }
        // Writes this point's row whether or not it was moved.
        GetReference().FlushRecords(null);
        // The walk hands over a copy of each point: a status change has the moved copy stored.
        return DataObjectResult.EntryStatusChange;
    }

    /// <summary>
    /// Context passed to JitterPoint for every object; ApplyJitter fills Generator.
    /// </summary>
    public sealed class JitterOptions : DataObjectContext
    {
        public bool SkipUnselected;
        public GDistance MaxOffset;
        public GHeight MaxHeightOffset;
        public Random Generator;
    }

    /// <summary>
    /// Column keys of the result table.
    /// </summary>
    private enum JitterColumn
    {
        PointId,
        X,
        Y,
        Z,
        OffsetX,
        OffsetY,
        OffsetZ,
        OriginalX,
        OriginalY,
        OriginalZ,
    }
}
