using System;

/// <summary>
/// How a line or a block of a report (protocol) is written by PointRecorder: its role (title,
/// header, table, message, ...) and breaks; the bits combine.
/// </summary>
[Flags]
public enum ActionMode : long
{
	None = 0,
	Normal = None,
	Default = None,
	Plain = None,
	Append = 0x1,
	Block = 0x2,
	Body = 0x4,
	Caption = 0x8,
	Comment = 0x10,
	Commit = 0x20,
	Emphasis = 0x40,
	Error = 0x80,
	FirstRowHeader = 0x100,
	Header = 0x200,
	Heading = 0x400,
	Highlight = 0x800,
	Line = 0x1000,
	LineBreak = 0x2000,
	Message = 0x4000,
	Nested = 0x8000,
	NewDocument = 0x10000,
	NewParagraph = 0x20000,
	Next = 0x40000,
	Points = 0x80000,
	Refresh = 0x100000,
	Report = 0x200000,
	Result = 0x400000,
	Section = 0x800000,
	SectionTitle = 0x1000000,
	Show = 0x2000000,
	Start = 0x4000000,
	SubHead = 0x8000000,
	Subtitle = 0x10000000,
	Summary = 0x20000000,
	Table = 0x40000000,
	Title = 0x80000000,
	Warning = 0x100000000
}
