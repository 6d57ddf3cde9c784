/// <summary>
/// How points are stored into a data source by a tool or a paste: the tool (host) that stores
/// them, the binding that a store raises to stop the caller (a full source, a cancel), and the
/// modes of the run (batch, interactive, silent, how parse errors point, weights).
/// </summary>
public sealed class CoordinateContext
{
	private readonly ElementHost host;
	private readonly KeyBinding2 binding;
	private bool batchMode;
	private bool interactive;
	private bool silent;
	private ParseMode parseMode;
	private BuildNode owner;
	private WeightMode weightMode;
	private RowType rowType;

	public CoordinateContext() : this(null, null)
	{
	}

	/// <summary>A context for a tool; a null binding gets a new one of its own.</summary>
	public CoordinateContext(ElementHost host, KeyBinding2 binding)
	{
		this.host = host;
		this.binding = binding ?? new KeyBinding2();
	}

	public ElementHost GetHost()
	{
		return this.host;
	}

	/// <summary>The stop binding: a store enables it when the caller must stop adding points.</summary>
	public KeyBinding2 GetBinding()
	{
		return this.binding;
	}

	/// <summary>Points come in a run (a paste, an import): one change is reported at the end.</summary>
	public void SetBatchMode(bool value)
	{
		this.batchMode = value;
	}

	public bool IsBatchMode()
	{
		return this.batchMode;
	}

	public void SetInteractive(bool value)
	{
		this.interactive = value;
	}

	public bool IsInteractive()
	{
		return this.interactive;
	}

	public void SetSilent(bool value)
	{
		this.silent = value;
	}

	public bool IsSilent()
	{
		return this.silent;
	}

	public ParseMode GetParseMode()
	{
		return this.parseMode;
	}

	public void SetParseMode(ParseMode value)
	{
		this.parseMode = value;
	}

	public BuildNode GetOwner()
	{
		return this.owner;
	}

	public void SetOwner(BuildNode value)
	{
		this.owner = value;
	}

	public WeightMode GetWeightMode()
	{
		return this.weightMode;
	}

	public void SetWeightMode(WeightMode value)
	{
		this.weightMode = value;
	}

	/// <summary>
	/// Whether the incoming rows carry one position or two (Double: a point that already lies
	/// within its group's bounds is merged without asking, CacheableSource.InsertCore).
	/// </summary>
	public RowType GetRowType()
	{
		return this.rowType;
	}

	public void SetRowType(RowType value)
	{
		this.rowType = value;
	}

	/// <summary>The storing tool's name (its host's text) for the store's log lines; empty without a tool.</summary>
	public string GetCallerName()
	{
		return this.host == null ? string.Empty : this.host.GetStatusText();
	}

	/// <summary>The recorder of the storing tool, or null without a tool.</summary>
	public PointRecorder GetRecorder()
	{
		return this.host?.GetReference();
	}
}
