namespace Views
	{
	public sealed partial class ElementType18 : ViewBase2
		{
		private readonly System.Collections.Generic.List<string> requiredKeys = new System.Collections.Generic.List<string>
		{
			StringLookup.lih(-1417731844),
			StringLookup.lih(-1417731857),
			StringLookup.lih(-1417732071),
		};

		private readonly string pageTitle = StringLookup.lih(-1417732094);

		private readonly alg calculation = new alg();

		public ElementType18
			()
			{
			this.InitializeComponent();

			this.ejh(this.calculation);
			this.ejj(amz.anf.Standard);
			this.onw(ToolSettings.ToolOption.CoordinateCalculator);
			// The from-point binding is required and the to-point binding is optional.
			this.ooo(new KeyBinding(BindingKeys.FromPointKey, BindingPriority.Required));
			this.ooo(new KeyBinding(BindingKeys.ToPointKey, BindingPriority.Optional));
			}

		/// <summary>
		/// Static, so one column set is shared by every instance of the page.
		/// </summary>
		private static readonly BindingSet columnDefinitions = new BindingSet(
			new BindingItem[]
			{
				new BindingItem(BindingKeys.HzAngleBinding, PropertyIds.top(), BindingOptions.BindingOption.None),
				new BindingItem(BindingKeys.DistBinding, PropertyIds.tor(), BindingOptions.BindingOption.None),
				new BindingItem(BindingKeys.Dist2Binding, PropertyIds.tot(), BindingOptions.BindingOption.None),
				new BindingItem(BindingKeys.HeightDifferenceBinding, PropertyIds.toq(), BindingOptions.BindingOption.None),
				new BindingItem(BindingKeys.Info1Binding, PropertyIds.tos(), BindingOptions.BindingOption.None),
				new BindingItem(BindingKeys.Info2Binding, PropertyIds.tou(), BindingOptions.BindingOption.None),
			}
		);

		public override System.Collections.Generic.List<string> GetRequiredKeys()
			{
			// Returns the field itself, not a copy, so a caller that edits the list changes it for
			// every later call.
			return this.requiredKeys;
			}

		public override bpd.bpe GetPageKind()
			{
			return bpd.bpe.StatePlaneCalculator;
			}

		public override string GetPageTitle()
			{
			return this.pageTitle;
			}

		/// <summary>
		/// Every index returns true, including indexes other than 0, 1 and 2, which do nothing.
		/// </summary>
		public override bool HandleCommand(int index)
			{
			if (index == 0)
				{
				ToolRegistry.kuo((HostWindow)this, 5001L, BindingKeys.FromPointKey);
				ToolRegistry.kuo((HostWindow)this, 5003L, BindingKeys.ToPointKey);
				this.ent(null);
				}

			if (index == 1)
				{
				ToolRegistry.kut((WindowPlacementService)this, new PropertyBinding(BindingKeys.FromPointKey, ControlNames.BtnMouseCapture), ToolRegistry.aaq.Default, (System.Windows.Media.SolidColorBrush)null);
				}

			if (index == 2)
				{
				ToolSettings.rzx(this, BindingKeys.FromPointKey, ToolSettings.awo.NoZoom);
				}

			return true;
			}

		public override BindingSet GetColumnDefinitions()
			{
			return columnDefinitions;
			}

		internal override bool ValidateBindings(CommandArgs args)
			{
			// Stops at the first failing point, so the to-point is not checked when the from-point
			// fails.
			if (!this.eol(BindingKeys.FromPointKey, this.calculation.oja.ojj, args, FormatStyle.LookupFlags.All))
				{
				return false;
				}

			if (!this.eol(BindingKeys.ToPointKey, this.calculation.oja.ojk, args, FormatStyle.LookupFlags.All))
				{
				return false;
				}

			return true;
			}

		public override void RegisterBindings(CommandArgs args)
			{
			this.opd(BindingKeys.FromPointKey);
			this.opd(BindingKeys.ToPointKey);
			}

		internal override void RegisterDynamicBindings(CommandArgs args)
			{
			// Only the result key is registered here; the two point keys are registered in
			// RegisterBindings.
			this.opd(BindingKeys.ResultKey);
			}

		internal override bool __n1731f0654e1ca2abfe99eeca(CommandArgs args)
			{
			return this.calculation.rmi(args);
			}

		internal override void ApplyBindings(CommandArgs args)
			{
			this.opq(BindingKeys.HzAngleBinding, this.calculation.ojb.ojd);
			this.opq(BindingKeys.DistBinding, this.calculation.ojb.oje);
			this.opq(BindingKeys.HeightDifferenceBinding, this.calculation.ojb.ojg);
			this.opq(BindingKeys.Dist2Binding, this.calculation.ojb.ojf);
			this.opq(BindingKeys.Info1Binding, this.calculation.ojb.oji);
			// Info2 alone goes through opr, with 3 as an extra argument.
			this.opr(BindingKeys.Info2Binding, this.calculation.ojb.ojh, 3);

			// The two points and the line joining them are drawn between ygk and ygl, points
			// first.
			bjy.ygk();
			bjy.yfx(this.calculation.oja.ojj, bjy.bkg.Default, bjy.bkb.Default);
			bjy.yfx(this.calculation.oja.ojk, bjy.bkg.Default, bjy.bkb.Default);
			bjy.yfz((PointRecord)this.calculation.oja.ojj, (PointRecord)this.calculation.oja.ojk, bjy.bkg.Default, bjy.bkb.Default);
			bjy.ygl();
			}

		internal sealed class BindingKeys : ColumnKeyBase
			{
			public BindingKeys()
				{
				}

			internal static readonly DataKey FromPointKey = new DataKey(0);
			internal static readonly DataKey ToPointKey = new DataKey(1);
			internal static readonly DataKey ResultKey = new DataKey(2);
			/// <summary>
			/// All six result bindings share ResultKey (index 2).
			/// </summary>
			internal static PropertyBinding HzAngleBinding = new PropertyBinding(ResultKey, ControlNames.HzAngle);
			internal static PropertyBinding DistBinding = new PropertyBinding(ResultKey, ControlNames.Dist);
			internal static PropertyBinding Dist2Binding = new PropertyBinding(ResultKey, ControlNames.Dist2);
			internal static PropertyBinding HeightDifferenceBinding = new PropertyBinding(ResultKey, ControlNames.HeightDifference);
			internal static PropertyBinding Info1Binding = new PropertyBinding(ResultKey, ControlNames.Info1);
			internal static PropertyBinding Info2Binding = new PropertyBinding(ResultKey, ControlNames.Info2);
			}
		}
	}
