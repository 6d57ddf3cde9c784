using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Core
{
    /// <summary>
    /// Point ids and their numbers: prefix (cadastre + zone), numeral, text ids; stepping,
    /// comparing and writing them.
    /// </summary>
    public class PointIdTests
    {
        public PointIdTests()
        {
            QuietReporter.Install();
        }

        [Fact]
        public void PrefixSplitsIntoCadastreAndZone()
        {
            var prefix = new GNumPrefix(61047002585L);
            Assert.Equal(610470, prefix.GetCadastreNo().GetValue());
            Assert.Equal(2585, (int)prefix.GetZoneNumber());
            Assert.Equal(GPntId.IdStatus.Full, prefix.PntIdType);
            Assert.Equal(GPntId.IdStatus.Short, new GNumPrefix(2585L).PntIdType);
            Assert.Equal(62514102585UL, prefix.WithSuffix(625141).GetValue());
        }

        [Fact]
        public void LongIdSplitsIntoPrefixAndNumber()
        {
            // With 4-digit numerals, 61047002585 * 10000 + 7 is prefix 61047002585, number 7.
            var id = new GPntId(610470025850007L);
            Assert.Equal(61047002585UL, id.GetPrefix().GPref);
            Assert.Equal(7, id.GetNumber2().Value);
            Assert.Equal("61047002585.7", id.ToString());
            // A small value has no prefix.
            Assert.False(new GPntId(5001).GetPrefix().IsAssigned());
        }

        [Fact]
        public void NumericIdStepsAndCarriesIntoPrefix()
        {
            var id = new GPntId(new GNumPrefix(5L), new GNum(41));
            Assert.Equal(42, id.Next().GetNumber2().Value);
            Assert.Equal(5UL, id.Next().GetPrefix().GPref);
            // 9999 + 1 passes the numeral range: the prefix grows by one and the number restarts at 1.
            GPntId carried = new GPntId(new GNumPrefix(5L), new GNum(9999)).Next();
            Assert.Equal(6UL, carried.GetPrefix().GPref);
            Assert.Equal(1, carried.GetNumber2().Value);
            // Stepping below 1 gives number 1 without prefix.
            Assert.Equal("1", new GPntId(new GNumPrefix(5L), new GNum(1)).Previous().ToString());
        }

        [Fact]
        public void TextIdStepsItsLastDigitRun()
        {
            Assert.Equal("A13B", new GPntId("A12B").Next().GetText());
            Assert.Equal("P010", new GPntId("P009").Next().GetText());
            Assert.Equal("AB1", new GPntId("AB").Next().GetText());
            Assert.True(new GPntId("AB").HasSuffix());
        }

        [Fact]
        public void IdsCompareByPrefixOrByNumberFirst()
        {
            var a = new GPntId(new GNumPrefix(1L), new GNum(7));
            var b = new GPntId(new GNumPrefix(2L), new GNum(5));
            Assert.True(a.CompareTo2(b) < 0);   // prefix first
            Assert.True(a.CompareTo((IKeyedItem)b) > 0);   // number first
            Assert.Equal(0, a.PrefixlessComparing(new GPntId(new GNumPrefix(9L), new GNum(7))));
            // Text ids sort after every numeric id.
            Assert.True(new GPntId("A1").CompareTo2(a) > 0);
        }

        [Fact]
        public void IdsAreEqualByPrefixAndNumberOrByText()
        {
            var a = new GPntId(new GNumPrefix(3L), new GNum(12));
            Assert.True(GPntId.AreEqual(a, new GPntId(new GNumPrefix(3L), new GNum(12))));
            Assert.False(GPntId.AreEqual(a, new GPntId(new GNumPrefix(4L), new GNum(12))));
            Assert.True(GPntId.AreEqualByNumber(a, new GPntId(new GNumPrefix(4L), new GNum(12))));
            Assert.True(GPntId.AreEqual(new GPntId("K1"), new GPntId("K1")));
            Assert.False(GPntId.AreEqual(new GPntId("12"), new GPntId(12)));
            Assert.True(GPntId.AreEqual(null, null));
        }

        [Fact]
        public void IdTakesPrefixOnlyForNumericNumbers()
        {
            // A text number always gets an empty prefix.
            var text = new GPntId(new GNumPrefix(7L), new GNum("X5"));
            Assert.False(text.GetPrefix().IsAssigned());
            var withZone = new GPntId(new GPntId(new GNumPrefix(61047002585L), new GNum(3)), (GZoneNumber)12);
            Assert.Equal(61047000012UL, withZone.GetPrefix().GPref);
            Assert.Equal(3, withZone.GetNumber2().Value);
        }

        [Fact]
        public void UnassignedIdShowsTheUnassignedCaption()
        {
            // IsNumberAssigned is true when the number is assigned.
            Assert.False(new GPntId().IsNumberAssigned());
            Assert.True(new GPntId(4).IsNumberAssigned());
            Assert.Equal(Zalsatra.Shared.Localization.UnassignedString, new GPntId().GetDisplayText());
            Assert.Equal("4", new GPntId(4).GetDisplayText());
        }
    }
}
