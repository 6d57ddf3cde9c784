/// <summary>
/// The options and actions of the point id editor (PointIdEditor, set by PointIdDialog): which parts of
/// the points' ids are rewritten, and which of the dialog's buttons runs it.
/// </summary>
public static class PointIdFlags
{
    [System.Flags]
    public enum BaseFlags
    {
        None = 0,
        /// <summary>Only the selected points of the source.</summary>
        Selection = 1 << 0,
        /// <summary>The dialog's further options (their meaning is not in the code; the editor keeps them).</summary>
        Extra = 1 << 1,
        ExtraSecond = 1 << 2,
        ExtraTen = 1 << 3,
        ExtraEleven = 1 << 4,
        ExtraTwelve = 1 << 5,
        /// <summary>The ids come from the renumbering list (old id -> new id); the prefix and number options are off.</summary>
        Main = 1 << 6,
        /// <summary>Every point gets the given prefix.</summary>
        Prefix = 1 << 7,
        /// <summary>The offset is added to the prefix.</summary>
        PrefixOffset = 1 << 8,
        /// <summary>The points are numbered from the given id, in their order.</summary>
        Number = 1 << 9,
        /// <summary>The numbers step by the given increment (else by 1).</summary>
        NumberIncrement = 1 << 10,
    }

    /// <summary>
    /// The dialog's OK button (ModeOne) and its three action buttons.
    /// </summary>
    public enum PointIdAction
    {
        ModeOne = 0,
        ModeTwo,
        ModeThree,
        ModeFour,
    }
}
