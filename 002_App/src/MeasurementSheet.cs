/*
 * Edits height-difference measurements in a grid where each row holds one ItemEntry and its
 * columns are addressed by the ColumnIds numbers. WriteEntry fills rows from imported measurement
 * data, from profiles or from single entries. ReadMeasurement and GetRowPoint read them back,
 * parsing cells with the formatter cloned in the constructor. Event handlers registered in the
 * constructor keep the result-state column and the block colours up to date after edits and row
 * changes. Empty rows separate blocks: RefreshRowStyles restarts its colouring at each one, and
 * UpdateResultState looks at the following row.
 */
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;

/// <summary>
/// Input form part for height differences (Measured data)
/// </summary>
public sealed class MeasurementSheet : SheetBase
{
    #region Fields

    /// <summary>
    /// Cached export columns, built on the first GetExtraItems call and reused after that.
    /// </summary>
    private List<ExportLabel> ColList;

    /// <summary>
    /// Column numbers shared by all cell calls; their order matches the headers built in
    /// GetExtraItems.
    /// </summary>
    public static class ColumnIds
    {
        public static readonly IntValue inputColBackPntId = new IntValue(1);
        public static readonly IntValue XRefColumn = new IntValue(2);
        public static readonly IntValue inputColDh_b = new IntValue(3);
        public static readonly IntValue inputColDh_f = new IntValue(4);
        public static readonly IntValue inputColDiffDist = new IntValue(5);
        public static readonly IntValue inputColZtarget = new IntValue(6);
        public static readonly IntValue inputColWantedDz = new IntValue(7);
        public static readonly IntValue inputColZ = new IntValue(8);
        public static readonly IntValue ResultStateColumn = new IntValue(9);
        public static readonly IntValue inputColPntCode = new IntValue(10);
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Form constructor
    /// </summary>
    /// <param name="m">Border container placeholder</param>
    /// <param name="title">The form tab header title</param>
    public MeasurementSheet(
        System.Windows.Controls.Border m,
        string title)
        : base(m, title)
    {
        // The sheet keeps its own clone of the global formatter, which GetRowPoint and
        // ReadMeasurement use to parse point ids.
        SetContext(GeometryFactory.GetFormatter().Clone());
        AddStateChanged(new ValueChangedHandler(OnRowStateChanged));
        AddParameterChanged(new ReportEventHandler(OnSelectionChanged));
        AddBand(new ViewChangedHandler(OnCellChanged));
        InitializeSheet();
    }

    #endregion

    public override List<ExportLabel> GetExtraItems()
    {
        if (ColList == null)
        {
            var columns = new List<ExportLabel>();

            void AddColumn(string header, int width)
            {
                var label = new ExportLabel();
                label.SetLabel(header);
                label.SetCount(width);
                columns.Add(label);
            }

            // Numeric columns take the width of their data type; the result-state column is fixed
            // at 5 and the code column at 20.
            AddColumn(CacheDecoder.LookupString(1405798041), GetTypeWidth(DataType.Num));
            AddColumn(CacheDecoder.LookupString(1405798142), GetTypeWidth(DataType.HeightDifference));
            AddColumn(CacheDecoder.LookupString(1405798095), GetTypeWidth(DataType.HeightDifference));
            AddColumn(CacheDecoder.LookupString(1405798106), GetTypeWidth(DataType.HeightDifference));
            AddColumn(CacheDecoder.LookupString(1405797925), GetTypeWidth(DataType.Distance));
            AddColumn(CacheDecoder.LookupString(1405797946), GetTypeWidth(DataType.Z));
            AddColumn(CacheDecoder.LookupString(1405797919), GetTypeWidth(DataType.Z));
            AddColumn(CacheDecoder.LookupString(1405798012), GetTypeWidth(DataType.Z));
            AddColumn(CacheDecoder.LookupString(1405798002), 5);
            AddColumn(CacheDecoder.LookupString(1405797957), 20);

            ColList = columns;
        }

        return ColList;
    }

    #region Public/private functions

    public override RowIndex ResolveIndex(
        RowIndex? row = null, SelectionInfo selection = SelectionInfo.None)
    {
        // The requested selection is passed on to the base index resolution.
        return base.ResolveIndex(row, selection);
    }

