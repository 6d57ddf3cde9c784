/// <summary>
/// Holds the Settings2 given at construction. The readonly flag is set only to true there, so
/// IsEnabled always returns true.
/// </summary>
public sealed class ValueHolder
{
	private readonly Settings2 source;

	private readonly bool enabled;

	public ValueHolder(Settings2 settings)
	{
		source = settings;
		enabled = true;
	}

	public Settings2 GetSource()
	{
		return source;
	}

	public bool IsEnabled()
	{
		return enabled;
	}
}
