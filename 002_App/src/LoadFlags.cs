using System;

/// <summary>
/// Options of loading the point layers of a project file: take the point codes, the optional
/// items, apply the changes; bit 2 (1 << 2) replaces the target files (deleted before created).
/// </summary>
[Flags]
public enum LoadFlags
{
	None = 0,
	UseCode = 0x1,
	Option = 0x2,
	ApplyChanges = 0x8
}
