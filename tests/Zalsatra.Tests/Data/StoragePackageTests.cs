using System;
using System.Data.SQLite;
using System.IO;
using ClosedXML.Excel;
using Xunit;

namespace Zalsatra.Tests.Data
{
    // The stores of the data part (SqliteDataStore, GeoPackage export, ExcelSheetWriter) open their files
    // through System.Data.SQLite and ClosedXML. These checks make real temporary files with them, so a
    // package whose native library does not load on the running platform shows here.
    public class StoragePackageTests
    {
        [Fact]
        public void SqliteDatabaseFileIsCreatedWrittenAndReadBack()
        {
            string path = Path.Combine(Path.GetTempPath(), "zal-" + Guid.NewGuid().ToString("N") + ".sqlite");
            try
            {
                using (var connection = new SQLiteConnection("Data Source=" + path))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "CREATE TABLE points (id TEXT, x REAL, y REAL); INSERT INTO points VALUES ('1001', 100.5, 200.25);";
                        command.ExecuteNonQuery();
                    }
                }
                Assert.True(File.Exists(path));

                using (var connection = new SQLiteConnection("Data Source=" + path))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "SELECT id, x, y FROM points";
                        using (var reader = command.ExecuteReader())
                        {
                            Assert.True(reader.Read());
                            Assert.Equal("1001", reader.GetString(0));
                            Assert.Equal(100.5, reader.GetDouble(1));
                            Assert.Equal(200.25, reader.GetDouble(2));
                        }
                    }
                }
            }
            finally
            {
                SQLiteConnection.ClearAllPools();
                File.Delete(path);
            }
        }

        [Fact]
        public void WorkbookIsSavedAndOpenedAgain()
        {
            string path = Path.Combine(Path.GetTempPath(), "zal-" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                using (var workbook = new XLWorkbook())
                {
                    IXLWorksheet sheet = workbook.AddWorksheet("Points");
                    sheet.Cell(1, 1).Value = "1001";
                    sheet.Cell(1, 2).Value = 100.5;
                    sheet.Cell(1, 2).Style.NumberFormat.Format = "0.000";
                    workbook.SaveAs(path);
                }

                using (var workbook = new XLWorkbook(path))
                {
                    IXLWorksheet sheet = workbook.Worksheet(1);
                    Assert.Equal("1001", sheet.Cell(1, 1).GetString());
                    Assert.Equal(100.5, sheet.Cell(1, 2).GetDouble());
                    Assert.Equal("0.000", sheet.Cell(1, 2).Style.NumberFormat.Format);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
