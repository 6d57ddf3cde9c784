using Xunit;

namespace Zalsatra.Tests.Data
{
    // The rows of an imported text file are split into fields (TextParser): at delimiters, with or
    // without empty fields, quoted fields whole; or by fixed column ranges.
    public class ImportFieldTests
    {
        static TextParser Parser(string delimiters, bool keepEmpty)
        {
            var parser = new TextParser();
            parser.SetWhitespace(delimiters);
            parser.SetKeepEmptyFields(keepEmpty);
            return parser;
        }

        [Fact]
        public void DelimitedRowGivesItsFieldsAndPositions()
        {
            var parser = Parser(";", false);

            Assert.True(parser.SplitFields("12;100.50;;200.25"));

            Assert.Equal(new[] { "12", "100.50", "200.25" }, parser.GetFields());
            Assert.Equal(new[] { 0, 3, 11 }, parser.GetPositions());
        }

        [Fact]
        public void EmptyFieldsAreKeptWhenAsked()
        {
            var parser = Parser(";", true);

            parser.SplitFields("12;;7;");

            Assert.Equal(new[] { "12", "", "7", "" }, parser.GetFields());
        }

        [Fact]
        public void QuotedFieldKeepsItsDelimiterAndLosesItsQuotes()
        {
            var parser = Parser(" ", false);
            parser.SetStripQuotes(true);

            parser.SplitFields("5 \"old well\" 3");

            Assert.Equal(new[] { "5", "old well", "3" }, parser.GetFields());
        }

        [Fact]
        public void FixedColumnsTakeInclusiveRanges()
        {
            var parser = new TextParser();
            var id = new TextParser.FieldRange();
            id.SetStart(0);
            id.SetEnd(3);
            var x = new TextParser.FieldRange();
            x.SetStart(4);
            x.SetEnd(-1);
            var missing = new TextParser.FieldRange();
            missing.SetStart(-1);

            Assert.True(parser.SplitFields("  12 345.67", new[] { id, x, missing }));

            Assert.Equal(new[] { "  12", " 345.67", "" }, parser.GetFields());
        }
    }
}
