/// <summary>
/// Takes two lines, each given by two of four input points, shifts each one by its own distance and
/// intersects the shifted lines to find an origin. Callers fill the public Input before ProcessCore
/// and read Output afterwards. OnRefreshed rebuilds the four points and both distances, and the
/// constructor calls it so Input is usable at once. ProcessCore writes the inputs to the report
/// through GetReference when licensed. It then computes corners, origin, coincidence status and
/// angle, sets a phase, reports the origin and status text, and draws points and lines through
/// ViewerCommands. When a geometry step fails it sets a rejection phase and returns false, and
/// nothing is reported or drawn.
/// </summary>
internal sealed class DimensionTool : DrawingElement {
	/// <summary>
	/// Returned by GetIndex; the text is read from Messages.Message110 once, when the element is
	/// built.
	/// </summary>
	private readonly int index = 3;
	private readonly string text = Messages.Message110();
	public DimensionTool.DimensionInput Input = new DimensionTool.DimensionInput();
	public DimensionTool.DimensionOutput Output = new DimensionTool.DimensionOutput();
	public DimensionTool() {
		// The field initializers have already created Input, so this call can fill Points[0] to
		// Points[3] and both distances. ProcessCore indexes all four points without a null check.
		this.OnRefreshed();
	}
	sealed override public int GetIndex() {
		return this.index;
	}
	sealed override public string GetText() {
		return this.text;
	}
	protected override void OnRefreshed() {
		// Points 0 and 1 define the first line and points 2 and 3 the second; ProcessCore relies
		// on exactly four entries.
		this.Input.Points = new Zalsatra.Core.BaseTypes.GPoint[4];
		for (int i = 0; i < 4; i++) {
			this.Input.Points[i] = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
		}
		this.Input.FirstDistance = new Zalsatra.Core.BaseTypes.GDistance();
		this.Input.SecondDistance = new Zalsatra.Core.BaseTypes.GDistance();
	}
	protected override bool ProcessCore(KeyBinding2 keyBinding) {
		// The origin is recreated only when it is missing, because TryIntersectLines receives it
		// by ref and writes the result into it.
		if (this.Output.Origin == null) {
			this.Output.Origin = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
		}
		// Status and origin flags are reset first, so a run that is rejected below leaves Status
		// at Unknown rather than a previous result.
		this.Output.Status = GeometryOps.PointCoincidence.Unknown;
		this.Output.Origin.ResetAllFlags();
		this.SetMessage(Messages.Message110());
		// Only the input report depends on the license; the corners, offsets and intersection
		// below are computed either way.
		if (this.GetReference().IsLicensed()) {
			// A significant distance is printed formatted and trimmed inside Message114; otherwise
			// the fixed Message113 is written instead.
			if (this.Input.FirstDistance.IsSignificant()) {
				this.GetReference().WriteFormatted(Messages.Message114(), new string[]{this.GetReference().GetTranslator().Format(this.Input.FirstDistance).Trim()});
			} else {
				this.GetReference().WriteRaw(Messages.Message113(), ActionMode.Normal);
			}
			this.GetReference().WritePointHeader();
			this.GetReference().WriteRecords(ActionMode.Nested);
			this.GetReference().WritePointData(this.Input.Points[0]);
			this.GetReference().WritePointData(this.Input.Points[1]);
			this.GetReference().WriteTrailer(ActionMode.Nested);
			if (this.Input.SecondDistance.IsSignificant()) {
				this.GetReference().WriteFormatted(Messages.Message116(), new string[]{this.GetReference().GetTranslator().Format(this.Input.SecondDistance).Trim()});
			} else {
				this.GetReference().WriteRaw(Messages.Message115(), ActionMode.Normal);
			}
			this.GetReference().WritePointHeader();
			this.GetReference().WriteRecords(ActionMode.Nested);
			this.GetReference().WritePointData(this.Input.Points[2]);
			this.GetReference().WritePointData(this.Input.Points[3]);
			this.GetReference().WriteTrailer(ActionMode.Nested);
		}
		// Corners are built from each input point's GetTypedItem, and the offset and intersection
		// steps receive these corners rather than Input.Points.
		this.Output.Corners = new Zalsatra.Core.BaseTypes.GPoint[4];
		for (int i = 0; i < 4; i++) {
			this.Output.Corners[i] = this.Input.Points[i].GetTypedItem();
		}
		// Each failing step sets SnapRejection and returns false before precision, status, angle
		// or any report output is produced.
		if (!GeometryOps.OffsetPerpendicular(this.Output.Corners[0], this.Output.Corners[1], this.Input.FirstDistance, CalcOptions.None)) {
			this.SetPhase(DrawingElement.CalcResult.SnapRejection);
			return false;
		}
		if (!GeometryOps.OffsetPerpendicular(this.Output.Corners[2], this.Output.Corners[3], this.Input.SecondDistance, CalcOptions.None)) {
			this.SetPhase(DrawingElement.CalcResult.SnapRejection);
			return false;
		}
		if (!GeometryOps.TryIntersectLines(this, keyBinding, this.Output.Corners[0], this.Output.Corners[1], this.Output.Corners[2], this.Output.Corners[3], ref this.Output.Origin, this.GetFlags2())) {
			this.SetPhase(DrawingElement.CalcResult.SnapRejection);
			return false;
		}
		// The origin takes the worst precision found among the four input points.
		this.Output.Origin.SetPrecision(ValidationRules.WorstPrecision(this.Input.Points));
		this.Output.Status = GeometryOps.ClassifyCoincidence(this, this.Output.Corners[0], this.Output.Corners[1], this.Output.Corners[2], this.Output.Corners[3], null);
		this.Output.Angle = GeometryOps.AngleBetweenLines(this.Output.Corners[0], this.Output.Corners[1], this.Output.Corners[2], this.Output.Corners[3]);
		// The angle check runs at the origin between corners 1 and 2. A failure sets
		// LimitedPerpendicular after Status and Angle are filled in, but before anything is
		// reported or drawn.
		if (!ValidationRules.ValidateAngleAtPoint(this, this.Output.Origin, this.Output.Corners[1], this.Output.Corners[2], ValidationRules.CheckOptions.Line)) {
			this.SetPhase(DrawingElement.CalcResult.LimitedPerpendicular);
			return false;
		}
		this.SetPhase(DrawingElement.CalcResult.Approved);
		this.GetReference().WriteRaw(Messages.Message117(), ActionMode.Normal);
		this.GetReference().WritePointHeader();
		this.GetReference().WriteRecords(ActionMode.Nested);
		this.GetReference().WritePointData(this.Output.Origin);
		this.GetReference().WriteTrailer(ActionMode.Nested);
		this.GetReference().WriteBlankLines(1);
		// Cleared first, so any status other than the four listed, such as Unknown, leaves the
		// text empty and the write below is skipped.
		this.Output.StatusText = string.Empty;
		if (this.Output.Status == GeometryOps.PointCoincidence.Finite) {
			this.Output.StatusText = (string)KeyConversions.ToKey(Messages.Message120());
		} else if (this.Output.Status == GeometryOps.PointCoincidence.Infinite) {
			this.Output.StatusText = (string)KeyConversions.ToKey(Messages.Message119());
		} else if (this.Output.Status == GeometryOps.PointCoincidence.Tangent) {
			this.Output.StatusText = (string)KeyConversions.ToKey(Messages.Message121());
		} else if (this.Output.Status == GeometryOps.PointCoincidence.Invalid) {
			this.Output.StatusText = (string)KeyConversions.ToKey(Messages.Message118());
		}
		if (!string.IsNullOrEmpty(this.Output.StatusText)) {
			this.GetReference().WriteRaw(this.Output.StatusText, ActionMode.Normal);
		}
		// Draws the four inputs labelled on request, the origin with high priority and both input
		// lines. The shifted lines are added only when their distance is significant.
		ViewerCommands.BeginSelection();
		ViewerCommands.AddPoint(this.Input.Points[0], ViewerCommands.LabelAlignment.ByUserRequest, ViewerCommands.LabelPlacement.None);
		ViewerCommands.AddPoint(this.Input.Points[1], ViewerCommands.LabelAlignment.ByUserRequest, ViewerCommands.LabelPlacement.None);
		ViewerCommands.AddPoint(this.Input.Points[2], ViewerCommands.LabelAlignment.ByUserRequest, ViewerCommands.LabelPlacement.None);
		ViewerCommands.AddPoint(this.Input.Points[3], ViewerCommands.LabelAlignment.ByUserRequest, ViewerCommands.LabelPlacement.None);
		ViewerCommands.AddPoint(this.Output.Origin, ViewerCommands.LabelAlignment.HighPriority, ViewerCommands.LabelPlacement.None);
		ViewerCommands.AddLine(this.Input.Points[0], this.Input.Points[1], ViewerCommands.LabelAlignment.ByUserRequest, ViewerCommands.LabelPlacement.None);
		ViewerCommands.AddLine(this.Input.Points[2], this.Input.Points[3], ViewerCommands.LabelAlignment.ByUserRequest, ViewerCommands.LabelPlacement.None);
		if (this.Input.FirstDistance.IsSignificant()) {
			ViewerCommands.AddLine(this.Output.Corners[0], this.Output.Corners[1], ViewerCommands.LabelAlignment.SnappedPointLowPriority, ViewerCommands.LabelPlacement.Overshadowed);
		}
		if (this.Input.SecondDistance.IsSignificant()) {
			ViewerCommands.AddLine(this.Output.Corners[2], this.Output.Corners[3], ViewerCommands.LabelAlignment.SnappedPointLowPriority, ViewerCommands.LabelPlacement.Overshadowed);
		}
		ViewerCommands.EndSelection();
		// True only after the phase has been set to Approved.
		return true;
	}
	/// <summary>
	/// Origin starts non-null; Corners stays null until the first ProcessCore call.
	/// </summary>
	public sealed class DimensionOutput {
		public Zalsatra.Core.BaseTypes.GPoint Origin = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
		public Zalsatra.Core.BaseTypes.GPoint[] Corners;
		public GeometryOps.PointCoincidence Status;
		public Zalsatra.Core.BaseTypes.GAngle Angle;
		public string StatusText;
		public DimensionOutput() {
		}
	}
	/// <summary>
	/// All three fields stay null until OnRefreshed runs.
	/// </summary>
	public sealed class DimensionInput {
		public Zalsatra.Core.BaseTypes.GPoint[] Points;
		public Zalsatra.Core.BaseTypes.GDistance FirstDistance;
		public Zalsatra.Core.BaseTypes.GDistance SecondDistance;
		public DimensionInput() {
		}
	}
}
