using System;

/// <summary>
/// What a data store file holds, as it is written in its info table: coordinates, polar,
/// orthogonal or levelling measurements (the numbers of the data source contents types).
/// </summary>
[Flags]
public enum StoreContents
{
	Coords = 1,
	Polar = 2,
	Orthogonal = 4,
	Levelling = 8
}
