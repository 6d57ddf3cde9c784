using System.Windows;

/// <summary>
/// Match of an element's data attributes (DialogHelper.DialogDataAttribute) against wanted ones.
/// </summary>
public static class ResultFlagsMatch
{
    /// <summary>
    /// True when the element carries every attribute of the flags.
    /// </summary>
    public static bool MatchesElement(this ResultFlags flags, DependencyObject element)
    {
        return (App.Views.DialogHelper.GetDialogDataAttribute(element) & flags) == flags;
    }
}
