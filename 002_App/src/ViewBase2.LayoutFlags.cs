using System;

public abstract partial class ViewBase2
{
    /// <summary>
    /// How a page's control behaves (SetNavigationTarget, AddControl): Enter confirms the page or
    /// moves to the next control; the rest shape the control's layout and input.
    /// </summary>
    [Flags]
    public enum LayoutFlags
    {
        None = 0,
        EnterConfirms = 1,
        EnterMovesNext = 2,
        ExpandColumn = 4,
        Numeric = 8,
        InitialFocus = 16,
        FollowCursor = 32,
        FullWidth = 64,
    }

    /// <summary>
    /// Where the keyboard focus goes when the page's window has loaded (SetFocusMode).
    /// </summary>
    public enum FocusMode
    {
        Window = 0,
        Content = 1,
    }
}
