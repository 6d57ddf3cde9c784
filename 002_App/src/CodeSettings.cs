/// <summary>
/// The code options of the user settings (ProjectSettings.GetCodeSettings): the point codes that
/// mark orientation points (StationCalculator, MeasurementImporter2 test a measurement's code against
/// them, split by the code table's separators) and the separator the code table uses.
/// </summary>
[Setting(Section = "CodeSettings")]
public sealed class CodeSettings : ConfigurableItem
{
    private string orientationCodes;
    private string separator;

    [Setting(Key = "OrientationCodes")]
    public string OrientationCodes
    {
        get { return orientationCodes; }
        set { orientationCodes = value; }
    }

    /// <summary>
    /// The characters that split a point code into its parts; null keeps the code table's default.
    /// </summary>
    [Setting(Key = "Separator")]
    public string Separator
    {
        get { return separator; }
        set { separator = value; }
    }

    /// <summary>
    /// The separator's characters; none while no separator is set.
    /// </summary>
    public char[] GetSeparatorChars()
    {
        return separator == null ? new char[0] : separator.ToCharArray();
    }
}
