using System;
using System.Linq;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// Command for calculation of the height and the cooordinates of a new point
/// as the intersection of two lines defined by two points and angles measured from each of the points.
/// The heights of the points should be known.
/// </summary>
internal sealed partial class IntersectionTool : DrawingElement
{
	/// <summary>
	/// Type of calaculation - single or double intersection.
	/// </summary>
	public SolveMode Mode;

	/// <summary>
	/// Stations A and B with their angles.
	/// </summary>
	public SidePair Sides = new SidePair();

	/// <summary>
	/// Calculation results.
	/// </summary>
	public PointResult Result = new PointResult();

	/// <summary>
	/// List of new points to be created.
	/// </summary>
	public EntryCollection Output = new EntryCollection();

	/// <summary>
	/// Constructor. Creates an instance of the <see cref="IntersectionTool"/> class.
	/// </summary>
	public IntersectionTool()
	{
		this.Sides.First.SetParent(this);
		this.Sides.Second.SetParent(this);
		// Both stations are limited to angle observations, since the intersection uses horizontal
		// directions only.
		this.Sides.First.SetFlags(CalcOptions.AnglesOnly);
		this.Sides.Second.SetFlags(CalcOptions.AnglesOnly);
	}

	/// <summary>
	/// Resets both stations.
	/// </summary>
	public override void ClearInput()
	{
		this.Sides.First.Reset2();
		this.Sides.Second.Reset2();
	}

	/// <summary>
	/// Calculates the solution.
	/// </summary>
	/// <returns>
	/// True if the calculation was successful; otherwise, false.
	/// </returns>
	protected override bool ProcessCore(KeyBinding2 l)
	{
		if (this.Mode == SolveMode.DoubleIntersection)
		{
			return this.SolveDouble(l);
		}

		return this.SolveSingle(l);
	}

	/// <summary>
	/// Calculates possible intersection
	/// </summary>
	/// <returns>True if successul; otherwise false.</returns>
	private bool SolveSingle(KeyBinding2 l)
	{
		if (!this.Sides.First.GetIsComputed() || !this.Sides.Second.GetIsComputed())
		{
			// The message is shown only when ShouldRender is false; either way the phase is set
			// and the call fails.
			if (!this.ShouldRender(l))
			{
				AppHost.ShowErrorMessage(LogLevel3.Information, LocalizedStrings.ResourceString029(), null, null, 0);
			}

			this.SetPhase(DrawingElement.CalcResult.InputErrorTwoObjects);
			return false;
		}

		if (!this.Sides.FirstAngle.IsSet() || !this.Sides.SecondAngle.IsSet())
		{
			if (!this.ShouldRender(l))
			{
				AppHost.ShowErrorMessage(LogLevel3.Information, LocalizedStrings.ResourceString029(), null, null, 0);
			}

			this.SetPhase(DrawingElement.CalcResult.AnglesError);
			return false;
		}

		// Each direction is the station orientation plus the measured angle, so both stations need
		// a computed orientation; the first check guarantees this.
		if (GeometryOps.TryAngleAngleIntersection(this, l, this.Sides.First.GetStation(), this.Sides.Second.GetStation(), this.Sides.First.GetOrientation() + this.Sides.FirstAngle, this.Sides.Second.GetOrientation() + this.Sides.SecondAngle, this.Result.Point, this.GetFlags2()))
		{
			// A computed intersection is still rejected when the angle check at the new point
			// fails, so it is reported as not fitting rather than as a failed calculation.
			if (ValidationRules.ValidateAngleAtPoint(this, this.Result.Point, this.Sides.First.GetStation(), this.Sides.Second.GetStation(), ValidationRules.CheckOptions.NewSuccesive))
			{
				// Single mode computes no height, so the height error and Z columns are flagged.
				this.GetReference().SetFieldFlag(IntersectionTool.ColumnKey.HeightError, true, null);
				this.GetReference().SetFieldFlag(IntersectionTool.ColumnKey.CoordZ, true, null);

				this.PushResults();
				this.SetPhase(DrawingElement.CalcResult.NormalEnded);
				return true;
			}

			this.SetPhase(DrawingElement.CalcResult.IntersectionNotFit);
			return false;
		}

		this.SetPhase(DrawingElement.CalcResult.CalculationFailed);
		return false;
	}

