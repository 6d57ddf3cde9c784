using System;

/// <summary>
/// Marks a settings class (its file and section) and its stored properties (key, decimals, default).
/// The class-level names are read by ConfigurableItem: apak the settings file (the title, a default
/// file when empty), apal the section, apam the kind flags; on a property apan is the key, apal an
/// other section and apaq the number of decimals written for a double. The other names are the same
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

	public string apak;
	public string apal;
	public AttributeKind apam;
	public string apan;
	public int apaq;
	/// <summary>Text a property takes when its key is not stored yet.</summary>
	public string apar;
	/// <summary>How the stored text of the property is converted.</summary>
	public IniTypeConvert IniType;

	public string FileName { get { return apak; } set { apak = value; } }
	public string File { get { return apak; } set { apak = value; } }
	public string GroupName { get { return apak; } set { apak = value; } }
	public string SettingContainer { get { return apak; } set { apak = value; } }

	public string Section { get { return apal; } set { apal = value; } }
	public string Category { get { return apal; } set { apal = value; } }
	public string Description { get { return apal; } set { apal = value; } }
	public string SettingFolder { get { return apal; } set { apal = value; } }

	public AttributeKind Kind { get { return apam; } set { apam = value; } }
	public AttributeKind ConfigType { get { return apam; } set { apam = value; } }

	public string Name { get { return apan; } set { apan = value; } }
	public string Key { get { return apan; } set { apan = value; } }
	public string DisplayName { get { return apan; } set { apan = value; } }
	public string SettingItem { get { return apan; } set { apan = value; } }

	public int Precision { get { return apaq; } set { apaq = value; } }
	public int Decimals { get { return apaq; } set { apaq = value; } }
	public int AppendCount { get { return apaq; } set { apaq = value; } }

	public string Default { get { return apar; } set { apar = value; } }
	public string DefaultValue { get { return apar; } set { apar = value; } }
	public string SettingDefault { get { return apar; } set { apar = value; } }
}
