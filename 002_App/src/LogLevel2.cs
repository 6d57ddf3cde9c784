/// <summary>
/// Level of a log entry; log sinks and the caller trace act on entries of VeryHigh and above.
/// </summary>
public enum LogLevel2
{
    Common = 0,
    VeryHigh = 1
}
