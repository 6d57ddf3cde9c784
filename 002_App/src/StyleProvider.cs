using System.Windows;

/// <summary>
/// Looks up a named style in the resources that an element sees (its own, its parents', the
/// application's).
/// </summary>
public static class StyleProvider
{
    /// <summary>
    /// The style under the key; a missing key throws (ResourceReferenceKeyNotFoundException).
    /// </summary>
    public static Style FindStyle(FrameworkElement element, string key)
    {
        return (Style)element.FindResource(key);
    }

    /// <summary>
    /// The style under the key, or null when no resource has that key.
    /// </summary>
    public static Style TryFindStyle(FrameworkElement element, string key)
    {
        return element.TryFindResource(key) as Style;
    }

    // Names the views of other versions give to FindStyle.
    public static Style GetStyle(FrameworkElement element, string key)
    {
        return FindStyle(element, key);
    }
}
