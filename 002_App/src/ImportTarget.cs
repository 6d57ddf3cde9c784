/// <summary>
/// Whether imported records replace the target's records or are appended to them.
/// </summary>
public enum ImportTarget
{
    Replace = 0,
    Append
}