    public override void OnColumnChanged(RowIndex row)
    {
        // Applies per-row cell formats: height columns use the global formatter with right
        // alignment, the distance column gets its distance format, and the state and code columns
        // are centred.
        SetStyleAt(MeasurementSheet.ColumnIds.inputColBackPntId, row, AlignmentFlags.Right);
        ValueFormatter formatter = GeometryFactory.GetFormatter();
        SetHeightFormat(MeasurementSheet.ColumnIds.XRefColumn, row, formatter, AlignmentFlags.Right);
        SetHeightFormat(MeasurementSheet.ColumnIds.inputColDh_b, row, formatter, AlignmentFlags.Right);
        SetHeightFormat(MeasurementSheet.ColumnIds.inputColDh_f, row, formatter, AlignmentFlags.Right);
        SetHeightFormat(MeasurementSheet.ColumnIds.inputColZtarget, row, formatter, AlignmentFlags.Right);
        SetHeightFormat(MeasurementSheet.ColumnIds.inputColWantedDz, row, formatter, AlignmentFlags.Right);
        SetHeightFormat(MeasurementSheet.ColumnIds.inputColZ, row, formatter, AlignmentFlags.Right);
        SetStyle(MeasurementSheet.ColumnIds.ResultStateColumn, row, AlignmentFlags.Center);
        SetDistanceFormat(MeasurementSheet.ColumnIds.inputColDiffDist, row, formatter);
        SetStyle(MeasurementSheet.ColumnIds.inputColPntCode, row, AlignmentFlags.Center);
    }

    private void UpdateResultState(RowIndex row)
    {
        // A row can get a result only when its target height and back height difference are filled
        // and the next row is not empty.
        bool hasResult = !IsCellEmpty(MeasurementSheet.ColumnIds.inputColZtarget, row);
        if (IsCellEmpty(MeasurementSheet.ColumnIds.inputColDh_b, row))
            hasResult = false;
        if (IsRowEmpty(row + 1))
            hasResult = false;

        if (hasResult)
        {
            // An existing number is kept, so a state already set (such as 1) survives; only a
            // non-number cell is reset to 0.
            if (GetCellInfo(MeasurementSheet.ColumnIds.ResultStateColumn, row) != CellKind.Number)
            {
                SetFormatting(MeasurementSheet.ColumnIds.ResultStateColumn, row, StyleOptions.None);
                SetCellValue(MeasurementSheet.ColumnIds.ResultStateColumn, row,
                    new GNumericItem(0d));
            }
        }
        else
        {
            // Without a possible result the state cell is cleared to an empty, centred string,
            // which IsMarkedForCalculation reads as no data.
            SetStyle(MeasurementSheet.ColumnIds.ResultStateColumn, row, AlignmentFlags.Center);
            SetCellString(MeasurementSheet.ColumnIds.ResultStateColumn, row, string.Empty);
        }
    }

    private void OnCellChanged(object sender, CellLocator cell)
    {
        // Only edits in the target height or back height difference columns can change whether a
        // result is possible, so other columns are ignored.
        if ((int)cell.GetLocation().GetColumn() == (int)MeasurementSheet.ColumnIds.inputColZtarget ||
            (int)cell.GetLocation().GetColumn() == (int)MeasurementSheet.ColumnIds.inputColDh_b)
            UpdateResultState(cell.GetLocation().Row);
    }

    private void OnRowStateChanged(object sender, RowContext context)
    {
        // Only state changes owned by the sheet trigger a restyle.
        if (context.GetOwner() == RowOwner.Sheet)
            RefreshRowStyles();
    }

    private void OnSelectionChanged(object sender, RowEventArgs args)
    {
        if (args.GetSelection() == SelectionInfo.RowsChanged)
            RefreshRowStyles();
    }

    public void InitializeSheet()
    {
        base.CustomSetup();
    }

