using Xunit;

namespace Zalsatra.Tests.Data
{
    public class RecordFormatterTests
    {
        [Fact]
        public void CompilingANewFormatUsesOnlyItsOwnFields()
        {
            // A template names a field without the one-character kind prefix of its marker.
            string x = CacheDecoder.LookupString(1405717157).Substring(1);
            string y = CacheDecoder.LookupString(1405717182).Substring(1);
            RecordFormatter formatter = new RecordFormatter();
            formatter.SetFormatString("<" + x + ":3>");
            Assert.True(formatter.Compile());
            formatter.SetFormatString("<" + y + ":5>");
            Assert.True(formatter.Compile());
            // An unset field is written as blanks of its width.
            Assert.True(formatter.Render(out string line));
            Assert.Equal(new string(' ', 5), line);
        }
    }
}
