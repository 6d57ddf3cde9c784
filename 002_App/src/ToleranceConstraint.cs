/// <summary>
/// Computes one tolerance value for the kind fixed at construction by evaluating the active
/// binding's label as a formula, and stores the result as the second value. Evaluate may write a
/// report, and it sets the evaluated flag only on success. Run calls Evaluate at most once, then
/// calls Confirm when ComparePrimaryMagnitude holds, and returns the inverse of Confirm's answer.
/// The kinds that read inputs need SetValueAt or SetMeasData to be called before Evaluate runs.
/// </summary>
public sealed class ToleranceConstraint : DimensionEntity
{
	private readonly ToleranceKind kind;

	private readonly FieldBinding binding;

	/// <summary>
	/// Read only by the TOL_OR kinds, which pass it to EvaluateMeasData.
	/// </summary>
	private Zalsatra.Core.BaseTypes.GMeasData measData;

	/// <summary>
	/// Five input slots. TOL_2DIST reads slot 0; the TOL_TR kinds read slot 0 as an index and slot
	/// 1 as a distance.
	/// </summary>
	private readonly double[] values = new double[5];

	/// <summary>
	/// True only after a successful Evaluate; Run skips evaluation once it is set.
	/// </summary>
	private bool evaluated;

	/// <summary>
	/// Filled lazily by the ColumnDefinition property from kind.
	/// </summary>
	private ColumnDefinition2 columnDefinition;

	public ToleranceConstraint(ToleranceKind l) : base(DimensionOwner.Tolerance)
	{
		SetBinding(ItemBinding.PointKind.Calculated);
		SetDataType(Zalsatra.Core.BaseTypes.DataType.Neutral);
		kind = l;
		binding = ToleranceFactory.GetActiveTolerance(kind);
		if (binding != null)
		{
			SetText((string)ColumnDefinition.GetFormat().FieldAt(0, CacheDecoder.LookupString(1405698156)));
			SetFlags(binding.GetSourceInfo().GetAlignment());
		}
	}

	public override bool IsApplicable()
	{
		return binding != null && binding.HasLabel();
	}

	/// <summary>
	/// Fields 1 and 2 of the column format hold the row captions used by the report and the
	/// confirmation message.
	/// </summary>
	private string GetFirstCaption()
	{
		return (string)ColumnDefinition.GetFormat().FieldAt(1, CacheDecoder.LookupString(1405698156));
	}

	private string GetSecondCaption()
	{
		return (string)ColumnDefinition.GetFormat().FieldAt(2, CacheDecoder.LookupString(1405698156));
	}

	private string GetUnitCaption()
	{
		// Field 3 is not shown directly; it goes through the formatter's metadata lookup first.
		return GeometryFactory.GetFormatter().GetMetadataValue((string)ColumnDefinition.GetFormat().FieldAt(3, CacheDecoder.LookupString(1405698156)));
	}

	private ColumnDefinition2 ColumnDefinition
	{
		get
		{
			if (columnDefinition == null)
				columnDefinition = ToleranceFactory.GetTolbyEnum(kind);
			return columnDefinition;
		}
	}

	private static bool ShouldReport(CalcOptions l)
	{
		// For example, options that include NoReport give false, so Evaluate writes no report.
		return (l & CalcOptions.NoReport) == 0;
	}

	/// <summary>
	/// An out-of-tolerance value returns true at once (Run has dealt with it). A value within
	/// tolerance gets the warning line, and false only when there is no active tolerance system or
	/// recorder to write it to.
	/// </summary>
	public bool CheckCanApply(PointRecorder l)
	{
		// With no usable binding there is nothing to check, so the caller may go on.
		if (!IsApplicable())
			return true;
		if (ComparePrimaryMagnitude())
			return true;
		if (ToleranceFactory.GetActiveSystem() != null && l != null)
		{
			l.WriteRaw(string.Format(App.Views.LocalizedStrings4.LocalizedText213(), ToleranceFactory.GetActiveSystem().GetName()), ActionMode.Warning);
			return true;
		}
		Logger.Log(CacheDecoder.LookupString(1405703402));
		return false;
	}

	public void SetValue(double l)
	{
		// The input goes into the first value, but GetValue reads the second value, which Evaluate
		// overwrites with the result.
		SetFirstValue(l);
	}

	public void AddFlags(DimensionFlags l)
	{
		SetFlags(GetFlags() | l);
	}

	public double GetValue()
	{
		return GetSecondValue();
	}