	/// <summary>
	/// Calculates the double intersection.
	/// </summary>
	/// <returns>True if calculation was successful; otherwise, false.</returns>
	private bool SolveDouble(KeyBinding2 l)
	{
		// A non-null binding with a zero modifier ends the double mode before any input check or
		// output is touched.
		if (l != null && l.GetModifier() == 0)
		{
			this.SetPhase(DrawingElement.CalcResult.HeightProjectionNotAvailable);
			return false;
		}

		if (!this.Sides.First.GetIsComputed() || !this.Sides.Second.GetIsComputed())
		{
			AppHost.ShowErrorMessage(LogLevel3.Information, LocalizedStrings.ResourceString029(), null, null, 0);
			this.SetPhase(DrawingElement.CalcResult.InputErrorTwoObjects);
			return false;
		}

		// The output list is cleared before the table is rebuilt, so a rerun keeps only the points
		// from this run.
		this.Output.ClearEntries();

		this.InitializeView();

		foreach (var pA in this.Sides.First.Observations.Where(o => !o.AllVisible))
		{
			foreach (var pB in this.Sides.Second.Observations.Where(o => !o.AllVisible))
			{
				// Only observations of the same point from both stations are paired; an unmatched
				// observation is skipped, and if none match the loop writes nothing and still ends
				// as NormalEnded.
				if (!pA.Point().PntId().Equals(pB.Point().PntId()))
				{
					continue;
				}

				this.Sides.FirstAngle = pA.GetMeasData().GetHzAngle();
				this.Sides.SecondAngle = pB.GetMeasData().GetHzAngle();
				this.Result.Point = new GPoint(0);

				// Each matched pair reuses FirstAngle, SecondAngle and Result.Point, so the point is
				// recreated first and each pass writes into a fresh point instead of the previous
				// one.
				if (GeometryOps.TryAngleAngleIntersection(this, l, this.Sides.First.GetStation(), this.Sides.Second.GetStation(), this.Sides.First.GetOrientation() + this.Sides.FirstAngle, this.Sides.Second.GetOrientation() + this.Sides.SecondAngle, this.Result.Point, this.GetFlags2()))
				{
					// Left at its default when neither station is free or has a ready instrument
					// height; if both stations qualify, B's estimate replaces A's, because both
					// calls write the same variable.
					var heightErrorEst = default(GHeight);
					if (this.Sides.First.GetStation().IsFree())
					{
						var dz = this.Sides.First.GetInstrumentHeight();
						if (dz.IsReady())
						{
							// The sighting height is the station's C coordinate plus the
							// instrument height; for example 120.50 plus 1.60 gives 122.10.
							GeometryOps.TryResolveHeight(this, this.Sides.First.GetStation(), this.Result.Point, (double)this.Sides.First.GetStation().GetCoordinateC() + (double)this.Sides.First.GetInstrumentHeight(), pA.GetMeasData(), out heightErrorEst, 0);
						}
					}

					if (this.Sides.Second.GetStation().IsFree())
					{
						var dz = this.Sides.Second.GetInstrumentHeight();
						if (dz.IsReady())
						{
							GeometryOps.TryResolveHeight(this, this.Sides.Second.GetStation(), this.Result.Point, (double)this.Sides.Second.GetStation().GetCoordinateC() + (double)this.Sides.Second.GetInstrumentHeight(), pB.GetMeasData(), out heightErrorEst, 0);
						}
					}

					// Both stations' measurements are passed to the converter together with the
					// point after the height step.
					AppHost.GetMeasurementConverter().ApplyMeasurementToPoint(this.Result.Point, pA.GetMeasData());
					AppHost.GetMeasurementConverter().FillMissingPointFields(this.Result.Point, pB.GetMeasData());

					var tpB = new PointHeightInfo();
					tpB.SetPoint(this.Result.Point);
					tpB.SetHeight(heightErrorEst);
					this.Result.Height = heightErrorEst;
					this.Output.InsertEntry(tpB, -1);

					this.PushResults();
					// The check runs only after the row is pushed, so a point that fails still
					// appears in the table, and the first failure stops the loop and leaves later
					// pairs unprocessed.
					if (!ValidationRules.ValidateAngleAtPoint(this, this.Result.Point, this.Sides.First.GetStation(), this.Sides.Second.GetStation(), ValidationRules.CheckOptions.NewSuccesive))
					{
						this.SetPhase(DrawingElement.CalcResult.IntersectionNotFit);
						return false;
					}
				}
			}
		}

		this.SetPhase(DrawingElement.CalcResult.NormalEnded);
		return true;
	}

