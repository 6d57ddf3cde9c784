/*
 * Grid sheet helpers that set a cell's numeric range and decimals before writing height, adjusted
 * height or distance values, plus a one-column setup that locks the sheet on view changes.
 */
using System;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;

public class SheetBase : DiagramControl
{
    public SheetBase(Border pCurrPropertyListBorder, string pCaption) : base(pCurrPropertyListBorder, pCaption)
    {
    }

    public void SetHeight(IntValue pParent, RowIndex pS, GHeight pValue)
    {
        // Range and precision are set before the value, so the cell formats it with the height
        // precision from the display settings of GetContext().
        SetHeightFormat(pParent, pS, GetContext(), AlignmentFlags.HeightValue);
        SetCellValue(pParent, pS, pValue);
    }

    public void SetAdjustedHeight(IntValue pParent, RowIndex pS, GHeight pValue, LevellingSettings pGmTolCl)
    {
        // The value is scaled before display and gets two decimals only when its magnitude is
        // below 0.1. For example, 0.5 with scaleFactor 0.1 gives 0.05, shown with two decimals,
        // while 0.5 with scaleFactor 1 keeps one decimal. The cell is then highlighted.
        GHeight vAdjustPrecision = (GHeight)((double)pValue * pGmTolCl.scaleFactor);
        int vDecimalNum = 1;
        if (Math.Abs((double)vAdjustPrecision) < 0.1)
        {
            vDecimalNum = 2;
        }
        SetRange(pParent, pS, -99999f, 99999f, vDecimalNum, AlignmentFlags.PrecisionValue);
        SetCellValue(pParent, pS, vAdjustPrecision);
        SetCellStyle(pParent, pS, CellStyle3.Highlight);
    }

    public void SetDistance(IntValue pParent, RowIndex pS, GDistance pValue)
    {
        SetDistanceRange(pParent, pS);
        SetCellValue(pParent, pS, pValue);
    }

    public virtual void CustomSetup()
    {
        SetColumnCount(1);
        RefreshView();
        OnColumnChanged((RowIndex)1);
        AddBand(new ViewChangedHandler(OnViewChanged));
    }
    #region EventHandler
    private void OnViewChanged(object sender, CellLocator e)
    {
        SetLocked(true);
        // A view change at or past row GetColumnCount() resolves with Only_new_record; earlier
        // rows are only locked.
        if ((int)e.GetLocation().Row >= GetColumnCount())
        {
            ResolveIndex(null, SelectionInfo.Only_new_record);
        }
    }

    #endregion
    public void SetDistanceFormat(IntValue pParent, RowIndex pS, ValueFormatter pValue)
    {
        SetRange(pParent, pS, 0f, 9999f, pValue.GetDisplaySettings().GetDisplayPrecision(DataType.Distance), AlignmentFlags.DistanceValue);
    }

    public void SetHeightFormat(IntValue pParent, RowIndex pS, ValueFormatter pValue, AlignmentFlags pOptTypeThreadLevel)
    {
        SetRange(pParent, pS, -99999f, 99999f, pValue.GetDisplaySettings().GetDisplayPrecision(DataType.Height), pOptTypeThreadLevel);
    }
}
