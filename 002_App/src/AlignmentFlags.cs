using System;

/// <summary>
/// Alignment of a text or cell, horizontal and vertical bits that combine; the value bits name the
/// kind of value a cell format is set up for.
/// </summary>
[Flags]
public enum AlignmentFlags
{
	None = 0,
	Left = 1,
	Center = 2,
	Right = 4,
	Top = 8,
	VerticalCenter = 16,
	Bottom = 32,
	HorizontalLeft = Left,
	HorizontalCenter = Center,
	HorizontalRight = Right,
	VerticalTop = Top,
	VerticalBottom = Bottom,
	DistanceValue = 64,
	HeightValue = 128,
	PrecisionValue = 256
}