    /// <summary>
    /// Checks whether a data row is empty
    /// </summary>
    /// <param name="row">Data row</param>
    /// <returns>False, if a row has any data</returns>
    private bool IsRowEmpty(RowIndex row)
    {
        // A row counts as empty when its back point id, height difference and back height
        // difference cells are all blank or whitespace; other columns are not checked.
        return (string.IsNullOrWhiteSpace(GetCellText(
                    MeasurementSheet.ColumnIds.inputColBackPntId, row)) &&
                string.IsNullOrWhiteSpace(GetCellText(
                    MeasurementSheet.ColumnIds.XRefColumn, row)) &&
                string.IsNullOrWhiteSpace(GetCellText(
                    MeasurementSheet.ColumnIds.inputColDh_b, row)));
    }

    /// <summary>
    /// Coloring of the rows
    /// </summary>
    public void RefreshRowStyles()
    {
        // flip is true at the start and after each empty row, so the first row of each block turns
        // green and the rest of that block blue. Example: rows A, B, empty, C give A green, B
        // blue, C green.
        bool flip = true;
        for (RowIndex row = GetActiveColumn(); (int)row <= GetColumnCount(); row = row + 1)
        {
            if (IsRowEmpty(row))
            {
                flip = true;
                continue;
            }
            // The styled range spans from GetActiveRow() to GetRowCount() on this one row.
            CellRange2 rr = new CellRange2(GetActiveRow(), row, (IntValue)GetRowCount(), row);
            if (flip)
            {
                SetCellStyle(rr, CellStyle3.GreenBackground);
            }
            else
            {
                SetCellStyle(rr, CellStyle3.BlueBackground);
            }

            flip = false;
        }
    }

    private void WriteEntry(ItemEntry data)
    {
        // The entry goes into the row just above the one returned when resolving with ExpandDown.
        RowIndex row = ResolveIndex(null, SelectionInfo.ExpandDown) - 1;
        SetValue(MeasurementSheet.ColumnIds.inputColBackPntId, row, data.GetPntId(), AlignmentFlags.Right);
        // The entry's height difference goes to XRefColumn, its known height to the target column
        // and its height to the wanted Dz column.
        SetHeight(MeasurementSheet.ColumnIds.XRefColumn, row, data.GetHeightDiff());
        SetHeight(MeasurementSheet.ColumnIds.inputColDh_b, row, data.GetBackHeightDiff());
        SetHeight(MeasurementSheet.ColumnIds.inputColDh_f, row, data.GetForeHeightDiff());
        SetDistance(MeasurementSheet.ColumnIds.inputColDiffDist, row, data.GetDistance());
        SetValue(MeasurementSheet.ColumnIds.inputColZtarget, row, data.GetKnownHeight());
        SetValue(MeasurementSheet.ColumnIds.inputColWantedDz, row, data.GetHeight());
        SetCellString(MeasurementSheet.ColumnIds.inputColPntCode, row, data.GetCode());
        // The state is computed at write time, when the following row may still be empty and so
        // leave it blank.
        UpdateResultState(row);
    }

    public bool ImportMeasurements(GDataSource_MeasData data, ValueFormatter formatter)
    {
        if (data == null)
            return false;
        GMeasData dataItem;
        var cursor = new GDataSourceCursor(
            data, GDataSourceCursor.eOptions.eOptions_none, null);
        // A positive kind restricts the import to selected items.
        if (data.GetKind() > 0)
            cursor.SetSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
        int sentenceCounter = 0;
        // When the sheet already has more than one row, the import starts in a newly appended
        // block.
        if (GetColumnCount() > 1)
            ResolveIndex(null, SelectionInfo.AppendSelection);

        while (cursor.MoveNext())
        {
            dataItem = cursor.GetMeasData();
            // With RoundInputData set, the measurement's angles are converted before the row is
            // written.
            if (AppHost.GetUserSettings().GetCalculationSettings().RoundInputData)
                AppHost.GetMeasurementConverter().ConvertMeasAngles(dataItem);
            // Each station point after the first imported item starts a new block through an
            // appended selection.
            if (sentenceCounter > 0 &&
                dataItem.IsStationPoint())
            {
                ResolveIndex(null, SelectionInfo.AppendSelection);
            }
            var rec = new ItemEntry(dataItem);
            // The known height is set from the project point with the same id, but only when that
            // point has a third coordinate.
            IFullPointRecord point = AppHost.GetMessageHub().FindPoint(dataItem.PntId(), null, DrawFlags.None);
            if (point != null && point.HasCoordinateC())
                rec.SetKnownHeight(GHeight.FromNumeric(point.GetCoordinateC().AsNumericItem()));
            WriteEntry(rec);
            SetLocked(true);
            sentenceCounter++;
        }
        RefreshRowStyles();
        // Returns true even when the cursor yields no items; only a null source returns false.
        return true;
    }