	public void SetFirstPoint(Zalsatra.Core.BaseTypes.GPntId l)
	{
		// Passes a Copy() of the id to the base, not the caller's instance.
		base.SetFirstPoint(l.Copy());
	}

	public void SetSecondPoint(Zalsatra.Core.BaseTypes.GPntId l)
	{
		base.SetSecondPoint(l.Copy());
	}

	public void SetValueAt(int l, double m)
	{
		// For example, index 5 is logged and the array stays unchanged.
		if (l < 0 || l >= 5)
			Logger.Log(string.Format(CacheDecoder.LookupString(1405703388), l));
		else
			values[l] = m;
	}

	public void SetMeasData(Zalsatra.Core.BaseTypes.GMeasData l)
	{
		measData = l.Copy();
	}

	public bool Evaluate(PointRecorder l, CalcOptions m)
	{
		if (binding == null || !binding.HasLabel())
		{
			SetForcedResult(false);
			return false;
		}
		// Cleared so that a failure return leaves NaN rather than a result from an earlier call.
		SetSecondValue(double.NaN);
		FormulaEvaluator formulaEvaluator = new FormulaEvaluator();
		try
		{
			switch (kind)
			{
			case ToleranceKind.TOL_DIST:
				// This kind computes nothing; it returns false with the second value still NaN.
				return false;
			case ToleranceKind.TOL_2DIST:
			{
				SetDataType(Zalsatra.Core.BaseTypes.DataType.Distance);
				if (!formulaEvaluator.EvaluateTime(binding.GetLabel(), values[0], out var distance))
				{
					AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString115(), binding.GetLabel(), null, MessageOptions.None);
					return false;
				}
				SetSecondValue(distance);
				break;
			}
			case ToleranceKind.TOL_INTERSECTANGLE:
				SetDataType(Zalsatra.Core.BaseTypes.DataType.Angle);
				SetFlags(GetFlags() | DimensionFlags.raAzimuth);
				SetSecondValue(formulaEvaluator.Evaluate(binding.GetLabel()));
				break;
			case ToleranceKind.TOL_XFORM:
				SetDataType(Zalsatra.Core.BaseTypes.DataType.GridCoordinate);
				SetSecondValue(formulaEvaluator.Evaluate(binding.GetLabel()));
				break;
			case ToleranceKind.TOL_SCALEFACTOR:
				SetDataType(Zalsatra.Core.BaseTypes.DataType.Coefficient);
				SetSecondValue(formulaEvaluator.Evaluate(binding.GetLabel()));
				// For example, a formula result of 0.0002 gives 0.9998 (and sets raAzimuth) when
				// the first value is 0.9, or 1.0002 when it is 1.0.
				if (GetFirstValue() < 1.0)
				{
					SetSecondValue(1.0 - GetSecondValue());
					SetFlags(GetFlags() | DimensionFlags.raAzimuth);
				}
				else
				{
					SetSecondValue(1.0 + GetSecondValue());
				}
				break;
			case ToleranceKind.TOL_OR:
				SetDataType(Zalsatra.Core.BaseTypes.DataType.Angle);
				if (!formulaEvaluator.EvaluateMeasData(binding.GetLabel(), measData, out var angle))
				{
					AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString115(), binding.GetLabel(), null, MessageOptions.None);
					return false;
				}
				SetSecondValue(angle);
				break;
			case ToleranceKind.TOL_OR_PERP:
			case ToleranceKind.TOL_OR_RAD:
			case ToleranceKind.TOL_OR_HEIGHT:
			{
				SetDataType(Zalsatra.Core.BaseTypes.DataType.Distance);
				if (!formulaEvaluator.EvaluateMeasData(binding.GetLabel(), measData, out var offset))
				{
					AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString115(), binding.GetLabel(), null, MessageOptions.None);
					return false;
				}
				SetSecondValue(offset);
				break;
			}
			case ToleranceKind.TOL_TR_ANGLE:
			{
				SetDataType(Zalsatra.Core.BaseTypes.DataType.Angle);
				LocationInfo angleLocation = new LocationInfo();
				angleLocation.SetIndex((int)values[0]);
				angleLocation.SetDistance(values[1]);
				SetSecondValue(formulaEvaluator.EvaluateWithLocation(binding.GetLabel(), angleLocation));
				SetSecondValue(GetSecondValue() * 1.5707963267948967E-06);
				break;
			}
			case ToleranceKind.TOL_TR_POS:
			{
				SetDataType(Zalsatra.Core.BaseTypes.DataType.Distance);
				LocationInfo positionLocation = new LocationInfo();
				positionLocation.SetIndex((int)values[0]);
				positionLocation.SetDistance(values[1]);
				SetSecondValue(formulaEvaluator.EvaluateWithLocation(binding.GetLabel(), positionLocation));
				break;
			}
			default:
				Logger.Log(CacheDecoder.LookupString(1405703218));
				return false;
			}
		}
		catch
		{
			// Any exception from the formula clears the label, so IsApplicable and later Evaluate
			// calls return false for this binding.
			AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString115(), binding.GetLabel(), null, MessageOptions.None);
			binding.SetLabel(null);
			return false;
		}
		// An angle result is converted from the display angle format, normalised, then converted
		// back to that format.
		if (binding.GetSourceInfo().GetDataType() == Zalsatra.Core.BaseTypes.DataType.Angle && kind != ToleranceKind.TOL_TR_ANGLE)
			SetSecondValue(Zalsatra.Core.BaseTypes.GAngle.ToUnit(Zalsatra.Core.BaseTypes.GAngle.Normalize(Zalsatra.Core.BaseTypes.GAngle.FromUnit(GetSecondValue(), GeometryFactory.GetSettings().AngleFormat)), GeometryFactory.GetSettings().AngleFormat));
		if (ShouldReport(m))
			WriteReport(l);
		// Set whether or not a report was written.
		evaluated = true;
		return true;
	}

	private void WriteReport(PointRecorder l)
	{
		// Writes a heading, the point text if it is not blank, and a two-row table of primary and
		// secondary text, but only when ComparePrimaryMagnitude holds.
		if (ComparePrimaryMagnitude())
		{
			l.WriteBlankLines(1);
			l.WriteRaw(Messages.Message200() + CacheDecoder.LookupString(1405707080) + ToleranceFactory.GetActiveSystem().GetName() + CacheDecoder.LookupString(1405709714) + GetText(), ActionMode.Heading);
			string txt = BuildPointText();
			if (!string.IsNullOrWhiteSpace(txt))
			{
				l.WriteRaw(txt, ActionMode.Normal);
			}
			TextTable textTable = new TextTable();
			textTable.AddEntry(GetFirstCaption(), GetPrimaryText(), GetDataType(), CellFlags.Right);
			textTable.AddEntry(GetSecondCaption(), GetSecondaryText(), GetDataType(), CellFlags.Right);
			l.ApplyLayout(textTable, FormatOptions.None);
			l.WriteBlankLines(1);
		}
	}

	private bool Confirm(DrawingElement l)
	{
		// No comparison hit means there is nothing to confirm.
		if (!ComparePrimaryMagnitude())
		{
			return true;
		}
		if ((GetFlags() & DimensionFlags.raFreeLinePointStore) != 0)
		{
			// The raFreeLinePointStore flag turns down the result without showing a dialog.
			return false;
		}
		ReportContext2 context = new ReportContext2();
		context.SetMessage(GetFirstCaption() + CacheDecoder.LookupString(1405707080) + GetPrimaryText() + CacheDecoder.LookupString(1405707080) + GetUnitCaption() + CacheDecoder.LookupString(1405709714) + GetSecondCaption() + CacheDecoder.LookupString(1405707080) + GetSecondaryText() + CacheDecoder.LookupString(1405707080) + GetUnitCaption());
		context.SetKind(LogLevel3.ToleranceCheck);
		if (GetStyle() != null)
		{
			context.SetTitle(GetStyle().GetStatusText());
			context.SetFilter(GetStyle().GetStatus());
		}
		ItemUpdater.Prepare(context);
		RuleSet ruleSet = new RuleSet();
		ruleSet.AddItem(this);
		App.Views.SelectionWindow selectionWindow = new App.Views.SelectionWindow(l, ruleSet);
		// The owner is set only when the source is a Window; otherwise it is null.
		selectionWindow.Owner = l?.GetReference()?.GetSource() as System.Windows.Window;
		// A closed or cancelled dialog (false or null) counts as not accepted.
		return selectionWindow.ShowDialog() == true;
	}

	public bool Run(DrawingElement l)
	{
		// Evaluation errors stop Run; the drawing element's reference and flags act as the
		// recorder and options.
		if (!evaluated && !Evaluate(l.GetReference(), l.GetFlags2()))
		{
			return false;
		}
		bool flag = true;
		if (ComparePrimaryMagnitude())
		{
			flag = Confirm(l);
		}
		// Returns true only when Confirm said no. For example, no comparison hit gives flag true
		// and returns false; a cancelled dialog or the raFreeLinePointStore flag returns true.
		return !flag;
	}
}
