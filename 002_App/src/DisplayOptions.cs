/// <summary>
/// Holds three process-wide switches in static fields behind getter/setter pairs; suppressed and
/// forced start false, auto-update starts true, and each setter simply overwrites the stored value.
/// </summary>
internal static class DisplayOptions
{
    static bool IsSuppressed = false;
    static bool IsForced = false;
    static bool IsAutoUpdate = true;

    public static bool GetIsSuppressed()
    {
        return IsSuppressed;
    }

    public static void SetIsSuppressed(bool value)
    {
        IsSuppressed = value;
    }

    public static bool GetIsForced()
    {
        return IsForced;
    }

    public static void SetIsForced(bool value)
    {
        IsForced = value;
    }

    public static bool GetIsAutoUpdate()
    {
        return IsAutoUpdate;
    }

    public static void SetIsAutoUpdate(bool value)
    {
        IsAutoUpdate = value;
    }
}
