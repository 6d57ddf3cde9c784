/// <summary>
/// Holds one shared DeviceSettings; IsActive compares its Header with a looked-up string.
/// </summary>
internal static class GlobalState
{
    public static DeviceSettings Instance = new DeviceSettings();

    public static bool IsActive()
    {
        return Instance.Header == CacheDecoder.LookupString(1405714669);
    }
}
