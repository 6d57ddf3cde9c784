/// <summary>
/// DeviceSettings subtype with public index, step and retry fields; Step and Retries2 start at 2.
/// </summary>
public sealed class RetryPolicy : DeviceSettings
{
    public static short DefaultStep = 2;
    public short Index;
    public short Step = 2;
    public int Retries2 = 2;

    public RetryPolicy()
    {
    }
}
