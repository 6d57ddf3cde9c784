using System.Collections.Generic;
using System.Text;

/// <summary>
/// Set of version numbers.
/// </summary>
internal sealed class ValueSet
{
	/// <summary>
	/// Version.
	/// </summary>
	private ushort version;

	/// <summary>
	/// Version numbers.
	/// </summary>
	private readonly List<VersionNumber> items = new List<VersionNumber>();

	/// <summary>
	/// Constructor.
	/// </summary>
	public ValueSet()
	{
	}

	/// <summary>
	/// Gets version.
	/// </summary>
	/// <returns>Version</returns>
	public ushort GetVersion()
	{
		return this.version;
	}

	/// <summary>
	/// Sets version.
	/// </summary>
	/// <param name="value">Version</param>
	public void SetVersion(ushort value)
	{
		this.version = value;
	}

	/// <summary>
	/// Gets version numbers.
	/// </summary>
	/// <returns>Version numbers</returns>
	public List<VersionNumber> GetItems()
	{
		return this.items;
	}

	/// <summary>
	/// Gets debug info.
	/// </summary>
	/// <returns>Debug info</returns>
	public string Describe()
	{
		// Output is the version followed by each version number wrapped in fixed separators.
		var builder = new StringBuilder();

		builder.Append(string.Format(CacheDecoder.LookupString(1405764720), this.GetVersion()));

		// Items appear in list order; an empty list yields just the version text.
		foreach(var item in this.GetItems())
		{
			builder.Append(CacheDecoder.LookupString(1405708524) + item.ToDisplayString() + CacheDecoder.LookupString(1405709803));
		}

		return builder.ToString();
	}
}