    public void AddMeasurement(ItemEntry item)
    {
        WriteEntry(item);
    }

    public GPoint GetRowPoint(RowIndex row)
    {
        // A point is returned only when the wanted Dz cell has a value, the back point id parses
        // in any format and the wanted Dz reads as a number; any failing step gives null.
        if (HasCellValue(MeasurementSheet.ColumnIds.inputColWantedDz, row))
        {
            ColumnDescriptor id = (ColumnDescriptor)GetCellText(
                MeasurementSheet.ColumnIds.inputColBackPntId, row);
            if (id.HasValue())
            {
                GPoint backPnt = new GPoint(GDataObject.CreationOptions.None);
                if (GetContext().TryParsePointId((string)id, out GPntId pointId, ValueFormatter.ParseOptions.AnyFormat))
                {
                    backPnt.SetPntId(pointId);
                    if (TryGetDouble(MeasurementSheet.ColumnIds.inputColWantedDz, row, out double height))
                    {
                        backPnt.SetZValue(height);
                        backPnt.SetPntCode((GPntCode)GetCellText(
                                    MeasurementSheet.ColumnIds.inputColPntCode, row));
                        return backPnt;
                    }
                }
            }
        }
        return null;
    }

    private bool IsMarkedForCalculation(RowIndex row)
    {
        // Only an exact value of 1 marks a row, so the 0 written by UpdateResultState does not.
        if (!TryGetDouble(MeasurementSheet.ColumnIds.ResultStateColumn, row, out double res))
            return false; // No data
        return res == 1d;
    }

    /// <summary>
    /// Provides a height difference between two points prepared to be inserted into data source as an item
    /// </summary>
    /// <param name="row">Data row</param>
    /// <returns>Height difference item prepared to be inserted into data source</returns>
    public ItemEntry ReadMeasurement(RowIndex row)
    {
        var item = new ItemEntry();
        // The point id is parsed strictly here, unlike the any-format parse in GetRowPoint.
        item.SetPntId(GetContext().ParsePointId(
            GetCellText(MeasurementSheet.ColumnIds.inputColBackPntId, row),
            ValueFormatter.ParseOptions.Strict));
        item.SetHeightDiff(GHeight.FromNumeric(
            GetCellNumber(MeasurementSheet.ColumnIds.XRefColumn, row)));
        item.SetBackHeightDiff(GHeight.FromNumeric(
            GetCellNumber(MeasurementSheet.ColumnIds.inputColDh_b, row)));
        item.SetForeHeightDiff(GHeight.FromNumeric(
            GetCellNumber(MeasurementSheet.ColumnIds.inputColDh_f, row)));
        item.SetDistance(GDistance.FromNumeric(
            GetCellNumber(MeasurementSheet.ColumnIds.inputColDiffDist, row)));
        item.SetKnownHeight(GHeight.FromNumeric(
            GetCellNumber(MeasurementSheet.ColumnIds.inputColZtarget, row)));
        item.SetCode(
            GetCellText(MeasurementSheet.ColumnIds.inputColPntCode, row));
        item.SetCalculate(IsMarkedForCalculation(row));
        return item;
    }

    public void LoadMeasurements(RuleSet2 profiles)
    {
        // The view is refreshed once before any profile is written.
        RefreshView();
        foreach (HeightProfile profile in profiles)
        {
            foreach (ItemEntry entry in profile.Segments())
            {
                AddMeasurement(entry);
            }
            // After each profile's segments the row index is resolved with ExpandDown before the
            // next profile is added.
            ResolveIndex(null, SelectionInfo.ExpandDown);
        }
        RefreshRowStyles();
    }

    #endregion
}
