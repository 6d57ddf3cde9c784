using System;

/// <summary>
/// Marks a settings class (its file and section) and its stored properties (key, decimals, default).
/// The class-level names are read by ConfigurableItem: FileName the settings file (the title, a default
/// file when empty), Section the section, Kind the kind flags; on a property Key is the key, Section an
/// other section and Decimals the number of decimals written for a double. The other names are the same
/// values under the names that the settings classes of the other versions use.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public sealed class SettingAttribute : Attribute
{
	[Flags]
	public enum AttributeKind
	{
		None = 0,
		Base = 1,
		Group = 2,
		Section = 4,
		byAlgorithm = 8,
		Project = 16,
		User = 32
	}

	private string fileName;
	private string section;
	private AttributeKind kind;
	private string key;
	private int decimals;
	/// <summary>Text a property takes when its key is not stored yet.</summary>
	private string defaultValue;
	/// <summary>How the stored text of the property is converted.</summary>
	public IniTypeConvert IniType;

	public string FileName { get { return fileName; } set { fileName = value; } }
	public string File { get { return fileName; } set { fileName = value; } }
	public string GroupName { get { return fileName; } set { fileName = value; } }
	public string SettingContainer { get { return fileName; } set { fileName = value; } }

	public string Section { get { return section; } set { section = value; } }
	public string Category { get { return section; } set { section = value; } }
	public string Description { get { return section; } set { section = value; } }
	public string SettingFolder { get { return section; } set { section = value; } }

	public AttributeKind Kind { get { return kind; } set { kind = value; } }
	public AttributeKind ConfigType { get { return kind; } set { kind = value; } }

	public string Name { get { return key; } set { key = value; } }
	public string Key { get { return key; } set { key = value; } }
	public string DisplayName { get { return key; } set { key = value; } }
	public string SettingItem { get { return key; } set { key = value; } }

	public int Precision { get { return decimals; } set { decimals = value; } }
	public int Decimals { get { return decimals; } set { decimals = value; } }
	public int AppendCount { get { return decimals; } set { decimals = value; } }

	public string Default { get { return defaultValue; } set { defaultValue = value; } }
	public string DefaultValue { get { return defaultValue; } set { defaultValue = value; } }
	public string SettingDefault { get { return defaultValue; } set { defaultValue = value; } }
}
