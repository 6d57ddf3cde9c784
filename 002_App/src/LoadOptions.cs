/// <summary>
/// Extends DeviceSettings with Flags, Level and Mode fields and a static Version.
/// </summary>
public sealed class LoadOptions : DeviceSettings
{
    public short Flags;
    public short Level = 1;
    public int Mode = 2;

    public LoadOptions()
    {
    }

    public static short Version = 3;
}
