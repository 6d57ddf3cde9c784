/*
 * Fits a straight line through the selected entries by minimising perpendicular distance, then
 * writes the results into report tables and draws them in the viewer. ProcessCore runs the whole
 * pipeline. It computes the centroid and second moments, solves for two perpendicular candidate
 * slopes and keeps the one with the smaller summed distance. It then fixes the segment's ends with
 * ComputeEndPoints, projects every entry with ProjectPoints, and hands State.Segment to the table
 * writers and DrawResult. Each step reads the shared entries collection and the model stored in
 * State, so they must run in that order.
 */
using System;
using System.Linq;
using System.Windows;
using Zalsatra.Core.BaseTypes;

internal sealed class LineFitCommand : ModelBase {
	public FitOptions Options = new FitOptions();
	/// <summary>
	/// Holds the fit of the latest ProcessCore run, which every later step reads from Segment.
	/// </summary>
	public FitState State = new FitState();

	#region Constructors

	/***********************************************************************/
	public LineFitCommand() {
	}

	#endregion

	#region Methods

	/***********************************************************************/
	private enum TableColumn {
		PntId,
		CoordX,
		CoordY,
		Distance
	}

	/***********************************************************************/
	public sealed class FitOptions {
		public FitOptions() {
		}
	}

	/***********************************************************************/
	public sealed class LineModel {
		private bool active;
		private double slope;
		private double offset;
		private double centerX;
		private double centerY;

		public LineModel() {
		}

		public bool IsActive() {
			return active;
		}

		public void SetActive(bool value) {
			active = value;
		}

		public double Slope() {
			return slope;
		}
		public void SetSlope(double value) {
			slope = value;
		}

		public double Offset() {
			return offset;
		}
		public void SetOffset(double value) {
			offset = value;
		}

		public double CenterX() {
			return centerX;
		}
		public void SetCenterX(double value) {
			centerX = value;
		}

		public double CenterY() {
			return centerY;
		}
		public void SetCenterY(double value) {
			centerY = value;
		}
	}

	/***********************************************************************/
	public sealed class FitState {
		public FitSegment Segment = new FitSegment();
	}

	/***********************************************************************/
	public sealed class FitSegment {
		private readonly LineModel model = new LineModel();
		private GPoint start;
		private GPoint end;
		private double error;

		public FitSegment() {
		}

		public LineModel Model() {
			return model;
		}

		public GPoint Start() {
			return start;
		}
		public void SetStart(GPoint value) {
			start = value;
		}

		public GPoint End() {
			return end;
		}
		public void SetEnd(GPoint value) {
			end = value;
		}

		public double Error() {
			return error;
		}
		public void SetError(double value) {
			error = value;
		}
	}

	/***********************************************************************/
	private double SumDistances(LineModel model) {
		double sum = 0.0;
		for (int i = 0; i < entries.Count(); i++) {
			if (entries.GetAt(i).IsSelected) {
				GPoint point = entries.GetAt(i).Point();
				double distance = Math.Abs((double)point.GetCoordinateB() - model.CenterY() - model.Slope() * ((double)point.GetCoordinateA() - model.CenterX())) / Math.Sqrt(1.0 + MathUtil.Square(model.Slope()));
				sum = sum + distance;
			}
		}
		return sum;
	}

	/***********************************************************************/
	private bool FindFarthestPair(out GPoint first, out GPoint second) {
		first = second = null;
		GDistance longest = new GDistance();
		for (int i = 0; i < entries.Count(); i++) {
			if (entries.GetAt(i).IsSelected) {
				for (int j = i + 1; j < entries.Count(); j++) {
					if (entries.GetAt(j).IsSelected) {
						GDistance distance = GeometryOps.Distance(entries.GetAt(i).Point(), entries.GetAt(j).Point());
						if (!longest.IsReady() || (double)distance > (double)longest) {
							first = entries.GetAt(i).Point();
							second = entries.GetAt(j).Point();
							longest = distance;
						}
					}
				}
			}
		}
		return longest.IsReady();
	}

