/// <summary>
/// A null, empty or non-string parameter returns value.ToString(), or null for a null value. Any
/// other parameter is used as a composite format with the binding culture; for example, "{0:F2}"
/// with 3.14159 gives "3.14" in en-US. ConvertBack always returns null.
/// </summary>
[global::System.Windows.Data.ValueConversion(typeof(object), typeof(string))]
public sealed class StringFormatConverter : global::MarkupExtensionBase, global::System.Windows.Data.IValueConverter
{
	public object Convert(object value, global::System.Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
	{
		return (parameter as string)?.Length switch
		{
			null => value?.ToString(), 
			0 => value?.ToString(), 
			_ => global::System.String.Format(culture, (string)parameter, value), 
		};
	}

	public object ConvertBack(object value, global::System.Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
	{
		return null;
	}
}
