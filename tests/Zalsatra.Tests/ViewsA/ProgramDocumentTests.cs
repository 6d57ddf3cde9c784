using Xunit;

namespace Zalsatra.Tests.ViewsA
{
    /// <summary>
    /// The import layout of ExportDialog: a text line is split into gap and value parts by fixed
    /// widths and separators.
    /// </summary>
    public class ProgramDocumentTests
    {
        private static ObjectTypeInfo Cell(int count, LineKind kind)
        {
            var cell = new ObjectTypeInfo();
            cell.SetCount(count);
            cell.SetKindOverride(kind);
            return cell;
        }

        [Fact]
        public void FixedAndDelimitedCellsSplitALine()
        {
            var program = new ProgramDocument();
            program.SetLine(" ");
            program.AddCell(Cell(2, LineKind.Fixed));
            program.AddCell(Cell(3, LineKind.Fixed));
            program.AddCell(Cell(0, LineKind.Fixed));
            program.AddCell(Cell(0, LineKind.Delimited));
            Assert.Equal(new[] { "ab", "123", "", "x" }, program.SplitLine("ab123  x y"));
        }

        [Fact]
        public void CellsPastTheEndOfTheLineAreEmpty()
        {
            var program = new ProgramDocument();
            program.SetLine(";");
            program.AddCell(Cell(0, LineKind.Delimited));
            program.AddCell(Cell(0, LineKind.Delimited));
            program.AddCell(Cell(4, LineKind.Fixed));
            Assert.Equal(new[] { "7", "8", "" }, program.SplitLine("7;;8"));
        }

        [Fact]
        public void ALayoutWithoutCellsIsNotValid()
        {
            var program = new ProgramDocument();
            Assert.False(program.IsValid());
            program.AddCell(Cell(1, LineKind.Fixed));
            Assert.True(program.IsValid());
        }
    }
}
