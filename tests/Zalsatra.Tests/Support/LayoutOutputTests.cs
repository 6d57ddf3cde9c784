using Xunit;

namespace Zalsatra.Tests.Support
{
    /// <summary>
    /// Unit conversions of the print layout: millimetres, device-independent units (1/96 inch) and
    /// printer hundredths of an inch.
    /// </summary>
    public class LayoutOutputTests
    {
        [Fact]
        public void MillimetresAndDeviceUnitsConvertThroughTheInch()
        {
            Assert.Equal(96d, LayoutOutput.MmToDip(25.4), 9);
            Assert.Equal(793.7007874, LayoutOutput.MmToDip(210), 6);
            Assert.Equal(25.4, LayoutOutput.DipToMm(96), 9);
            Assert.Equal(793.92, LayoutOutput.ScaleDpi96To100(827), 9);
        }
    }
}
