public static partial class HostRouter
{
    /// <summary>
    /// Whether a control group of a window takes the measured values (its capture button pressed).
    /// </summary>
    public enum CaptureMode
    {
        Off,
        On,
    }

    /// <summary>
    /// On makes the group of the window the target that TryDispatch fills and presses the group's
    /// capture button; Off releases the target when it is that group of that window and lets the
    /// button up.
    /// </summary>
    internal static void SetCapture(FieldFormWindow aWindow, ControlGroup aGroup, CaptureMode aMode)
    {
        System.Windows.Controls.Primitives.ToggleButton button =
            ElementFinder.FindElementByGroup(aWindow, aGroup, FieldKind.BtnMouseCapture) as System.Windows.Controls.Primitives.ToggleButton;
        if (aMode == CaptureMode.On)
        {
            sTarget = new SourcePair(aWindow, aGroup);
            if (button != null)
            {
                button.IsChecked = true;
            }
            return;
        }

        if (sTarget != null && object.ReferenceEquals(sTarget.First(), aWindow) && sTarget.Second() == aGroup)
        {
            sTarget = null;
        }
        if (button != null)
        {
            button.IsChecked = false;
        }
    }
}
