/// <summary>
/// Creates alignment elements by kind and keeps, for each instance, an edit log, an undo list and a
/// history that callers reach through getters. AddElement appends to that edit log. Static helpers
/// build a display-name table for ElementKind once, from a parsed text resource, and cache how many
/// names the enum has. WriteLog sends a message both to the assigned recorder and to the host's
/// error display.
/// </summary>
public sealed class ElementFactory
{
	internal bool isDirty;

	internal global::Zalsatra.Core.BaseTypes.GChainage chainage;

	internal int index;

	internal global::ChainageItem element;

	internal global::PointRecorder writer;

	public global::EditLog editLog = new global::EditLog();

	public global::ItemResultList undoStack = new global::ItemResultList();

	public global::History history = new global::History();

	public ElementFactory()
	{
	}

	private static string[] nameTable;

	/// <summary>
	/// -1 means the count has not been computed yet; GetEnumCount replaces it on its first call.
	/// </summary>
	private static int enumCount = -1;

	/// <summary>
	/// Builds the table on the first call only and returns the cached array afterwards. The names
	/// text is split into fields, and a mismatch with the enum count is logged but is not fatal.
	/// Each slot takes the parsed field at that position, or the enum member's own name when there
	/// are fewer fields. For example, with 6 kinds and 4 fields, slots 4 and 5 fall back to
	/// ((ElementKind)4).ToString() and ((ElementKind)5).ToString().
	/// </summary>
	internal static string[] GetNameTable()
	{
		if (nameTable == null)
		{
			nameTable = new string[GetEnumCount()];
			global::TextParser parser = new global::TextParser();
			parser.SetWhitespace(global::CacheDecoder.LookupString(1405698156));
			parser.SplitFields(global::Drawing2.ElementNames.GetText());
			if (parser.FieldCount() != GetEnumCount())
			{
				global::Logger.Log(global::CacheDecoder.LookupString(1405804716) + GetEnumCount().ToString() + global::CacheDecoder.LookupString(1405694454), global::Drawing2.ElementNames.GetText(), null, null, global::Logger.LogOptions.None);
			}
			for (int i = 0; i < GetEnumCount(); i++)
			{
				nameTable[i] = i < parser.FieldCount() ? parser.GetFields()[i] : ((global::ElementKind)i).ToString();
			}
		}
		return nameTable;
	}

	internal static int GetEnumCount()
	{
		if (enumCount < 0)
		{
			enumCount = global::System.Enum.GetNames(typeof(global::ElementKind)).Length;
		}
		return enumCount;
	}

	/// <summary>
	/// Indexes the table by the kind's numeric value, so a value outside 0 to count-1 throws
	/// IndexOutOfRangeException.
	/// </summary>
	internal static string GetName(global::ElementKind kind)
	{
		return GetNameTable()[(int)kind];
	}

	public global::EditLog GetEditLog()
	{
		return editLog;
	}

	public global::ItemResultList GetUndoStack()
	{
		return undoStack;
	}

	public global::History GetHistory()
	{
		return history;
	}

	/// <summary>
	/// Six kinds map to concrete element types; any other kind is logged and yields null, so
	/// callers must check the result.
	/// </summary>
	internal static global::AlignmentElement CreateElement(global::ElementKind kind)
	{
		switch (kind)
		{
		case global::ElementKind.ELEM_ARC:
			return new global::ArcElement();
		case global::ElementKind.ELEM_STRAIGHT:
			return new global::StraightElement();
		case global::ElementKind.ELEM_END:
			return new global::EndElement();
		case global::ElementKind.ELEM_CLOTHOID:
			return new global::ClothoidElementProvider();
		case global::ElementKind.ELEM_PARABOLA:
			return new global::ParabolaElement();
		case global::ElementKind.ELEM_BLOSS:
			return new global::BlossElement();
		default:
			global::Logger.Log(global::CacheDecoder.LookupString(1405804695), kind, null, global::Logger.LogOptions.None);
			return null;
		}
	}

	public void AddElement(global::AlignmentElement item)
	{
		// Each insert passes index -1 and is followed by a renumbering of the edit log.
		editLog.InsertEntry(item, -1);
		editLog.AssignIndices();
	}

	/// <summary>
	/// writer is dereferenced directly, so it must be assigned before this runs. The recorder gets
	/// a blank line, then a highlighted prefix, then the message; the same message is also shown as
	/// an error.
	/// </summary>
	internal void WriteLog(string message)
	{
		writer.WriteBlankLines(1);
		writer.WriteRaw(global::ResourceStrings5.GetMessage16(), global::ActionMode.Highlight);
		writer.WriteRaw(message, global::ActionMode.Normal);
		global::AppHost.ShowErrorMessage(global::LogLevel3.Error, message, null, null, global::MessageOptions.None);
	}
}
