#nullable enable
/// <summary>
/// Describes a value by its source module and level.
/// </summary>
public sealed class ValueDescriptor2
{
    /// <summary>
    /// Source module.
    /// </summary>
    private ModuleId mSource;

    /// <summary>
    /// Level value.
    /// </summary>
    private int mLevel;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="source">Source module.</param>
    public ValueDescriptor2(ModuleId source)
    {
        SetSource(source);
    }

    /// <summary>
    /// Source module access.
    /// </summary>
    public ModuleId GetSource() { return mSource; }
    protected void SetSource(ModuleId value) { mSource = value; }

    /// <summary>
    /// Level access.
    /// </summary>
    public int GetLevel() { return mLevel; }
    protected void SetLevel(int value) { mLevel = value; }

    /// <summary>
    /// Text label of the source module.
    /// </summary>
    public string GetLabel()
    {
        // The source module is formatted with a looked-up format string, and a null result becomes
        // an empty label.
        return GetSource().ToString(CacheDecoder.LookupString(1405707067)) ?? string.Empty;
    }
}