	/// <summary>
	/// Prepares the output table and writes the station reports.
	/// </summary>
	public bool InitializeView()
	{
		// A new recorder replaces the previous one, so every later GetReference call writes into
		// this fresh table.
		this.SetReference(new PointRecorder(this));

		this.GetReference().BeginRecord(Messages.Message073());

		// The parent is set again because the stations may have been reassigned since the
		// constructor ran.
		this.Sides.First.SetParent(this);
		this.Sides.Second.SetParent(this);

		if (this.Sides.First.GetIsComputed())
		{
			this.Sides.First.WriteReport();
		}

		if (this.Sides.Second.GetIsComputed())
		{
			this.Sides.Second.WriteReport();
		}

		// The column kinds are set after the station reports, so they apply only to the point rows
		// that follow.
		this.GetReference().TryWriteRow(Messages.Message074(), null);

		this.GetReference().SetFieldKind(IntersectionTool.ColumnKey.PointId, ColumnKind.PntId, null);
		this.GetReference().SetFieldKind(IntersectionTool.ColumnKey.HorizontalAngleA, ColumnKind.Angle, null);
		this.GetReference().SetFieldKind(IntersectionTool.ColumnKey.HorizontalAngleB, ColumnKind.Angle, null);
		this.GetReference().SetFieldKind(IntersectionTool.ColumnKey.HeightError, ColumnKind.HeightError, null);
		this.GetReference().SetFieldKind(IntersectionTool.ColumnKey.CoordX, ColumnKind.Coord_X, null);
		this.GetReference().SetFieldKind(IntersectionTool.ColumnKey.CoordY, ColumnKind.Coord_Y, null);
		this.GetReference().SetFieldKind(IntersectionTool.ColumnKey.CoordZ, ColumnKind.Coord_Z, null);

		this.GetReference().WriteRecords(ActionMode.Show);

		return true;
	}

	/// <summary>
	/// Modifies dialog to fit the calculation results. 
	/// </summary>
	/// <returns>True if successful; otherwise false.</returns>
	public bool PushResults()
	{
		// The point row is added first, so the angle and height values below go into that row
		// before it is flushed.
		this.GetReference().AddMeasurement(this.Result.Point, SurveyTable.UpdateMode.Logical);
		this.GetReference().SetValue(IntersectionTool.ColumnKey.HorizontalAngleA, this.Sides.FirstAngle);
		this.GetReference().SetValue(IntersectionTool.ColumnKey.HorizontalAngleB, this.Sides.SecondAngle);
		this.GetReference().SetValue(IntersectionTool.ColumnKey.HeightError, this.Result.Height);

		this.GetReference().FlushRecords(null);
		return true;
	}

	/// <summary>
	/// Passes the point to station A and, if accepted, to station B.
	/// </summary>
	/// <param name="l"></param>
	public void RemoveItem(PointRecorder2 l)
	{
		// Station B gets the points only when station A accepts them.
		if (this.Sides.First.TransformPoints(l, null))
		{
			this.Sides.Second.TransformPoints(l, null);
		}
	}

	/// <summary>
	/// Variables of the window
	/// </summary>
	public sealed class PointResult
	{
		/// <summary>
		/// Coordinates of the new point
		/// </summary>
		public GPoint Point = new GPoint(0);

		/// <summary>
		/// Height error
		/// </summary>
		public GHeight Height;
	}

	/// <summary>
	/// Variables of the window
	/// </summary>
	public sealed class SidePair
	{
		/// <summary>
		/// Horizontal angle measured from A
		/// </summary>
		public GAngle FirstAngle;

		/// <summary>
		/// Horizontal angle measured from B
		/// </summary>
		public GAngle SecondAngle;

		/// <summary>
		/// Point A
		/// </summary>
		public StationAdjustment First = new StationAdjustment();

		/// <summary>
		/// Point B
		/// </summary>
		public StationAdjustment Second = new StationAdjustment();
	}

	/// <summary>
	/// List of the properties of the dialogs fields
	/// </summary>
	private enum ColumnKey
	{
		/// <summary>
		/// ID of the point
		/// </summary>
		PointId,

		/// <summary>
		/// Horizontal angle measured from A
		/// </summary>
		HorizontalAngleA,

		/// <summary>
		/// Horizontal angle measured from B
		/// </summary>
		HorizontalAngleB,

		/// <summary>
		/// Height error
		/// </summary>
		HeightError,

		/// <summary>
		/// X coordinate
		/// </summary>
		CoordX,

		/// <summary>
		/// Y coordinate
		/// </summary>
		CoordY,

		/// <summary>
		/// Z coordinate
		/// </summary>
		CoordZ,
	}

    /// <summary>
    /// How an intersection is solved.
    /// </summary>
    public enum SolveMode
    {
        Default,
        DoubleIntersection,
        BUILD_NET_OPERATORS_LISTS = DoubleIntersection,
    }
}