	/***********************************************************************/
	private bool ComputeEndPoints(FitSegment segment) {
		LineModel model = segment.Model();
		segment.SetStart(null);
		segment.SetEnd(null);
		FindFarthestPair(out GPoint first, out GPoint second);
		double dx = second.GetXValue() - first.GetXValue();
		double dy = second.GetYValue() - first.GetYValue();
		GPoint lineStart = first.GetTypedItem();
		GPoint lineEnd = second.GetTypedItem();
		// Works along whichever axis the farthest pair spreads more in. The two guide points keep
		// that axis's coordinate and take the other coordinate from the line equation, so both lie
		// on the fitted line.
		if (Math.Abs(dx) >= Math.Abs(dy)) {
			lineStart.SetYValue((first.GetXValue() - model.CenterX()) * model.Slope() + model.CenterY());
			lineEnd.SetYValue((second.GetXValue() - model.CenterX()) * model.Slope() + model.CenterY());
			for (int i = 0; i < entries.Count(); i++) {
				if (entries.GetAt(i).IsSelected) {
					// Projects onto the infinite line through the guide points, so points beyond
					// them still project. The smallest and largest projection along the dominant
					// axis become the segment's ends.
					if (!GeometryOps.ProjectPointOnLine(this, lineStart, lineEnd, entries.GetAt(i).Point(), out GPoint projected, out GDistance distance, CalcOptions.InfiniteLine)) {
						return false;
					}
					if (segment.Start() == null || projected.GetXValue() < segment.Start().GetXValue()) {
						segment.SetStart(projected.GetTypedItem());
					}
					if (segment.End() == null || projected.GetXValue() > segment.End().GetXValue()) {
						segment.SetEnd(projected.GetTypedItem());
					}
				}
			}
		} else {
			// Solves the line equation for x at the given y, which is the inverse of the branch
			// above.
			lineStart.SetXValue((first.GetYValue() - model.CenterY()) / model.Slope() + model.CenterX());
			lineEnd.SetXValue((second.GetYValue() - model.CenterY()) / model.Slope() + model.CenterX());
			for (int i = 0; i < entries.Count(); i++) {
				if (entries.GetAt(i).IsSelected) {
					if (!GeometryOps.ProjectPointOnLine(this, lineStart, lineEnd, entries.GetAt(i).Point(), out GPoint projected, out GDistance distance, CalcOptions.InfiniteLine)) {
						return false;
					}
					if (segment.Start() == null || projected.GetYValue() < segment.Start().GetYValue()) {
						segment.SetStart(projected.GetTypedItem());
					}
					if (segment.End() == null || projected.GetYValue() > segment.End().GetYValue()) {
						segment.SetEnd(projected.GetTypedItem());
					}
				}
			}
		}
		// Start and End are copies made with GetTypedItem, so renaming them leaves the entries'
		// own points unchanged.
		segment.Start().SetPntId(new GPntId(CacheDecoder.LookupString(1405699385)));
		segment.End().SetPntId(new GPntId(CacheDecoder.LookupString(1405699377)));
		return true;
	}

	/***********************************************************************/
	private bool ProjectPoints(FitSegment segment) {
		// Projects every entry, selected or not, onto the line through the segment's ends, and
		// stores the foot point and the distance on the entry. If any projection fails, the method
		// stops at once and returns false.
		for (int i = 0; i < entries.Count(); i++) {
			if (!GeometryOps.ProjectPointOnLine(this, segment.Start(), segment.End(), entries.GetAt(i).Point(), out GPoint projected, out GDistance distance, CalcOptions.InfiniteLine)) {
				return false;
			}
			entries.GetAt(i).SetProjectedPoint(projected);
			entries.GetAt(i).SetDeviation(distance);
		}
		return true;
	}

