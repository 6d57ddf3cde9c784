/*
 * Holds a sort order, a point code and a label for a grid row; the order and label fill the
 * Custom1 and Custom2 cells. Sorting compares point codes.
 */
using System;
using Zalsatra.Core.BaseTypes;

public sealed class SortableCode : RecordBase2, IComparable
{
    private int order;
	private GPntCode code;
	private string label;

	public int GetOrder()
	{
		return this.order;
	}

	public void SetOrder(int value)
	{
		this.order = value;
	}

    public GPntCode GetCode()
	{
		return this.code;
	}

	public void SetCode(GPntCode value)
	{
		this.code = value;
	}

    /// <summary>
    /// Sorting uses the code, not the order field. Any other object, including null, is logged and
    /// returns 1, so this instance sorts after it.
    /// </summary>
    public int CompareTo(object aObj)
    {
        SortableCode other = aObj as SortableCode;
        if (other == null) {
            Logger.Log(CacheDecoder.LookupString(1405769458));
            return 1;
        }
        return this.GetCode().CompareTo(other.GetCode());
    }

    public string GetLabel() { return this.label; }

    public void SetLabel(string value) { this.label = value; }

    public override object GetCellValue(ColumnKind aEntityType)
    {
        switch (aEntityType) {
 			case ColumnKind.Custom1: { return this.GetOrder().ToString(); }
 			case ColumnKind.Custom2: { return this.GetLabel(); }
        }
        return base.GetCellValue(aEntityType);
    }
}
