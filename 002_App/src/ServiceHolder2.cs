/// <summary>
/// Returns the same ApplicationService, created once at type initialization, on every call.
/// </summary>
public static class ServiceHolder2
{
    private static readonly DataBinder defaultService = new ApplicationService();
    public static DataBinder GetDefaultService()
    {
        return ServiceHolder2.defaultService;
    }
}
