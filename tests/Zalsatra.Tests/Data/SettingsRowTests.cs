using Xunit;

namespace Zalsatra.Tests.Data
{
    // Values of one settings row (ParameterBag, what the ini reader hands on): keys match ignoring case,
    // the first pair of a key wins, and a flag is read from 0 / 1 / 2.
    public class SettingsRowTests
    {
        [Fact]
        public void KeysMatchIgnoringCaseAndFirstPairWins()
        {
            var row = new ParameterBag();
            row.Add("Count", "12");
            row.Add("COUNT", "99");
            row.Add("", "ignored");

            Assert.Equal(2, row.GetCount());
            Assert.Equal(12, row.GetInt("count"));
            Assert.Equal(string.Empty, row.GetString("missing"));
            Assert.Null(row.GetInt("missing"));
        }

        [Fact]
        public void FlagIsReadFromItsNumber()
        {
            var row = new ParameterBag();
            row.Add("off", "0");
            row.Add("on", "1");
            row.Add("unset", "2");
            row.Add("other", "7");
            row.Add("empty", " ");
            row.Add("text", "yes");

            Assert.False(row.GetBool("off", true));
            Assert.True(row.GetBool("on", false));
            Assert.Null(row.GetBool("unset", true));
            Assert.True(row.GetBool("other", true));
            Assert.False(row.GetBool("empty", false));
            Assert.True(row.GetBool("missing", true));
            Assert.Null(row.GetBool("text", true));
        }
    }
}
