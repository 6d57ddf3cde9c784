[global::SettingAttribute(Category = "Reductions", Kind = global::SettingAttribute.AttributeKind.Section)]
public sealed partial class ReductionSettings : global::ConfigurableItem
{
	private global::Zalsatra.Core.BaseTypes.GNumPrefix numberPrefix;

	private double xReduction;

	private double yReduction;

	private double zReduction;

	private ReductionMode reduction;

	private global::Zalsatra.Core.BaseTypes.GPntType defaultType;

	private global::Zalsatra.Core.BaseTypes.GPntPrec defaultPrecision;

	private global::Zalsatra.Core.BaseTypes.GPntOrigin defaultOrigin;

	private bool extendPrefix;

	private double reductionFactor = 1d;

	private string reductionText;

	private bool useSecondaryHeight;

	/// <summary>
	/// Starts with a non-null prefix so that callers of GetNumberPrefix get an object.
	/// </summary>
	public ReductionSettings()
	{
		DefaultNumberPrefix = new global::Zalsatra.Core.BaseTypes.GNumPrefix();
	}

	[global::SettingAttribute(DisplayName = "NumberPrefixDefault", Category = "Formats")]
	public global::Zalsatra.Core.BaseTypes.GNumPrefix DefaultNumberPrefix
	{
		get
		{
			return numberPrefix;
		}
		set
		{
			numberPrefix = value;
		}
	}

	[global::SettingAttribute(DisplayName = "X_CoordReduction", Category = "Formats")]
	public double XCoordReduction
	{
		get
		{
			return xReduction;
		}
		set
		{
			xReduction = value;
		}
	}

	[global::SettingAttribute(DisplayName = "Y_CoordReduction", Category = "Formats")]
	public double YCoordReduction
	{
		get
		{
			return yReduction;
		}
		set
		{
			yReduction = value;
		}
	}

	[global::SettingAttribute(DisplayName = "Z_CoordReduction", Category = "Formats")]
	public double ZCoordReduction
	{
		get
		{
			return zReduction;
		}
		set
		{
			zReduction = value;
		}
	}

	[global::SettingAttribute(DisplayName = "ReductionMode", Category = "Formats")]
	public ReductionMode Reduction
	{
		get
		{
			return reduction;
		}
		set
		{
			reduction = value;
		}
	}

	[global::SettingAttribute(DisplayName = "DefaulType", Category = "Formats")]
	public global::Zalsatra.Core.BaseTypes.GPntType DefaultType
	{
		get
		{
			return defaultType;
		}
		set
		{
			defaultType = value;
		}
	}

	[global::SettingAttribute(DisplayName = "DefaultPrec", Category = "Formats")]
	public global::Zalsatra.Core.BaseTypes.GPntPrec DefaultPrecision
	{
		get
		{
			return defaultPrecision;
		}
		set
		{
			defaultPrecision = value;
		}
	}

	[global::SettingAttribute(DisplayName = "DefaultOrigin", Category = "Formats")]
	public global::Zalsatra.Core.BaseTypes.GPntOrigin DefaultOrigin
	{
		get
		{
			return defaultOrigin;
		}
		set
		{
			defaultOrigin = value;
		}
	}

	[global::SettingAttribute(DisplayName = "ReductionExtendPrefix", Category = "Formats")]
	public bool ExtendPrefixOnReduction
	{
		get
		{
			return extendPrefix;
		}
		set
		{
			extendPrefix = value;
		}
	}

	public global::Zalsatra.Core.BaseTypes.GNumPrefix GetNumberPrefix()
	{
		return DefaultNumberPrefix;
	}

	public void SetNumberPrefix(global::Zalsatra.Core.BaseTypes.GNumPrefix prefix)
	{
		DefaultNumberPrefix = prefix;
	}

	/// <summary>
	/// The scale reduction of the toolbar's reduction box (ReductionToolbar): the factor and the
	/// text it is shown with.
	/// </summary>
	[global::SettingAttribute(DisplayName = "ReductionFactor", Category = "Formats")]
	public double ReductionFactor
	{
		get
		{
			return reductionFactor;
		}
		set
		{
			reductionFactor = value;
		}
	}

