using System.IO;
using Xunit;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.ViewsC
{
    public class ToolInputTests
    {
        public ToolInputTests()
        {
            // Points take their active geometry from the converter that the start registers.
            Zalsatra.Tests.Calc.ProgramStart.Register();
        }

        /// <summary>
        /// ChainagePointEditor's alignment as the page loads it when it opens: the file's element
        /// rows (a straight from (0,0), an arc of radius 50 from (100,0), the end at (150,50)) are
        /// read, chained by SelectAlignment, and a point gets its chainage and offset.
        /// </summary>
        [Fact]
        public void TheAlignmentFileIsLoadedAndChainedForTheChainageTool()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllLines(file, new[] { "1 0 0", "2 100 0 50", "0 150 50" });
                AlignmentCalculator calc = new AlignmentCalculator();
                Assert.True(calc.LoadFromPath(new GPathName(file)));
                Assert.True(calc.TryProcess(new KeyBinding2(EventKind.SelectAlignment)));

                GPoint point = new GPoint(GDataObject.CreationOptions.None);
                point.SetXValue(30d);
                point.SetYValue(5d);
                Assert.NotNull(calc.FindPointOnAlignment(point, out GChainage chainage, out GDistance offset));
                Assert.Equal(30d, chainage.GetValue(), 9);
                Assert.Equal(5d, offset.GetValue(), 9);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
