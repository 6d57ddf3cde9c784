/// <summary>
/// The display state of the main window that the view state receives as commands: the classic
/// menu or the ribbon, and the edit mode of points (add or overtype).
/// </summary>
public static class DisplayState
{
    public enum DisplayStateFlag
    {
        Menu,
        Ribbon,
        Add,
        Overtype
    }
}