	[global::SettingAttribute(DisplayName = "ReductionText", Category = "Formats")]
	public string ReductionText
	{
		get
		{
			return reductionText;
		}
		set
		{
			reductionText = value;
		}
	}

	/// <summary>
	/// Which height the coordinate page works with (CoordinatePage: the "height one" box).
	/// </summary>
	[global::SettingAttribute(DisplayName = "UseSecondaryHeight", Category = "Formats")]
	public bool UseSecondaryHeight
	{
		get
		{
			return useSecondaryHeight;
		}
		set
		{
			useSecondaryHeight = value;
		}
	}

	public void SetReduction(double factor, string text)
	{
		ReductionFactor = factor;
		ReductionText = text;
	}

	/// <summary>
	/// Reads a typed reduction with the program's number reading; the text is kept trimmed. False
	/// when the text is no number.
	/// </summary>
	public bool TryParseReduction(string text, out double factor, out string normalizedText)
	{
		normalizedText = null;
		if (!global::GeometryFactory.GetFormatter().TryParseDouble(text == null ? null : text.Trim(), out factor, global::ValueFormatter.ParseOptions.None))
		{
			return false;
		}
		normalizedText = text.Trim();
		return true;
	}

	public override void OnBeforeSave()
	{
		// Publishes before the save completes, so listeners are notified of the new reduction
		// values.
		global::EventBus.Raise(global::NotificationKind.ReductionsChanged, this);
	}

	/// <summary>
	/// Subtracts the offset for the coordinate's axis. The offsets are read from the application's
	/// current user settings, not from this instance. Example: X 5432100.00 with XCoordReduction
	/// 5400000 gives 32100.00.
	/// </summary>
	public global::Zalsatra.Core.BaseTypes.GCoordinate ReduceCoordinate(global::Zalsatra.Core.BaseTypes.GCoordinate coordinate)
	{
		// An empty coordinate is logged and returned unchanged.
		if (!coordinate.HasValue())
		{
			global::Logger.Log(global::CacheDecoder.LookupString(1405769726));
			return coordinate;
		}
		global::Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType kind = coordinate.CoordinateKind();
		switch (kind)
		{
		case global::Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeX:
			// The result keeps the input's coordinate kind, so only the value changes.
			return new global::Zalsatra.Core.BaseTypes.GCoordinate(coordinate.CoordinateKind(), coordinate.RequireValue() - global::AppHost.GetUserSettings().GetCoordinateOptions().XCoordReduction);
		case global::Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeY:
			return new global::Zalsatra.Core.BaseTypes.GCoordinate(coordinate.CoordinateKind(), coordinate.RequireValue() - global::AppHost.GetUserSettings().GetCoordinateOptions().YCoordReduction);
		case global::Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeZ:
			return new global::Zalsatra.Core.BaseTypes.GCoordinate(coordinate.CoordinateKind(), coordinate.RequireValue() - global::AppHost.GetUserSettings().GetCoordinateOptions().ZCoordReduction);
		// Axis kinds other than X, Y and Z are logged and returned unreduced.
		default:
			global::Logger.Log(global::CacheDecoder.LookupString(1405769517));
			return coordinate;
		}
	}

	/// <summary>
	/// How coordinates are reduced, one value a button of the settings page (402 Control1-3), stored
	/// as its number: None (0) adds no X/Y/Z reduction; Constant (1) adds it to a typed coordinate that
	/// is zero or under a tenth of it (PointEditor); Unlimited (2) adds it to every typed coordinate and
	/// to every imported record (update). The page writes the same values as CW, CCW and Other.
	/// </summary>
	public enum ReductionMode
	{
		None = 0,
		Constant,
		Unlimited,
		CW = None,
		CCW = Constant,
		Other = Unlimited,
		update = Unlimited,
	}
}
