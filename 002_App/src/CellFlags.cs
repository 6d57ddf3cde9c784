using System;

/// <summary>
/// Display flags of a report table cell or row: value kind, emphasis, trimming and bracketing.
/// </summary>
[Flags]
public enum CellFlags
{
	None = 0,
	Normal = None,
	Numeric = 1,
	Exact = 2,
	Units = 4,
	Raw = 8,
	Bold = 16,
	Highlighted = 32,
	highlighted = Highlighted,
	Emphasized = 64,
	HighlightMask = Highlighted | Emphasized,
	auxiliar = 128,
	Heading = 256,
	ShowPlain = 512,
	ShowBracketed = 1024,
	ShowPoints = 2048,
	TrimStart = 4096,
	Trim = 8192,
	Right = 16384,
	HideSeparator = 32768,
	ReadOnly = 65536
}
