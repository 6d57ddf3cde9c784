/// <summary>
/// The network adjustment module's settings (MODULE_NET), in the form of the other modules'
/// DeviceSettings groups (NumericOptions, LoadOptions): DefaultPrecision is the module number
/// its shell (HostWindow) registers; its value is not in the sources.
/// </summary>
public sealed class PrecisionSettings : DeviceSettings
{
    public PrecisionSettings()
    {
    }

    public static short DefaultPrecision;
}
