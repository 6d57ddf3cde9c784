/*
 * Converts layout measurements between millimeters, WPF device-independent units and printer
 * units, and holds the page margins and world extent used when placing output. Positions add the
 * left or top margin before converting, sizes convert as they are, and ComputeScale fits the
 * extent into a visual. The page-size helpers start from the printer's default paper, prefer the
 * print ticket's media size and swap sides for landscape.
 */
using System.Windows;

public sealed class LayoutOutput
{
    /// <summary>
    /// Margins are added in millimeters to positions by ToDipWithLeftMargin and Top.
    /// </summary>
    private readonly PageMargins margins = new PageMargins();
    private readonly Extent extent = new Extent();

    public LayoutOutput()
    {
    }

    public PageMargins GetMargins()
    {
        return this.margins;
    }

    /// <summary>
    /// The area in world units the output shows (a map view keeps its bounds here).
    /// </summary>
    public Extent GetExtent()
    {
        return this.extent;
    }

    /// <summary>
    /// The scale that fits the extent into the visual's size: the smaller of the width and height
    /// ratios. With no extent or a visual without size, 1.
    /// </summary>
    public double ComputeScale(System.Windows.Media.Visual visual)
    {
        FrameworkElement element = visual as FrameworkElement;
        double width = this.extent.GetMaxX() - this.extent.GetMinX();
        double height = this.extent.GetMaxY() - this.extent.GetMinY();
        if (element == null || width <= 0 || height <= 0 || element.ActualWidth <= 0 || element.ActualHeight <= 0)
        {
            return 1;
        }
        // The smaller ratio keeps the whole extent visible: a 1000×500 extent in an 800×600
        // element gives min(0.8, 1.2) = 0.8.
        return System.Math.Min(element.ActualWidth / width, element.ActualHeight / height);
    }

    /// <summary>
    /// A box of world coordinates: minimum and maximum X and Y.
    /// </summary>
    public sealed class Extent
    {
        private double minX;
        private double maxX;
        private double minY;
        private double maxY;

        public double GetMinX() { return minX; }
        public void SetMinX(double value) { minX = value; }
        public double GetMaxX() { return maxX; }
        public void SetMaxX(double value) { maxX = value; }
        public double GetMinY() { return minY; }
        public void SetMinY(double value) { minY = value; }
        public double GetMaxY() { return maxY; }
        public void SetMaxY(double value) { maxY = value; }
    }

    public static double MmToDip(double value)
    {
        // 96 units per inch over 25.4 mm per inch: 25.4 mm gives 96, and 210 mm gives about 793.7.
        return value / 25.4 * 96;
    }

    public static double DipToMm(double value)
    {
        // Inverse of MmToDip: 96 gives 25.4 mm.
        return value * 25.4 / 96;
    }

    public static double ScaleDpi96To100(double value)
    {
        // Turns hundredths of an inch, the unit of printer paper sizes, into 96-per-inch units:
        // 850 becomes 816, which is 8.5 inches.
        return value * 96 / 100;
    }

    public double ToDipWithLeftMargin(double millimeters)
    {
        return LayoutOutput.MmToDip(millimeters + this.GetMargins().GetLeft());
    }

    public double Top(double millimeters)
    {
        return LayoutOutput.MmToDip(millimeters + this.GetMargins().GetTop());
    }

    /// <summary>
    /// Widths and heights are lengths, so no margin is added, unlike the position methods.
    /// </summary>
    public double ToDipWidth(double millimeters)
    {
        return LayoutOutput.MmToDip(millimeters);
    }

    public double ToDipHeight(double millimeters)
    {
        return LayoutOutput.MmToDip(millimeters);
    }

    public static Size GetPageSizeDip(System.Drawing.Printing.PrinterSettings printerSettings, System.Printing.PrintTicket printTicket)
    {
        // Starts from the printer's default paper size, converted from hundredths of an inch.
        Size size = new Size(LayoutOutput.ScaleDpi96To100(printerSettings.DefaultPageSettings.PaperSize.Width), LayoutOutput.ScaleDpi96To100(printerSettings.DefaultPageSettings.PaperSize.Height));
        if (printTicket.PageMediaSize != null &&
            printTicket.PageMediaSize.Width.HasValue &&
            printTicket.PageMediaSize.Height.HasValue)
        {
            // A print ticket media size with both sides set replaces it; that size is already in
            // 96-per-inch units.
            size = new Size((double)printTicket.PageMediaSize.Width.Value, (double)printTicket.PageMediaSize.Height.Value);
        }
        // Landscape swaps the sides, so an 816×1056 portrait page becomes 1056×816.
        if (printTicket.PageOrientation == System.Printing.PageOrientation.Landscape)
        {
            size = new Size(size.Height, size.Width);
        }
        return size;

    }

    public static Size GetPageSizeMm(System.Drawing.Printing.PrinterSettings printerSettings, System.Printing.PrintTicket printTicket)
    {
        Size size = LayoutOutput.GetPageSizeDip(printerSettings, printTicket);
        // The same page size in millimeters: 816 units gives about 215.9 mm.
        return new Size(LayoutOutput.DipToMm(size.Width), LayoutOutput.DipToMm(size.Height));
    }

    public double GetDpiScale(System.Windows.Media.Visual visual)
    {
        PresentationSource source = PresentationSource.FromVisual(Window.GetWindow(visual));
        if (source != null)
        {
            // Horizontal device-pixel factor of the window's display, for example 1.25 at 120 DPI;
            // without a presentation source the scale is 1.
            return source.CompositionTarget.TransformToDevice.M11;
        }
        return 1;
    }
}
