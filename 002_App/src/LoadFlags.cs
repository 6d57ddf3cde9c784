using System;

/// <summary>
/// Options of loading the point layers of a project file: take the point codes, the optional
/// items, replace the target files (deleted before created), apply the changes.
/// </summary>
[Flags]
public enum LoadFlags
{
	None = 0,
	UseCode = 0x1,
	Option = 0x2,
	ReplaceFiles = 0x4,
	ApplyChanges = 0x8
}
