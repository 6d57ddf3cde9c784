using System;

/// <summary>
/// Which data files an attribute column of a data store belongs to: coordinate files, measurement
/// files, or both.
/// </summary>
[Flags]
public enum AttributeScope
{
	Coords = 1,
	Meas = 2,
	All = Coords | Meas
}
