using System;
using System.IO;
using ClosedXML.Excel;
using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Data
{
    // Workbook export through ClosedXML (ExcelSheetWriter) on a real workbook made by the test. The
    // writer takes its number formats from the start's shared formatter (GeometryFactory), whose
    // digits are the program's defaults: X 3, Z 3, horizontal angle 4, distance 3; angles are
    // written in the user's angle unit (gon in new settings).
    public class WorkbookExportTests
    {
        public WorkbookExportTests()
        {
            Zalsatra.Tests.Calc.ProgramStart.Register();
        }

        static string NewWorkbook()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zal-xl-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "sheet.xlsx");
            using (XLWorkbook book = new XLWorkbook())
            {
                book.AddWorksheet("S");
                book.SaveAs(path);
            }
            return path;
        }

        static GPoint Pt(double x, double y)
        {
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetXValue(x);
            p.SetYValue(y);
            return p;
        }

        [Fact]
        public void SavedWorkbookHoldsValuesWithTheDisplayDigits()
        {
            string path = NewWorkbook();
            GPoint point = Pt(1234.5678, 10.0);
            using (ExcelSheetWriter writer = new ExcelSheetWriter(path))
            {
                writer.WriteText(1, 1, "P1");
                writer.WriteCoordinate(2, 1, point.GetCoordinateA());
                writer.WriteCoordinate(2, 2, point.GetCoordinateC()); // no height: formatted, empty
                writer.WriteDistance(2, 3, new GDistance(10.25));
                writer.WriteAngle(2, 4, new GAngle(Math.PI / 2)); // in the user's unit: gon by default
                writer.WriteNumber(3, 1, 2.5);
                writer.Flush();
            }

            using (XLWorkbook book = new XLWorkbook(path))
            {
                IXLWorksheet sheet = book.Worksheet(1);
                Assert.Equal("P1", sheet.Cell(1, 1).GetString());
                Assert.Equal(1234.5678, sheet.Cell(2, 1).GetDouble());
                Assert.Equal("0.000", sheet.Cell(2, 1).Style.NumberFormat.Format);
                Assert.True(sheet.Cell(2, 2).IsEmpty());
                Assert.Equal("0.000", sheet.Cell(2, 2).Style.NumberFormat.Format);
                Assert.Equal(10.25, sheet.Cell(2, 3).GetDouble());
                Assert.Equal("0.000", sheet.Cell(2, 3).Style.NumberFormat.Format);
                Assert.Equal(100.0, sheet.Cell(2, 4).GetDouble(), 9);
                Assert.Equal("0.0000", sheet.Cell(2, 4).Style.NumberFormat.Format);
                Assert.Equal(2.5, sheet.Cell(3, 1).GetDouble());
            }
        }

        [Fact]
        public void WritesReachTheFileOnlyOnFlush()
        {
            string path = NewWorkbook();
            using (ExcelSheetWriter writer = new ExcelSheetWriter(path))
            {
                writer.WriteText(1, 1, "lost");
            }

            using (XLWorkbook book = new XLWorkbook(path))
            {
                Assert.True(book.Worksheet(1).Cell(1, 1).IsEmpty());
            }
        }

        [Fact]
        public void InsertedRowsShiftTheRowsBelowAndClearedRowsCloseUp()
        {
            using (ExcelSheetWriter writer = new ExcelSheetWriter(NewWorkbook()))
            {
                writer.WriteText(1, 1, "a");
                writer.WriteText(2, 2, "b");

                writer.WriteIndex(2, 2);
                Assert.Equal("b", writer.FormatValue(4, 2));
                CellRange2 used = writer.GetRange();
                Assert.Equal(1, used.GetFirstColumn().GetValue());
                Assert.Equal(1, used.GetFirstRow().GetValue());
                Assert.Equal(2, used.GetLastColumn().GetValue());
                Assert.Equal(4, used.GetLastRow().GetValue());

                writer.ClearRow(1);
                Assert.Equal("b", writer.FormatValue(3, 2));
                Assert.Equal("", writer.FormatValue(1, 1));
            }
        }

        [Fact]
        public void StylesGoToTheCellOrToTheWholeColumn()
        {
            string path = NewWorkbook();
            using (ExcelSheetWriter writer = new ExcelSheetWriter(path))
            {
                writer.WriteText(1, 1, "x");
                writer.WriteValue(1, 1, FontStyle.Italics | FontStyle.Red);
                writer.WriteValue(new RowIndex(), 3, FontStyle.Bold);
                writer.Flush();
            }

            using (XLWorkbook book = new XLWorkbook(path))
            {
                IXLWorksheet sheet = book.Worksheet(1);
                Assert.True(sheet.Cell(1, 1).Style.Font.Italic);
                Assert.False(sheet.Cell(1, 1).Style.Font.Bold);
                Assert.Equal(XLColor.Red, sheet.Cell(1, 1).Style.Font.FontColor);
                Assert.True(sheet.Column(3).Style.Font.Bold);
                Assert.False(sheet.Column(2).Style.Font.Bold);
            }
        }

        [Fact]
        public void MissingWorkbookIsRefused()
        {
            string path = Path.Combine(Path.GetTempPath(), "zal-xl-" + Path.GetRandomFileName(), "none.xlsx");
            Assert.ThrowsAny<IOException>(() => new ExcelSheetWriter(path));
        }
    }
}
