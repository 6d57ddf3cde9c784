using Xunit;

namespace Zalsatra.Tests.Data
{
    // A line of a point code table file ("code=description") is read with ColumnDescriptor: the
    // key is the trimmed text before '=', the description the text after it; code parts are
    // counted and taken by their separator, quoted parts whole.
    public class CodeTableLineTests
    {
        [Fact]
        public void KeyAndDescriptionAreSplitAtTheEqualsSign()
        {
            ColumnDescriptor line = "  10 =Tree";

            Assert.True(line.Contains('='));
            Assert.Equal("10", (string)line.FieldAt(0, '=').Trim());
            Assert.Equal("Tree", (string)line.FieldAt(1, '='));
        }

        [Fact]
        public void CodePartsAreCountedAndTakenBySeparator()
        {
            ColumnDescriptor code = "10;20;35";

            Assert.Equal(3, code.CountFields(";"));
            Assert.Equal("20", (string)code.FieldAt(1, ";"));
            Assert.Equal("35", (string)code.FieldAt(2, ";"));
            Assert.Equal(string.Empty, (string)code.FieldAt(3, ";"));
        }

        [Fact]
        public void SeparatorInsideQuotesDoesNotSplit()
        {
            ColumnDescriptor line = "\"a=b\"=x";

            Assert.Equal(2, line.CountFields("="));
            Assert.Equal("x", (string)line.FieldAt(1, "="));
        }

        [Fact]
        public void KeysCompareIgnoringCaseAndBlankLinesAreEmpty()
        {
            ColumnDescriptor key = "Prefix";

            Assert.True(key.EqualsIgnoreCase("PREFIX"));
            Assert.False(key.EqualsExact("PREFIX"));
            Assert.True(new ColumnDescriptor("").IsEmpty());
            Assert.Equal("#", (string)new ColumnDescriptor("#comment").Left(1));
        }

        [Fact]
        public void ClearedKeyComparesInsteadOfThrowing()
        {
            ColumnDescriptor key = "10";
            key.ClearValue();

            Assert.False(key.Equals((ColumnDescriptor)"10"));
            Assert.True(ColumnDescriptor.EqualsIgnoreCase(key, null));
        }
    }
}
