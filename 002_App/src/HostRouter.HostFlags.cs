public static partial class HostRouter
{
    /// <summary>
    /// How a field form window takes part in the routing of measured values (FieldFormWindow.
    /// GetDocument/SetDocument): the first members are the behaviours HostRouter tests, the others
    /// the kinds of window the pages set. The sources give no combined values, so each name is a bit
    /// of its own; a window kind therefore implies none of the behaviours.
    /// </summary>
    [System.Flags]
    public enum HostFlags
    {
        None = 0,
        KeepPointId = 1 << 0,
        ConfirmAfterApply = 1 << 1,
        ForwardInstrument = 1 << 2,
        AlwaysSubmit = 1 << 3,
        SubmitOnLastGroup = 1 << 4,
        StayOnGroup = 1 << 5,
        CloseWhenDone = 1 << 6,
        Dialog = 1 << 7,
        InputDialog = 1 << 8,
        Detached = 1 << 9,
        Menu = 1 << 10,
        TaskWindow = 1 << 11,
        Preview = 1 << 12,
        Dockable = 1 << 13,
        Docked = 1 << 14,
        KeepOpen = 1 << 15,
        PointInput = 1 << 16,
        PointEntry = 1 << 17,
        Graphics = 1 << 18,
        Drawing = 1 << 19,
        Sidebar = 1 << 20,
        ShowCalculate = 1 << 21,
        ELBUTTONUP = 1 << 22,
        EDMCalibrationCheck = 1 << 23,
        aec = 1 << 24,
    }
}