	/***********************************************************************/
	protected override bool ProcessCore(KeyBinding2 binding) {
		// Results from any earlier run are cleared first, so an early return leaves no stale
		// projections or deviations behind.
		State.Segment.Model().SetActive(false);
		for (int i = 0; i < entries.Count(); i++) {
			entries.GetAt(i).SetProjectedPoint(null);
			entries.GetAt(i).SetDeviation(new GDistance());
		}
		int count = 0;
		for (int i = 0; i < entries.Count(); i++) {
			if (entries.GetAt(i).IsSelected) {
				count++;
			}
		}
		if (count < 2) {
			SetPhase(DrawingElement.CalcResult.TooFewPoints);
			return false;
		}
		// The centroid is built as a running sum of each coordinate divided by count. The count of
		// selected entries is known beforehand because the counting loop above runs first.
		State.Segment.Model().SetCenterX(0.0);
		State.Segment.Model().SetCenterY(0.0);
		for (int i = 0; i < entries.Count(); i++) {
			if (entries.GetAt(i).IsSelected) {
				State.Segment.Model().SetCenterX(State.Segment.Model().CenterX() + (entries.GetAt(i).Point().GetXValue() / count));
				State.Segment.Model().SetCenterY(State.Segment.Model().CenterY() + (entries.GetAt(i).Point().GetYValue() / count));
			}
		}
		double sumXX = 0.0;
		double sumYY = 0.0;
		double sumXY = 0.0;
		for (int i = 0; i < entries.Count(); i++) {
			if (entries.GetAt(i).IsSelected) {
				double dx = entries.GetAt(i).Point().GetXValue() - State.Segment.Model().CenterX();
				double dy = entries.GetAt(i).Point().GetYValue() - State.Segment.Model().CenterY();
				sumXX = sumXX + (dx * dx);
				sumYY = sumYY + (dy * dy);
				sumXY = sumXY + (dx * dy);
			}
		}
		// A near-zero cross moment leaves the slope equation without a unique answer. For example,
		// (0,0) and (2,0) give sumXY = 0, so the run ends as Undetermined.
		if (MathUtil.IsWithinTolerance(sumXY, 0.0, 0.00000001)) {
			SetPhase(DrawingElement.CalcResult.Undetermined);
			return false;
		}
		// The slope solves m² + ((sumXX - sumYY)/sumXY)·m - 1 = 0, and half is half of that middle
		// coefficient. The two roots multiply to -1, so the candidate lines are perpendicular: one
		// minimises the spread and the other maximises it. For (0,0), (1,1), (2,2): sumXX = sumYY
		// = sumXY = 2, half = 0, and the slopes are 1 and -1.
		double half = 0.5 * ((sumYY - sumXX) / -sumXY);
		double slope1 = -half + Math.Sqrt(half * half + 1.0);
		double slope2 = -half - Math.Sqrt(half * half + 1.0);
		State.Segment.Model().SetOffset(0.0);
		State.Segment.Model().SetActive(true);
		State.Segment.Model().SetSlope(slope1);
		// Both candidates are scored with SumDistances, and the lower sum wins and is kept as the
		// segment error. In the example above, slope 1 scores 0 and is chosen.
		double error1 = SumDistances(State.Segment.Model());
		State.Segment.Model().SetSlope(slope2);
		double error2 = SumDistances(State.Segment.Model());
		if (error1 < error2) {
			State.Segment.Model().SetSlope(slope1);
			State.Segment.SetError(error1);
		} else {
			State.Segment.Model().SetSlope(slope2);
			State.Segment.SetError(error2);
		}
		if (!ComputeEndPoints(State.Segment)) {
			SetPhase(DrawingElement.CalcResult.Failed);
			return false;
		}
		if (!ProjectPoints(State.Segment)) {
			SetPhase(DrawingElement.CalcResult.Failed);
			return false;
		}
		// WritePointTables must run before WriteLineTable because it creates the recorder that
		// WriteLineTable writes into.
		WritePointTables(State.Segment);
		WriteLineTable(State.Segment);
		DrawResult(State.Segment);
		SetPhase(DrawingElement.CalcResult.Done);
		return true;
	}

