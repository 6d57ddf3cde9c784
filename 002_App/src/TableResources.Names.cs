// Members that callers use and the first commit's class lacks; each looks its resource up under its own
// name, no text is given here.
public sealed partial class TableResources
{
    public static string GetHeaderDescriptor()
    {
        return GetResourceManager().GetString(nameof(GetHeaderDescriptor), resCulture);
    }
    public static string GetTableName()
    {
        return GetResourceManager().GetString(nameof(GetTableName), resCulture);
    }
    public static string qrl()
    {
        return GetResourceManager().GetString(nameof(qrl), resCulture);
    }
    public static string qrm()
    {
        return GetResourceManager().GetString(nameof(qrm), resCulture);
    }
    public static string qrn()
    {
        return GetResourceManager().GetString(nameof(qrn), resCulture);
    }
    public static string qro()
    {
        return GetResourceManager().GetString(nameof(qro), resCulture);
    }
    public static string qrq()
    {
        return GetResourceManager().GetString(nameof(qrq), resCulture);
    }
    public static string qrr()
    {
        return GetResourceManager().GetString(nameof(qrr), resCulture);
    }
    public static string qrs()
    {
        return GetResourceManager().GetString(nameof(qrs), resCulture);
    }
    public static string qrt()
    {
        return GetResourceManager().GetString(nameof(qrt), resCulture);
    }
    public static string qru()
    {
        return GetResourceManager().GetString(nameof(qru), resCulture);
    }
    public static string qrv()
    {
        return GetResourceManager().GetString(nameof(qrv), resCulture);
    }
    public static string qrw()
    {
        return GetResourceManager().GetString(nameof(qrw), resCulture);
    }
}
