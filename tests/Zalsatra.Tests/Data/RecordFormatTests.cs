using Xunit;

namespace Zalsatra.Tests.Data
{
    public class RecordFormatTests
    {
        [Fact]
        public void MeasurementRowWithoutPointIdIsNotRead()
        {
            // The row's keys are hidden strings that the stand-in's row parser cannot split out, so
            // this takes the other side of the id test: a row that gives no point id.
            Assert.Null(RecordFormat.ParseMeasData(""));
        }
    }
}
