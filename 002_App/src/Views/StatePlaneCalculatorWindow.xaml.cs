namespace Views
	{
	public sealed partial class ElementType18 : ViewBase2
		{
		/// <summary>
		/// GetRequiredKeys returns this same list instance each time, so a caller that changes it
		/// changes the page's own list.
		/// </summary>
		private readonly System.Collections.Generic.List<string> requiredKeys = new System.Collections.Generic.List<string>
		{
			StringLookup.lih(-1417731844),
			StringLookup.lih(-1417731857),
			StringLookup.lih(-1417732071),
		};

		private readonly string pageTitle = StringLookup.lih(-1417732094);

		/// <summary>
		/// This is the only calculation object the page has. Validation writes its Input,
		/// processing fills its Result, and ApplyBindings reads both.
		/// </summary>
		private readonly SlopeTask calculation = new SlopeTask();

		public ElementType18
			()
			{
			this.InitializeComponent();

			this.SetModel(this.calculation);
			this.SetPageState(DragDropHelper.PageState.Modeless);
			this.SetDocument(HostRouter.HostFlags.TaskWindow);
			this.AttachHotspot(new DragDropInfo(BindingKeys.FromPointKey, BindingMode.Input));
			this.AttachHotspot(new DragDropInfo(BindingKeys.ToPointKey, BindingMode.Output));
			}

		/// <summary>
		/// These definitions are static, so every instance of the page shares them. There is one
		/// column per result binding, with each caption coming from ResourceStrings6 and no tooltip
		/// binding.
		/// </summary>
		private static readonly BindingSet columnDefinitions = new BindingSet(
			new CommandDescriptor[]
			{
				new CommandDescriptor(BindingKeys.HzAngleBinding, ResourceStrings6.HzAngleCaption(), ToolTipHelper.BindingMode.None),
				new CommandDescriptor(BindingKeys.DistBinding, ResourceStrings6.DistCaption(), ToolTipHelper.BindingMode.None),
				new CommandDescriptor(BindingKeys.Dist2Binding, ResourceStrings6.Dist2Caption(), ToolTipHelper.BindingMode.None),
				new CommandDescriptor(BindingKeys.HeightDifferenceBinding, ResourceStrings6.HeightDifferenceCaption(), ToolTipHelper.BindingMode.None),
				new CommandDescriptor(BindingKeys.Info1Binding, ResourceStrings6.Info1Caption(), ToolTipHelper.BindingMode.None),
				new CommandDescriptor(BindingKeys.Info2Binding, ResourceStrings6.Info2Caption(), ToolTipHelper.BindingMode.None),
			}
		);

		public override System.Collections.Generic.List<string> GetRequiredKeys()
			{
			return this.requiredKeys;
			}

		public override IValidatable.PageKind GetPageKind()
			{
			return IValidatable.PageKind.SlopeStakeout;
			}

		public override string GetPageTitle()
			{
			return this.pageTitle;
			}

		/// <summary>
		/// Index 0 loads point ids 5001 and 5003 into the From and To groups and then recalculates
		/// with null arguments. Index 1 adorns the From group's mouse-capture control, and index 2
		/// turns capture on for the From group. Any other index does nothing, yet the method still
		/// reports true.
		/// </summary>
		public override bool HandleCommand(int index)
			{
			if (index == 0)
				{
				AppHelpers.TestPointById(this, 5001L, BindingKeys.FromPointKey);
				AppHelpers.TestPointById(this, 5003L, BindingKeys.ToPointKey);
				this.Recalculate(null);
				}

			if (index == 1)
				{
				AppHelpers.AddAdorner(this, new PropertyBinding(BindingKeys.FromPointKey, ControlNames.BtnMouseCapture), AdornerStyle.Default, (System.Windows.Media.SolidColorBrush)null);
				}

			if (index == 2)
				{
				HostRouter.SetCapture(this, BindingKeys.FromPointKey, HostRouter.CaptureMode.On);
				}

			return true;
			}

		public override BindingSet GetColumnDefinitions()
			{
			return columnDefinitions;
			}

		internal override bool ValidateBindings(CommandArgs args)
			{
			// Reading stops at the first point that fails, so when the start point fails the end
			// point is not read and keeps its earlier value.
			if (!this.TryReadPoint(BindingKeys.FromPointKey, this.calculation.Input.StartPoint, args, ValueFormatter.ParseOptions.All))
				{
				return false;
				}

			if (!this.TryReadPoint(BindingKeys.ToPointKey, this.calculation.Input.EndPoint, args, ValueFormatter.ParseOptions.All))
				{
				return false;
				}

			return true;
			}

		/// <summary>
		/// Only the two input groups are cleared here. The result group is cleared separately in
		/// RegisterDynamicBindings.
		/// </summary>
		public override void RegisterBindings(CommandArgs args)
			{
			this.ClearGroup(BindingKeys.FromPointKey);
			this.ClearGroup(BindingKeys.ToPointKey);
			}

		internal override void RegisterDynamicBindings(CommandArgs args)
			{
			this.ClearGroup(BindingKeys.ResultKey);
			}

		/// <summary>
		/// The result is whatever TryProcess reports, so a false here comes straight from the
		/// calculation.
		/// </summary>
		internal override bool __n1731f0654e1ca2abfe99eeca(CommandArgs args)
			{
			return this.calculation.TryProcess(args);
			}

		internal override void ApplyBindings(CommandArgs args)
			{
			// Dist holds the horizontal distance and Dist2 the slope distance. Info1 holds the
			// slope angle in degrees as reported by the task.
			this.SetMeasure(BindingKeys.HzAngleBinding, this.calculation.Result.Azimuth);
			this.SetMeasure(BindingKeys.DistBinding, this.calculation.Result.HorizontalDistance);
			this.SetMeasure(BindingKeys.HeightDifferenceBinding, this.calculation.Result.HeightDifference);
			this.SetMeasure(BindingKeys.Dist2Binding, this.calculation.Result.SlopeDistance);
			this.SetMeasure(BindingKeys.Info1Binding, this.calculation.Result.SlopeAngle);
			// Info2 alone goes through SetNumericField, with 3 as an extra argument.
			this.SetNumericField(BindingKeys.Info2Binding, this.calculation.Result.GradePercent, 3);

			// The two points and the line joining them are drawn between BeginSelection and
			// EndSelection, points first.
			ViewerCommands.BeginSelection();
			ViewerCommands.AddPoint(this.calculation.Input.StartPoint, ViewerCommands.LabelAlignment.Default, ViewerCommands.LabelPlacement.Default);
			ViewerCommands.AddPoint(this.calculation.Input.EndPoint, ViewerCommands.LabelAlignment.Default, ViewerCommands.LabelPlacement.Default);
			ViewerCommands.AddLine((IFullPointRecord)this.calculation.Input.StartPoint, (IFullPointRecord)this.calculation.Input.EndPoint, ViewerCommands.LabelAlignment.Default, ViewerCommands.LabelPlacement.Default);
			ViewerCommands.EndSelection();
			}

		/// <summary>
		/// The three control groups are numbered 0 to 2. All six result bindings sit on ResultKey,
		/// which is the group RegisterDynamicBindings clears.
		/// </summary>
		internal sealed class BindingKeys : ColumnKeyBase
			{
			public BindingKeys()
				{
				}

			internal static readonly ControlGroup FromPointKey = new ControlGroup(0);
			internal static readonly ControlGroup ToPointKey = new ControlGroup(1);
			internal static readonly ControlGroup ResultKey = new ControlGroup(2);
			internal static PropertyBinding HzAngleBinding = new PropertyBinding(ResultKey, ControlNames.HzAngle);
			internal static PropertyBinding DistBinding = new PropertyBinding(ResultKey, ControlNames.Dist);
			internal static PropertyBinding Dist2Binding = new PropertyBinding(ResultKey, ControlNames.Dist2);
			internal static PropertyBinding HeightDifferenceBinding = new PropertyBinding(ResultKey, ControlNames.HeightDifference);
			internal static PropertyBinding Info1Binding = new PropertyBinding(ResultKey, ControlNames.Info1);
			internal static PropertyBinding Info2Binding = new PropertyBinding(ResultKey, ControlNames.Info2);
			}
		}
	}
