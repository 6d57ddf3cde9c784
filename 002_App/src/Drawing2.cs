/// <summary>
/// Texts of the drawing elements, read from the resources that ResourceStrings4 opens, each under
/// its class's name (as ResourceStrings6 reads its texts under its accessors' names).
/// </summary>
public static class Drawing2
{
	/// <summary>
	/// The display names of the ElementKind values, one field each, in the enum's order
	/// (ElementFactory.GetNameTable splits it).
	/// </summary>
	public static class ElementNames
	{
		public static string GetText()
		{
			return ResourceStrings4.GetResourceManager().GetString(nameof(ElementNames), ResourceStrings4.GetResourceCulture());
		}
	}
}
