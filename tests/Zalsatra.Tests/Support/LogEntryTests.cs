using System;
using Xunit;

namespace Zalsatra.Tests.Support
{
    /// <summary>
    /// An entry of the error log as it is attached to a failure report.
    /// </summary>
    public class LogEntryTests
    {
        [Fact]
        public void DetailsCarryTheTimeAndTheEscapedText()
        {
            var entry = new LogEntry();
            entry.SetTimestamp(new DateTime(2026, 2, 1, 3, 4, 5));
            entry.SetCategory("a<b & c");
            Assert.Equal("dne 01.02.2026 03:04:05   a&lt;b &amp; c   ", entry.FormatDetails());
        }

        [Fact]
        public void DetailsAppendTheExceptionAndItsInnerMessage()
        {
            var entry = new LogEntry();
            entry.SetTimestamp(new DateTime(2026, 12, 31, 23, 59, 0));
            entry.SetCategory("save");
            entry.SetException(new InvalidOperationException("outer", new Exception("disk \"full\"")));
            Assert.Equal("dne 31.12.2026 23:59:00   save   zpráva systému: outer   disk &quot;full&quot;   ", entry.FormatDetails());
        }
    }
}