	/***********************************************************************/
	private void WritePointTables(FitSegment segment) {
		// A new PointRecorder is created on each run, and both tables below are appended to it.
		SetReference(new PointRecorder(this));
		GetReference().BeginRecord(Messages.Message018());
		GetReference().WriteRaw(Messages.Message019(), ActionMode.Append);
		GetReference().TryWriteRow((ColumnDescriptor)Messages.Message021(), null);
		GetReference().SetFieldKind(TableColumn.PntId, ColumnKind.PntId, null);
		GetReference().SetFieldKind(TableColumn.CoordX, ColumnKind.Coord_X, null);
		GetReference().SetFieldKind(TableColumn.CoordY, ColumnKind.Coord_Y, null);
		GetReference().SetFieldKind(TableColumn.Distance, ColumnKind.Distance, null);
		GetReference().WriteRecords(ActionMode.Append);
		for (int i = 0; i < entries.Count(); i++) {
			if (entries.GetAt(i).IsSelected) {
				// The first table lists each selected measured point with its deviation in the
				// Distance column.
				GetReference().AddMeasurement(entries.GetAt(i).Point(), SurveyTable.UpdateMode.None);
				if (segment.Model().IsActive()) {
					GetReference().SetValue(3, entries.GetAt(i).GetDeviation());
				}
				GetReference().FlushRecords(null);
			}
		}
		GetReference().WriteTrailer(ActionMode.Append);
		GetReference().WriteBlankLines(1);
		if (segment.Model().IsActive()) {
			GetReference().WriteRaw(Messages.Message023(), ActionMode.Append);
			GetReference().TryWriteRow((ColumnDescriptor)Messages.Message021(), null);
			GetReference().SetFieldKind(TableColumn.PntId, ColumnKind.PntId, null);
			GetReference().SetFieldKind(TableColumn.CoordX, ColumnKind.Coord_X, null);
			GetReference().SetFieldKind(TableColumn.CoordY, ColumnKind.Coord_Y, null);
			GetReference().SetFieldKind(TableColumn.Distance, ColumnKind.Distance, null);
			GetReference().WriteRecords(ActionMode.Append);
			for (int i = 0; i < entries.Count(); i++) {
				// The second table lists projected points. It covers the selected entries, or
				// every entry when IsEnabled2() returns true.
				if (entries.GetAt(i).IsSelected || IsEnabled2()) {
					GetReference().AddMeasurement(entries.GetAt(i).GetProjectedPoint(), SurveyTable.UpdateMode.None);
					if (segment.Model().IsActive()) {
						GetReference().SetValue(3, entries.GetAt(i).GetDeviation());
					}
					GetReference().FlushRecords(null);
				}
			}
			GetReference().WriteTrailer(ActionMode.Append);
			GetReference().WriteBlankLines(1);
		}
	}

	/***********************************************************************/
	private void WriteLineTable(FitSegment segment) {
		// Writes only the two end points, using three columns with no Distance column.
		if (segment.Model().IsActive()) {
			GetReference().WriteRaw(Messages.Message020(), ActionMode.Append);
			GetReference().TryWriteRow((ColumnDescriptor)Messages.Message022(), null);
			GetReference().SetFieldKind(TableColumn.PntId, ColumnKind.PntId, null);
			GetReference().SetFieldKind(TableColumn.CoordX, ColumnKind.Coord_X, null);
			GetReference().SetFieldKind(TableColumn.CoordY, ColumnKind.Coord_Y, null);
			GetReference().WriteRecords(ActionMode.Append);
			GetReference().AddMeasurement(segment.Start(), SurveyTable.UpdateMode.None);
			GetReference().FlushRecords(null);
			GetReference().AddMeasurement(segment.End(), SurveyTable.UpdateMode.None);
			GetReference().FlushRecords(null);
			GetReference().WriteTrailer(ActionMode.Append);
			GetReference().WriteBlankLines(1);
		}
	}

	/***********************************************************************/
	private void DrawResult(FitSegment segment) {
		// Nothing is drawn unless a slope was chosen.
		if (!segment.Model().IsActive()) {
			return;
		}
		// Draws the fitted segment, then for each shown entry its measured point, its projection
		// and a dashed line joining the two. Entries are shown under the same
		// selected-or-IsEnabled2 rule used for the projected table.
		ViewerCommands.AddLine(segment.Start(), segment.End(), ViewerCommands.LabelAlignment.Pri_Action, ViewerCommands.LabelPlacement.LineStyle_Solid);
		for (int i = 0; i < entries.Count(); i++) {
			ViewerCommands.BeginSelection();
			if (entries.GetAt(i).IsSelected || IsEnabled2()) {
				ViewerCommands.AddPoint(entries.GetAt(i).Point(), ViewerCommands.LabelAlignment.Pri_Frame, ViewerCommands.LabelPlacement.LineStyle_Solid);
				ViewerCommands.AddPoint(entries.GetAt(i).GetProjectedPoint(), ViewerCommands.LabelAlignment.Pri_Line, ViewerCommands.LabelPlacement.LineStyle_Solid);
				ViewerCommands.AddLine(entries.GetAt(i).Point(), entries.GetAt(i).GetProjectedPoint(), ViewerCommands.LabelAlignment.Pri_Line, ViewerCommands.LabelPlacement.LineStyle_Dash);
			}
		}
		ViewerCommands.EndSelection();
	}

	#endregion
}
