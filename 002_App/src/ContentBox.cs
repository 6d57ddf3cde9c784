using System;

/// <summary>
/// Options of a save or an export: which objects (the selected only), whether to ask before
/// replacing a file, whether to stay silent, whether to open the result afterwards.
/// </summary>
[Flags]
public enum ContentBox
{
	None = 0,
	Selected = 0x1,
	Silent = 0x2,
	NoPrompt = 0x4,
	Overwrite = 0x8,
	AskOverwrite = 0x10,
	OpenAfterExport = 0x20,
	akb = 0x40,
	Default = None,
	Selection = Selected,
	SelectedOnly = Selected
}
