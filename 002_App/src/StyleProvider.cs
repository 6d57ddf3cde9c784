using System.Windows;

public static class StyleProvider
{
	/// <summary>
	/// Returns null instead of throwing when the key is missing or the resource is not a Style.
	/// </summary>
	public static Style TryFindStyle(FrameworkElement element, string key)
	{
		try
		{
			return (Style)element.FindResource(key);
		}
		catch
		{
			return null;
		}
	}
}
