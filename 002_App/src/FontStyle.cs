using System;

/// <summary>
/// Font of a written cell: bold, italic, red, grayed; the bits combine.
/// </summary>
[Flags]
public enum FontStyle
{
	None = 0,
	Bold = 0x1,
	Italic = 0x2,
	Red = 0x4,
	Grayed = 0x8,
	Italics = Italic
}
