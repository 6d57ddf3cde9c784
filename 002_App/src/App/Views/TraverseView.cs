namespace App.Views
{
	public sealed partial class TraverseView : EditorWindowBase
	{
		private GridView2 grid;

		private readonly TraverseCalculator calculator = new TraverseCalculator();

		public TraverseView()
		{
			InitializeComponent();
			SetModel(calculator);
			this.grid = new GridView2();
			this.grid.SetItems(this.calculator.points);
			this.grid.SetDescriptor(LocalizedStrings4.LocalizedText192());
			this.grid.SetReadOnly(true);
			this.grid.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
			this.grid.GetColumns().Add(new GridColumn(ColumnKind.PntId2, null, -1, GridColumn.BindingMode.Default));
			this.grid.GetColumns().Add(new GridColumn(ColumnKind.PntId3, null, -1, GridColumn.BindingMode.Default));
			this.AttachView(TraverseView.ElementIds.Points, this.grid);
			this.AttachHotspot(new ColumnLink(TraverseView.ElementIds.Points, BindingMode.OneWay));
			SetLayout(new ControlBinding(TraverseView.ElementIds.Points, ViewElements.Z), EditorWindowBase.LayoutFlags.Stretch);
			this.SetChecked(TraverseView.ElementIds.AutoNumber, true);
			this.SetChecked(TraverseView.ElementIds.Option3, true);
			this.SetPrefixField(TraverseView.ElementIds.FirstId, new Zalsatra.Core.BaseTypes.GNumPrefix(1));
			this.SetPrefixField(TraverseView.ElementIds.SecondId, new Zalsatra.Core.BaseTypes.GNumPrefix(2));
		}

		private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[]
		{
			new CommandDescriptor(TraverseView.ElementIds.ForwardDistance, Catalog.ForwardDistanceText(), 0), new CommandDescriptor(TraverseView.ElementIds.BackwardDistance, Catalog.BackwardDistanceText(), 0), new CommandDescriptor(TraverseView.ElementIds.AutoNumber, Catalog.AutoNumberText(), 0), new CommandDescriptor(TraverseView.ElementIds.Option2, Catalog.Option2Text(), 0), new CommandDescriptor(TraverseView.ElementIds.Option3, Catalog.Option3Text(), 0), new CommandDescriptor(TraverseView.ElementIds.Option4, Catalog.Option4Text(), 0), new CommandDescriptor(TraverseView.ElementIds.Option5, Catalog.Option5Text(), 0), new CommandDescriptor(TraverseView.ElementIds.FirstPrefix, Catalog.FirstPrefixText(), 0), new CommandDescriptor(TraverseView.ElementIds.SecondPrefix, Catalog.SecondPrefixText(), 0), new CommandDescriptor(TraverseView.ElementIds.FirstNumber, Catalog.FirstNumberText(), 0), new CommandDescriptor(TraverseView.ElementIds.SecondNumber, Catalog.SecondNumberText(), 0)
		});

		[System.Runtime.CompilerServices.SpecialName]
		public override string Caption()
		{
			return ResourceLookup.LookupString(1405733126);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override PageOptions.PageFlags ElementKind()
		{
			return PageOptions.PageFlags.Traverse;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override string DisplayName()
		{
			return ResourceLookup.LookupString(1405733143);
		}

		public override bool ApplyDefaults(int mode)
		{
			AppHelpers.TestPointById(this, 1, TraverseView.ElementIds.Points);
			RaiseEvent(CommandId.PluginEvent);
			AppHelpers.TestPointById(this, 3, TraverseView.ElementIds.Points);
			RaiseEvent(CommandId.PluginEvent);
			AppHelpers.TestPointById(this, 5, TraverseView.ElementIds.Points);
			RaiseEvent(CommandId.PluginEvent);
			AppHelpers.TestPointById(this, 6, TraverseView.ElementIds.Points);
			RaiseEvent(CommandId.PluginEvent);
			AppHelpers.TestPointById(this, 7, TraverseView.ElementIds.Points);
			RaiseEvent(CommandId.PluginEvent);
			AppHelpers.TestPointById(this, 9, TraverseView.ElementIds.Points);
			RaiseEvent(CommandId.PluginEvent);
			AppHelpers.TestPointById(this, 10, TraverseView.ElementIds.Points);
			RaiseEvent(CommandId.PluginEvent);
			this.SetFieldValue(TraverseView.ElementIds.ForwardDistance, new Zalsatra.Core.BaseTypes.GDistance(2.000000000000000E+0));
			this.SetFieldValue(TraverseView.ElementIds.BackwardDistance, new Zalsatra.Core.BaseTypes.GDistance(2.000000000000000E+0));
			this.SetCheckedNoNotify(TraverseView.ElementIds.AutoNumber, true);
			this.SetPrefixField(TraverseView.ElementIds.FirstId, new Zalsatra.Core.BaseTypes.GNumPrefix(1));
			this.SetPrefixField(TraverseView.ElementIds.SecondId, new Zalsatra.Core.BaseTypes.GNumPrefix(2));
			this.RefreshView(null);
			this.grid.SetCurrentIndex(0);
			return true;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override BindingSet Columns()
		{
			return bindings;
		}

		private int AddPoint(CommandArgs args, out Zalsatra.Core.BaseTypes.GPoint point)
		{
			point = new Zalsatra.Core.BaseTypes.GPoint(0);
			if (!TryReadPoint(TraverseView.ElementIds.Points, point, args, ValueFormatter.ParseOptions.All))
			{
				return -1;
			}
			TraverseCalculator.TraversePoint record = new TraverseCalculator.TraversePoint();
			record.SetPoint(point);
			int index = 0;
			if (args is RowSelectedArgs)
			{
				index = -1;
			}
			else
			{
				index = this.GetSelectedIndex(TraverseView.ElementIds.PointList);
			}
			if (index < 0 || index > this.calculator.points.GetCount())
			{
				index = -2;
			}
			this.calculator.points.InsertEntry(record, index);
			if (index >= 0)
			{
				index++;
			}
			else
			{
				index = this.calculator.points.GetCount();
			}
			return index;
		}

		internal override void OnInputChanged(CommandArgs args)
		{
			if (args.GetKey() == CommandId.Label)
			{
				bool autoNumber = this.IsChecked(TraverseView.ElementIds.AutoNumber);
				SetEnabled(new ControlBinding(TraverseView.ElementIds.FirstId, ViewElements.Num), !autoNumber);
				SetEnabled(new ControlBinding(TraverseView.ElementIds.FirstId, ViewElements.Label1), !autoNumber);
				SetEnabled(new ControlBinding(TraverseView.ElementIds.SecondId, ViewElements.Label2), !autoNumber);
				SetEnabled(TraverseView.ElementIds.Option3, !autoNumber);
				SetEnabled(TraverseView.ElementIds.Option4, !autoNumber);
				SetEnabled(TraverseView.ElementIds.Option5, !autoNumber);
				SetEnabled(new ControlBinding(TraverseView.ElementIds.FirstId, ViewElements.Label1), autoNumber);
				SetEnabled(new ControlBinding(TraverseView.ElementIds.SecondId, ViewElements.Label2), autoNumber);
				SetEnabled(new ControlBinding(TraverseView.ElementIds.FirstId, ViewElements.Prefix), autoNumber);
				SetEnabled(new ControlBinding(TraverseView.ElementIds.SecondId, ViewElements.Prefix), autoNumber);
				SetEnabled(new ControlBinding(TraverseView.ElementIds.FirstId, ViewElements.Label3), !autoNumber);
				SetEnabled(new ControlBinding(TraverseView.ElementIds.SecondId, ViewElements.Label4), !autoNumber);
				SetEnabled(new ControlBinding(TraverseView.ElementIds.FirstId, ViewElements.Num), !autoNumber);
				if (autoNumber || !this.IsChecked(TraverseView.ElementIds.Option3))
				{
					SetEnabled(new ControlBinding(TraverseView.ElementIds.SecondId, ViewElements.Num), false);
					SetEnabled(new ControlBinding(TraverseView.ElementIds.SecondId, ViewElements.Label4), false);
				}
				else
				{
					SetEnabled(new ControlBinding(TraverseView.ElementIds.SecondId, ViewElements.Num), true);
					SetEnabled(new ControlBinding(TraverseView.ElementIds.SecondId, ViewElements.Label4), true);
				}
			}
			if (args.GetKey() == CommandId.Input && args.GetSource() == TraverseView.ElementIds.PointList && args.GetIndex() >= 0 && args.GetIndex() < this.calculator.points.GetCount())
			{
				SetPointRecord(TraverseView.ElementIds.Points, this.calculator.points.GetEntry(args.GetIndex()).Point());
			}
			if (args.GetKey() == CommandId.All)
			{
				if (args.GetSource() == TraverseView.ElementIds.AddButton)
				{
					RaiseEvent(CommandId.PluginEvent);
				}
				else if (args.GetSource() == TraverseView.ElementIds.RemoveButton)
				{
					int index = this.grid.GetCurrentIndex();
					if (this.grid.RemoveItemAt(index))
					{
						this.SetDefaultState(false);
						this.RefreshView(null);
						this.grid.SetFlagsAndIndex(-1);
					}
				}
				else
				{
					RaiseEvent(CommandId.Label);
				}
			}
			if (args.GetKey() == CommandId.PluginEvent)
			{
				Zalsatra.Core.BaseTypes.GPoint point;
				int row = AddPoint(args, out point);
				this.RefreshView(null);
				this.grid.SetFlagsAndIndex(row);
				this.SetPrefixAndNum(TraverseView.ElementIds.Points, point.PntId());
			}
		}

		internal override bool TryCommit(CommandArgs args)
		{
			this.calculator.settings.SetFlags(TraverseCalculator.PointFlags.None);
			bool autoNumber = false;
			if (this.IsChecked(TraverseView.ElementIds.AutoNumber))
			{
				TraverseCalculator.TraverseSettings settings = this.calculator.settings;
				settings.SetFlags(settings.GetFlags() | TraverseCalculator.PointFlags.AutoNumber);
				autoNumber = true;
			}
			if (this.IsChecked(TraverseView.ElementIds.Option4))
			{
				TraverseCalculator.TraverseSettings settings = this.calculator.settings;
				settings.SetFlags(settings.GetFlags() | TraverseCalculator.PointFlags.Option4);
			}
			if (this.IsChecked(TraverseView.ElementIds.Option5))
			{
				TraverseCalculator.TraverseSettings settings = this.calculator.settings;
				settings.SetFlags(settings.GetFlags() | TraverseCalculator.PointFlags.Option5);
			}
			this.calculator.settings.forwardDistance = ReadDistance(TraverseView.ElementIds.ForwardDistance.Key(), TraverseView.ElementIds.ForwardDistance.Scope(), null, ValueFormatter.ParseOptions.Scr);
			this.calculator.settings.backwardDistance = ReadDistance(TraverseView.ElementIds.BackwardDistance.Key(), TraverseView.ElementIds.BackwardDistance.Scope(), null, ValueFormatter.ParseOptions.Scr);
			this.calculator.settings.primaryId = new Zalsatra.Core.BaseTypes.GPntId();
			if (this.calculator.settings.forwardDistance.IsReady())
			{
				this.calculator.settings.forwardDistance = (Zalsatra.Core.BaseTypes.GDistance)(-(double)this.calculator.settings.forwardDistance);
				if (autoNumber)
				{
					Zalsatra.Core.BaseTypes.GNumPrefix prefix;
					if (!TryGetNumPrefix(TraverseView.ElementIds.FirstId, out prefix, ValueFormatter.ParseOptions.Prefix))
					{
						return false;
					}
					this.calculator.settings.primaryId = new Zalsatra.Core.BaseTypes.GPntId(prefix, new Zalsatra.Core.BaseTypes.GNum());
				}
				else
				{
					Zalsatra.Core.BaseTypes.GPntId pointId;
					if (!TryGetPointId(TraverseView.ElementIds.FirstId, out pointId, args, ValueFormatter.ParseOptions.Prefix))
					{
						return false;
					}
					this.calculator.settings.primaryId = pointId;
				}
			}
			this.calculator.settings.secondaryId = new Zalsatra.Core.BaseTypes.GPntId();
			if (this.calculator.settings.backwardDistance.IsReady())
			{
				if (autoNumber)
				{
					Zalsatra.Core.BaseTypes.GNumPrefix prefix;
					if (!TryGetNumPrefix(TraverseView.ElementIds.SecondId, out prefix, ValueFormatter.ParseOptions.Prefix))
					{
						return false;
					}
					this.calculator.settings.secondaryId = new Zalsatra.Core.BaseTypes.GPntId(prefix, new Zalsatra.Core.BaseTypes.GNum());
				}
				else if ((this.calculator.settings.GetFlags() & (TraverseCalculator.PointFlags.Option4 | TraverseCalculator.PointFlags.Option5)) == 0)
				{
					Zalsatra.Core.BaseTypes.GPntId pointId;
					if (!TryGetPointId(TraverseView.ElementIds.SecondId, out pointId, args, ValueFormatter.ParseOptions.Prefix))
					{
						return false;
					}
					this.calculator.settings.secondaryId = pointId;
				}
			}
			return true;
		}

		public override void OnCommitted(CommandArgs args)
		{
			this.grid.SetFlagsAndIndex(0);
			FocusGroup(TraverseView.ElementIds.Points);
		}

		internal override void OnDeactivate(CommandArgs args)
		{
			FocusGroup(TraverseView.ElementIds.Footer);
		}

		internal override bool CanExecute(CommandArgs args)
		{
			return this.calculator.TryProcess(args);
		}

		internal override void OnCancel(CommandArgs args)
		{
			this.grid.SetFlagsAndIndex(-1);
		}

		internal override bool OnPointSelected(IPointData data, ColumnSlot slot, SessionState session, RowSelectedArgs args = null)
		{
			if (slot == TraverseView.ElementIds.Points && data is Zalsatra.Core.BaseTypes.GPoint)
			{
				Zalsatra.Core.BaseTypes.GPoint point;
				int row = AddPoint(args, out point);
				if (session.CanEdit())
				{
					this.grid.SetFlagsAndIndex(row);
					FocusElement(TraverseView.ElementIds.Points, ViewElements.Prefix, true);
				}
			}
			return true;
		}

		internal override object CollectSelectedPoints(ColumnSlot slot)
		{
			if (!this.calculator.IsReady())
			{
				return null;
			}
			if (!this.calculator.dirtyFlag.IsDirty())
			{
				return null;
			}
			System.Collections.Generic.List<Zalsatra.Core.BaseTypes.GPoint> points = new System.Collections.Generic.List<Zalsatra.Core.BaseTypes.GPoint>();
			for (int i = 0; i < this.calculator.points.GetCount(); i++)
			{
				this.calculator.points.GetEntry(i);
				if (this.calculator.settings.forwardDistance.IsSignificant())
				{
					Zalsatra.Core.BaseTypes.GPoint forward = this.calculator.GetPoint(i, TraverseCalculator.PointSlot.Forward);
					if (!forward.HasTemporaryAttribute(Zalsatra.Core.BaseTypes.DataObjectTemporaryAttributes.Disabled))
					{
						points.Add(forward);
					}
				}
				if (this.calculator.settings.backwardDistance.IsSignificant())
				{
					Zalsatra.Core.BaseTypes.GPoint backward = this.calculator.GetPoint(i, TraverseCalculator.PointSlot.Backward);
					if (!backward.HasTemporaryAttribute(Zalsatra.Core.BaseTypes.DataObjectTemporaryAttributes.Disabled))
					{
						points.Add(backward);
					}
				}
			}
			return points;
		}

		public override void OnDataLoaded(CommandArgs2 args)
		{
			this.calculator.TransformPoints(args);
			this.RefreshView(null);
		}

		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0"), System.Diagnostics.DebuggerNonUserCode]
		internal System.Delegate CreateEventHandler(System.Type delegateType, string handler)
		{
			return System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		internal sealed class ElementIds : ControlBindingBase
		{
			public ElementIds()
			{
			}
			internal static readonly ColumnSlot Points = new ColumnSlot(0);
			internal static readonly ColumnSlot Distances = new ColumnSlot(1);
			internal static readonly ColumnSlot Options = new ColumnSlot(2);
			internal static readonly ColumnSlot FirstId = new ColumnSlot(3);
			internal static readonly ColumnSlot SecondId = new ColumnSlot(4);
			internal static readonly ColumnSlot Footer = new ColumnSlot(5);
			internal static readonly ControlBinding PointList = new ControlBinding(Points, ViewElements.PointList);
			internal static readonly ControlBinding ForwardDistance = new ControlBinding(Distances, ViewElements.Dist);
			internal static readonly ControlBinding BackwardDistance = new ControlBinding(Distances, ViewElements.Dist2);
			internal static readonly ControlBinding FirstPrefix = new ControlBinding(FirstId, ViewElements.Prefix);
			internal static readonly ControlBinding SecondPrefix = new ControlBinding(SecondId, ViewElements.Prefix);
			internal static readonly ControlBinding FirstNumber = new ControlBinding(FirstId, ViewElements.Num);
			internal static readonly ControlBinding SecondNumber = new ControlBinding(SecondId, ViewElements.Num);
			internal static readonly ControlBinding AddButton = new ControlBinding(Points, ViewElements.BtnAdd);
			internal static readonly ControlBinding RemoveButton = new ControlBinding(Points, ViewElements.BtnRemove);
			internal static readonly ControlBinding AutoNumber = new ControlBinding(Options, ViewElements.Control1);
			internal static readonly ControlBinding Option2 = new ControlBinding(Options, ViewElements.Control2);
			internal static readonly ControlBinding Option3 = new ControlBinding(Options, ViewElements.Control3);
			internal static readonly ControlBinding Option4 = new ControlBinding(Options, ViewElements.Control4);
			internal static readonly ControlBinding Option5 = new ControlBinding(Options, ViewElements.Control5);
		}
	}
}
