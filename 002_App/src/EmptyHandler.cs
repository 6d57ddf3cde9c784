/// <summary>
/// Record handler that ignores both the report and settings.
/// </summary>
internal sealed class EmptyHandler : IRecordHandler
{
    public EmptyHandler()
    {
    }

    public void HandleRecord(ErrorReport report, DeviceSettings settings)
    {
    }
}
