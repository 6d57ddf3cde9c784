using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Which kinds of value (columns) of a data source are shown, exported and stored, and whether only
/// the selected objects are taken. A type never set is shown.
/// </summary>
public class DataTypeFilter : ContentsDescriptor
{
	private readonly Dictionary<DataType, bool> flags = new Dictionary<DataType, bool>();
	private bool filterEnabled;
	private GDataSource.VisibilityMode style = GDataSource.VisibilityMode.ShowVisible;

	public DataTypeFilter(GDataSource.DataContentsTypes contentsType) : base(contentsType)
	{
	}

	/// <summary>A copy of another filter: its contents type, its flags, its selection switch and its style.</summary>
	public DataTypeFilter(DataTypeFilter other) : base(other.GetContentsType())
	{
		foreach (KeyValuePair<DataType, bool> pair in other.flags)
		{
			this.flags[pair.Key] = pair.Value;
		}
		this.filterEnabled = other.filterEnabled;
		this.style = other.style;
	}

	/// <summary>The flag as set for the type; false for a type never set.</summary>
	public bool GetTypeFlag(DataType type)
	{
		return this.flags.TryGetValue(type, out bool value) && value;
	}

	public void SetTypeFlag(DataType type, bool value)
	{
		this.flags[type] = value;
	}

	/// <summary>True when the type is shown: its flag, or true for a type never set.</summary>
	public bool IsTypeAllowed(DataType type)
	{
		return !this.flags.TryGetValue(type, out bool value) || value;
	}

	/// <summary>Which records the view shows (all, the visible, the hidden), as the show-hidden command last set it; the visible ones until it is first used.</summary>
	public GDataSource.VisibilityMode GetStyle()
	{
		return this.style;
	}

	public void SetStyle(GDataSource.VisibilityMode value)
	{
		this.style = value;
	}

	/// <summary>True when only the selected objects are taken.</summary>
	public bool FilterEnabled()
	{
		return this.filterEnabled;
	}

	public void SetFilterEnabled(bool value)
	{
		this.filterEnabled = value;
	}

	/// <summary>
	/// True when a source of measurements also shows coordinates (X or Y), so that its points carry
	/// a coordinate group beside the measured values; a coordinate source has them as its points.
	/// </summary>
	public bool AllowsCoords(GDataSource source)
	{
		return !source.IsCoordinatesOnly() && (IsTypeAllowed(DataType.X) || IsTypeAllowed(DataType.Y));
	}
}
