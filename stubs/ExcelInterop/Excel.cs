// Stand-in for Microsoft.Office.Interop.Excel, the COM interface of the Excel program (a host
// program, not served here). Only the names that the program's code uses: ExcelReportWriter takes a
// Range and a border index in a signature and calls no member of them.
namespace Microsoft.Office.Interop.Excel
{
	public interface Range
	{
	}

	public enum XlBordersIndex
	{
		xlDiagonalDown = 5,
		xlDiagonalUp = 6,
		xlEdgeLeft = 7,
		xlEdgeTop = 8,
		xlEdgeBottom = 9,
		xlEdgeRight = 10,
		xlInsideVertical = 11,
		xlInsideHorizontal = 12
	}
}
