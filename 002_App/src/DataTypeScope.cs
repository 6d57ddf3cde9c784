using System;

/// <summary>
/// Which data files a kind of value (a column's visibility) belongs to: coordinate files,
/// measurement files, or both.
/// </summary>
[Flags]
public enum DataTypeScope
{
	Coords = 1,
	Meas = 2,
	All = Coords | Meas
}
