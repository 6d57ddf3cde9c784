/// <summary>
/// A value kept on the hardware licence key (DeviceController reads and writes its cell; the
/// licence manager asks for the counters and dates). The check stays refusing without the key.
/// </summary>
public enum Account
{
    Number,
    Version,
    Limit,
    Counter,
    StartDate,
    EndDate,
    Model,
    Options,
    Blocked,
    FirmwareVersion,
    ModelNumber,
    SerialNumber,
    Primary,
    Secondary,
    RecordCount,
    TimeHigh,
    TimeLow,
}
