/// <summary>
/// Settings a diagram is rendered with, taken from the export options of the drawing file.
/// </summary>
public sealed class ExportSettings
{
    private readonly ImportOptions2 options;

    public ExportSettings(ImportOptions2 options)
    {
        this.options = options;
    }

    public ImportOptions2 GetOptions()
    {
        return options;
    }
}
