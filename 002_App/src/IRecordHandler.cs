/// <summary>
/// Handles one record, given an error report and device settings.
/// </summary>
internal interface IRecordHandler {
    void HandleRecord(ErrorReport report, DeviceSettings settings);
}
