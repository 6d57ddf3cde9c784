namespace App.Views
{
    /// <summary>
    /// The window commands that CommandBindings binds besides Descriptors. A tool command carries the
    /// tool window it opens (OpenTool_Executed creates it): the list tools work on list sources, the
    /// coordinate tools on coordinate sources and the measurement tools on measurement sources, each
    /// enabled by its CanExecute in CommandBindings. The other commands have their own handlers there.
    /// Each command's name is its field name.
    /// </summary>
    public static class WindowDescriptors
    {
        public static readonly Descriptor PointEntry = new Descriptor(nameof(PointEntry), nameof(PointEntry));
        public static readonly Descriptor Project = new Descriptor(nameof(Project), nameof(Project));
        public static readonly Descriptor PointSettings = new Descriptor(nameof(PointSettings), nameof(PointSettings));
        public static readonly Descriptor OpenSource = new Descriptor(nameof(OpenSource), nameof(OpenSource));
        public static readonly Descriptor CycleStyle = new Descriptor(nameof(CycleStyle), nameof(CycleStyle));
        public static readonly Descriptor TileHorizontally = new Descriptor(nameof(TileHorizontally), nameof(TileHorizontally));
        public static readonly Descriptor TileVertically = new Descriptor(nameof(TileVertically), nameof(TileVertically));
        public static readonly Descriptor Cascade = new Descriptor(nameof(Cascade), nameof(Cascade));
        public static readonly Descriptor CloseDocument = new Descriptor(nameof(CloseDocument), nameof(CloseDocument));
        public static readonly Descriptor CloseAll = new Descriptor(nameof(CloseAll), nameof(CloseAll));
        public static readonly Descriptor Help = new Descriptor(nameof(Help), nameof(Help));
        public static readonly Descriptor About = new Descriptor(nameof(About), nameof(About));
        public static readonly Descriptor SelectPrinter = new Descriptor(nameof(SelectPrinter), nameof(SelectPrinter));
        public static readonly Descriptor ResetLayout = new Descriptor(nameof(ResetLayout), nameof(ResetLayout));
        public static readonly Descriptor ShowItem = new Descriptor(nameof(ShowItem), nameof(ShowItem));
        public static readonly Descriptor AddItems = new Descriptor(nameof(AddItems), nameof(AddItems));
        public static readonly Descriptor RemoveItem = new Descriptor(nameof(RemoveItem), nameof(RemoveItem));
        public static readonly Descriptor ListTool1 = new Descriptor(typeof(FilterPage), nameof(ListTool1), nameof(ListTool1));
        public static readonly Descriptor ListTool2 = new Descriptor(typeof(ColumnFilterPage), nameof(ListTool2), nameof(ListTool2));
        public static readonly Descriptor CoordinateTool1 = new Descriptor(typeof(CoordinatesPage), nameof(CoordinateTool1), nameof(CoordinateTool1));
        public static readonly Descriptor CoordinateTool2 = new Descriptor(typeof(CoordinateDistanceWindow), nameof(CoordinateTool2), nameof(CoordinateTool2));
        public static readonly Descriptor CoordinateTool3 = new Descriptor(typeof(LineDistancePage), nameof(CoordinateTool3), nameof(CoordinateTool3));
        public static readonly Descriptor CoordinateTool4 = new Descriptor(typeof(PointDistanceWindow), nameof(CoordinateTool4), nameof(CoordinateTool4));
        public static readonly Descriptor CoordinateTool5 = new Descriptor(typeof(TriangleSolverPage), nameof(CoordinateTool5), nameof(CoordinateTool5));
        public static readonly Descriptor CoordinateTool6 = new Descriptor(typeof(ChainagePointEditor), nameof(CoordinateTool6), nameof(CoordinateTool6));
        public static readonly Descriptor CoordinateTool7 = new Descriptor(typeof(PointAdjustmentView), nameof(CoordinateTool7), nameof(CoordinateTool7));
        public static readonly Descriptor CoordinateTool8 = new Descriptor(typeof(EditSumPointsDialog), nameof(CoordinateTool8), nameof(CoordinateTool8));
        public static readonly Descriptor CoordinateTool9 = new Descriptor(typeof(CoordsOptionsWindow), nameof(CoordinateTool9), nameof(CoordinateTool9));
        public static readonly Descriptor MeasurementTool1 = new Descriptor(typeof(PolarPointDlg), nameof(MeasurementTool1), nameof(MeasurementTool1));
        public static readonly Descriptor MeasurementTool2 = new Descriptor(typeof(PolarMeasurementDialog), nameof(MeasurementTool2), nameof(MeasurementTool2));
        public static readonly Descriptor MeasurementTool3 = new Descriptor(typeof(StationDistanceView), nameof(MeasurementTool3), nameof(MeasurementTool3));
        public static readonly Descriptor MeasurementTool4 = new Descriptor(typeof(TraverseView), nameof(MeasurementTool4), nameof(MeasurementTool4));
        public static readonly Descriptor MeasurementTool5 = new Descriptor(typeof(TraverseTablePage), nameof(MeasurementTool5), nameof(MeasurementTool5));
        public static readonly Descriptor MeasurementTool6 = new Descriptor(typeof(PointInputPage), nameof(MeasurementTool6), nameof(MeasurementTool6));
        public static readonly Descriptor MeasurementTool7 = new Descriptor(typeof(EDMCalibrationCheckControl), nameof(MeasurementTool7), nameof(MeasurementTool7));
    }
}
