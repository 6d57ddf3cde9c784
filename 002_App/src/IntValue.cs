/// <summary>
/// Wraps an int together with a flag recording whether it was set, and, separately, a key binding
/// made of a key, a modifier and an enabled flag. Only the constructor that takes an int sets the
/// flag, so default(IntValue) and GetDefault are unset with value 0. The implicit conversions and
/// arithmetic operators all go through that constructor or GetValue.
/// </summary>
public struct IntValue
{
	// Variable list
	private int value;
	private bool hasValue;

	// Readonly list
	private static readonly IntValue defaultValue;

	static IntValue()
	{
	}

	public IntValue(int value)
	{
		// Transfer list to storage value
		this.value = value;
		this.hasValue = true;
	}

	// Public functions list
	public bool IsValid()
	{
		return this.hasValue;
	}

	public static IntValue GetDefault()
	{
		return IntValue.defaultValue;
	}

	public static implicit operator IntValue(int value)
	{
		return new IntValue(value);
	}


	/// <summary>
	/// Ignores the flag, so an unset value converts to 0, and sums involving unset values come out
	/// flagged as set.
	/// </summary>
	public static implicit operator int(IntValue item)
	{
		return item.GetValue();
	}


	public static IntValue operator +(IntValue left, IntValue right)
	{
		return new IntValue(left.GetValue() + right.GetValue());
	}
	public static IntValue operator +(IntValue left, int right)
	{
		return new IntValue(left.GetValue() + right);
	}
	public static IntValue operator -(IntValue left, int right)
	{
		return new IntValue(left.GetValue() - right);
	}

	public int GetValue()
	{
		return this.value;
	}

	public override string ToString()
	{
		return this.value.ToString();
	}

	public string ToFormattedString()
	{
		return string.Format(CacheDecoder.LookupString(1405708441), this.value);
	}
}



/// <summary>
/// No constructor sets enabled, so every new binding, Default included, starts disabled. Default is
/// one shared mutable instance, so changing it affects all its users.
/// </summary>
public class KeyBinding2
{
	// Variable list
	private EventKind key;	// Key
	private bool enabled;	// Enabled state
	private Modifiers2 modifier;	// Modifier

	// Readonly list
	public static readonly KeyBinding2 Default = new KeyBinding2(EventKind.Up, Modifiers2.Alt);
	public static readonly KeyBinding2 Null = null;

	public KeyBinding2()
	{
		// Transfer list to storage value
		this.SetModifier(0);
	}
	public KeyBinding2(EventKind key) : this()
	{
		// Transfer list to storage value
		this.SetKey(key);
	}
	/// <summary>
	/// A call with only a key resolves to the one-argument constructor. Both paths first run the
	/// parameterless constructor, which resets the modifier.
	/// </summary>
	public KeyBinding2(EventKind key, Modifiers2 modifier = new Modifiers2()) : this()
	{
		// Transfer list to storage value
		this.SetKey(key);
		this.SetModifier(modifier);
	}

	// Public functions list
	public EventKind GetKey()
	{
		return this.key;
	}

	public void SetKey(EventKind key)
	{
		// Transfer list to storage value
		this.key = key;

		OnKeyChanged();
	}

	public bool IsEnabled()
	{
		return this.enabled;
	}
	public void SetEnabled(bool enabled)
	{
		this.enabled = enabled;
	}

	public Modifiers2 GetModifier()
	{
		return this.modifier;
	}
	public void SetModifier(Modifiers2 modifier)
	{
		this.modifier = modifier;
	}

	private static void OnKeyChanged()
	{
	}
}
