/*
 * Shared base for point edit operations. It carries the options a dialog chooses (action kind,
 * flag set, text values, size, attribute document and point ids) and the records a subclass works
 * on. The record and origin accessors are protected, so they are reachable only from subclasses.
 * AreCountsConsistent walks the primary source and checks that the points share one cadastre
 * number, asking the user before it accepts a mix.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public abstract partial class PointDataFlags : SourceSearchBase
{
	/// <summary>
	/// What a point editor of this kind does with the points (the point settings window's
	/// choice, the reference rewriter of the sum points dialog).
	/// </summary>
	public enum PointAction
	{
		Apply,
		Edit,
		Copy,
		Renumber,
		Rewrite
	}

	/// <summary>
	/// The options of a point edit, set by the dialogs from their check boxes; SelectedOnly limits
	/// a walk of the primary source to the selected points.
	/// </summary>
	[System.Flags]
	public enum BaseFlags
	{
		None = 0,
		SelectedOnly = 1 << 0,
		Overwrite = 1 << 1,
		Changed = 1 << 2,
		FirstFlag = 1 << 3,
		SecondFlag = 1 << 4,
		Note = 1 << 5,
		Prefix = 1 << 6,
		Number = 1 << 7,
		Elevation = 1 << 8,
		ElevationValue = 1 << 9,
		FlagEnabled = 1 << 10,
		OptionZero = 1 << 11,
		OptionOne = 1 << 12,
		OptionTwo = 1 << 13
	}

	private long id;

	private string label;

	private int width;

	private int height;

	private string comment;

	private PointAction kind;

	private BaseFlags flags;

	private string tag;

	private GDataObject primaryRecord;

	private GDataObject secondaryRecord;

	private GPntId originPoint;

	/// <summary>
	/// Unlike originPoint, starts as an empty GPntId rather than null.
	/// </summary>
	private GPntId pointId = new GPntId();

	/// <summary>
	/// Starts as an empty document, so GetAttributes returns non-null until SetAttributes is given
	/// null.
	/// </summary>
	private PointSetDocument attributes = new PointSetDocument();

	protected PointDataFlags()
	{
	}

	public GPntId GetPointId()
	{
		return pointId;
	}

	public void SetPointId(GPntId value)
	{
		pointId = value;
	}

	public long GetId()
	{
		return id;
	}

	public void SetId(long value)
	{
		id = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	public int GetHeight()
	{
		return height;
	}

	public void SetHeight(int value)
	{
		height = value;
	}

	public string GetComment()
	{
		return comment;
	}

	public void SetComment(string value)
	{
		comment = value;
	}

	public PointSetDocument GetAttributes()
	{
		return attributes;
	}

	public void SetAttributes(PointSetDocument value)
	{
		attributes = value;
	}

	public PointAction GetKind()
	{
		return kind;
	}

	public void SetKind(PointAction value)
	{
		kind = value;
	}

	public BaseFlags GetFlags()
	{
		return flags;
	}

	public void SetFlags(BaseFlags value)
	{
		flags = value;
	}

	public string GetTag()
	{
		return tag;
	}

	public void SetTag(string value)
	{
		tag = value;
	}

	protected GDataObject GetPrimaryRecord()
	{
		return primaryRecord;
	}

	protected void SetPrimaryRecord(GDataObject value)
	{
		primaryRecord = value;
	}

	protected GDataObject GetSecondaryRecord()
	{
		return secondaryRecord;
	}

	protected void SetSecondaryRecord(GDataObject value)
	{
		secondaryRecord = value;
	}

	protected GPntId GetOriginPoint()
	{
		return originPoint;
	}

	protected void SetOriginPoint(GPntId value)
	{
		originPoint = value;
	}

	public bool AreCountsConsistent()
	{
		GDataSourceCursor cursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
		// With SelectedOnly set, the cursor skips unselected points; otherwise every point of the
		// primary source is visited.
		if ((GetFlags() & BaseFlags.SelectedOnly) == BaseFlags.SelectedOnly)
		{
			cursor.SetSearchFlags(cursor.GetSearchFlags() | GDataSourceCursor.SearchFlags.SkipUnselected);
		}
		// Zero means no reference number yet. The first nonzero cadastre number met becomes the
		// reference, and points numbered zero never trigger the question. Example: numbers 0, 5,
		// 5, 7 give reference 5 and one question at 7.
		int territoryCode = 0;
		while (cursor.MoveNext())
		{
			IKeyedItem item;
			// A point without a key ends the check as inconsistent.
			if ((item = cursor.GetPointKey()) == null)
			{
				return false;
			}
			if (territoryCode == 0)
			{
				territoryCode = item.GetCadastreNo().GetValue();
			}
			if (item.GetCadastreNo().GetValue() != 0)
			{
				// Each differing point asks again. Any answer but Yes stops the walk with false,
				// while Yes continues it.
				if (item.GetCadastreNo().GetValue() != territoryCode && AppHost.ShowErrorMessage(LogLevel3.Question, LocalizedStrings.ResourceString173(), null, null, MessageOptions.YesNo) != DialogResult.Yes)
				{
					return false;
				}
			}
		}
		// Also reached for an empty walk, which counts as consistent.
		return true;
	}
}
