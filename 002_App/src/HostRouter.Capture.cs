public static partial class HostRouter
{
    /// <summary>
    /// Whether a control group of a window takes the measured values (its capture button pressed);
    /// Toggle switches it (TryCapture).
    /// </summary>
    public enum CaptureMode
    {
        Off,
        On,
        Toggle,
    }

    /// <summary>
    /// The capture switch of a group clicked (ExpressionCheckView): Toggle turns capture on for the
    /// group when it is not the target, off when it is; On and Off set it. True when the group is
    /// the target afterwards (the caller shows or hides the router with it, SetActive).
    /// </summary>
    internal static bool TryCapture(FieldFormWindow aWindow, ControlGroup aGroup, CaptureMode aMode)
    {
        if (aMode == CaptureMode.Toggle)
        {
            bool isTarget = sTarget != null && object.ReferenceEquals(sTarget.First(), aWindow) && sTarget.Second() == aGroup;
            aMode = isTarget ? CaptureMode.Off : CaptureMode.On;
        }
        SetCapture(aWindow, aGroup, aMode);
        return aMode == CaptureMode.On;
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
