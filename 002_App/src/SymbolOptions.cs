using System;
using System.Globalization;

/// <summary>
/// A settings group of the user settings (ProjectSettings.GetSymbolOptions); it also turns a
/// TextStyle setting into its stored text and back (ConfigurableItem writes and reads TextStyle
/// properties through FormatTextStyle/ParseTextStyle): font name, size and bold flag, separated by ';'.
/// </summary>
[Setting(Section = "SymbolOptions")]
public sealed class SymbolOptions : ConfigurableItem
{
    public static string FormatTextStyle(TextStyle style)
    {
        return string.Join(";", style.GetFontName(), style.GetFontSize().ToString("R", CultureInfo.InvariantCulture), style.IsBold() ? "1" : "0");
    }

    /// <summary>
    /// Text that is not three fields with a number for the size throws.
    /// </summary>
    public static TextStyle ParseTextStyle(string text)
    {
        string[] fields = text.Split(';');
        if (fields.Length != 3)
        {
            throw new FormatException(text);
        }
        TextStyle style = new TextStyle(fields[0], float.Parse(fields[1], NumberStyles.Float, CultureInfo.InvariantCulture));
        style.SetBold(fields[2] == "1");
        return style;
    }
}
