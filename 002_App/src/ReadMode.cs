/// <summary>
/// Phase of a line-by-line import (ImportState.GetMode): before the first line, while reading the
/// lines, at the end (Flush: an importer writes out what it still holds).
/// </summary>
public enum ReadMode
{
	Start,
	Lines,
	End,
	Flush = End
}
