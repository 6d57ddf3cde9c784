/*
 * Keeps a list of points, each with a visibility flag, and measures distances from and between
 * them. The command object owns the entry list and the segment state. The constructor hands that
 * entry list to the grid, and the grid's current row is what gets removed or sorted. Input events
 * arrive through HandleMouse: an entered point is measured against the selected row's point, and
 * Add or Remove change the list and then call Recalculate. UpdateOutputs writes the segment's
 * start, end and formatted length back into the form. GetItems supplies point lists per slot,
 * filtered by each entry's flag and the command's enabled state.
 */
namespace App.Views {
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media.Animation;
	
	
	/// <summary>
	/// LineDistancePage
	/// </summary>
	public sealed partial class LineDistancePage : EditorWindowBase {
		
		/// <summary>
		/// Both texts are looked up once per instance and returned unchanged by PageName and
		/// PageDescription.
		/// </summary>
		private readonly string pageName = ResourceLookup.LookupString(1405746214);
		
		private readonly string pageDescription = ResourceLookup.LookupString(1405746227);
		
		private GridView2 grid = new GridView2();
		
		/// <summary>
		/// Holds the entry list shared with the grid, the enabled state set in HandleApply, and the
		/// segment state read by UpdateOutputs.
		/// </summary>
		private readonly LineFitCommand command = new LineFitCommand();
		
		public LineDistancePage() {
			this.InitializeComponent();
			this.SetModel(this.command);
			this.SetDocument(HostRouter.HostFlags.Graphics);
			this.SetSession(PointSelector.AnchorMode.Single);
			// The grid is given the command's entry list, so HandleSort's reordering of the grid's
			// items acts on that list.
			this.grid.SetItems(this.GetEntryList());
			this.grid.SetDescriptor(((ColumnDescriptor)(LocalizedStrings4.LocalizedText045())));
			// Five columns in display order: enabled checkbox, point id, X, Y and distance.
			this.grid.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
			this.grid.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
			this.grid.GetColumns().Add(new GridColumn(ColumnKind.Coord_X, null, -1, GridColumn.BindingMode.Default));
			this.grid.GetColumns().Add(new GridColumn(ColumnKind.Coord_Y, null, -1, GridColumn.BindingMode.Default));
			this.grid.GetColumns().Add(new GridColumn(ColumnKind.Distance, null, -1, GridColumn.BindingMode.Default));
			this.AttachView(Keys.PointsKey, this.grid);
			this.AttachHotspot(new ColumnLink(Keys.PointsKey, BindingMode.Empty));
			this.DetachHotspot(Keys.PointsKey);
			this.DetachHotspot(Keys.EndpointsKey);
			this.SetLayout(new ControlBinding(Keys.PointsKey, ControlId.Num), EditorWindowBase.LayoutFlags.ReadOnly);
			// Both toggles start checked. As a result, AddPoint marks new entries visible, and
			// HandleApply enables the command so that GetItems returns every entry.
			this.SetChecked(Keys.AutoSaveBinding, new System.Nullable<bool>(true));
			this.SetChecked(Keys.ConfirmBinding, new System.Nullable<bool>(true));
		}
		
		/// <summary>
		/// Shared by all instances and returned by GetBindings; each descriptor pairs a binding
		/// with its hint text.
		/// </summary>
		private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[] {
					new CommandDescriptor(Keys.PointListBinding, Catalog.PointListHint(), ToolTipHelper.BindingMode.Default),
					new CommandDescriptor(Keys.AutoSaveBinding, Catalog.AutoSaveHint(), ToolTipHelper.BindingMode.Default),
					new CommandDescriptor(Keys.ConfirmBinding, Catalog.ConfirmHint(), ToolTipHelper.BindingMode.Default),
					new CommandDescriptor(Keys.DistanceTextBinding, Catalog.DistanceHint(), ToolTipHelper.BindingMode.Default)});
		
		public override string PageName() {
			return this.pageName;
		}
		
		public override PageOptions.PageFlags PageKind() {
			return PageOptions.PageFlags.subGrid;
		}
		
		public override string PageDescription() {
			return this.pageDescription;
		}
		
		/// <summary>
		/// Each TestPointById fills the point input, and the following AddPoint(null) reads it and
		/// appends it, so six sample entries are added (ids 1, 5, 14, 15, 18, 20). Every AddPoint
		/// clears the default state, so SetDefaultState(true) has to come last.
		/// </summary>
		public override bool ApplyDefaults(int mode) {
			AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Normal);
			AppHelpers.TestPointById(this, 1, Keys.PointsKey);
			this.AddPoint(null);
			AppHelpers.TestPointById(this, 5, Keys.PointsKey);
			this.AddPoint(null);
			AppHelpers.TestPointById(this, 14, Keys.PointsKey);
			this.AddPoint(null);
			AppHelpers.TestPointById(this, 15, Keys.PointsKey);
			this.AddPoint(null);
			AppHelpers.TestPointById(this, 18, Keys.PointsKey);
			this.AddPoint(null);
			AppHelpers.TestPointById(this, 20, Keys.PointsKey);
			this.AddPoint(null);
			this.grid.SetCurrentIndex(0);
			this.Recalculate(null);
			this.SetDefaultState(true);
			return true;
		}
		
		public override BindingSet GetBindings() {
			return bindings;
		}
		
		private ModelBase.EntryList GetEntryList() {
			return this.command.entries;
		}
		
		public override void HandleClear(CommandArgs args) {
			this.ClearGroup(Keys.PointsKey);
			this.Recalculate(null);
		}
		
		/// <summary>
		/// Clears the label, start and end groups and resets the distance text.
		/// </summary>
		internal override void HandleLabels(CommandArgs args) {
			this.ClearGroup(Keys.LabelKey);
			this.ClearGroup(Keys.StartKey);
			this.ClearGroup(Keys.EndKey);
			this.SetFieldValue(Keys.DistanceTextBinding, ResourceLookup.LookupString(1405709008));
		}
		
		internal override void HandleLabel(CommandArgs args) {
			this.ClearGroup(Keys.LabelKey);
		}
		
		internal override void HandleMouse(CommandArgs args) {
			// An entered point is measured against the point of the selected list row without
			// adding it to the list.
			if ((args.GetKey() == CommandId.PointEntered)) {
				Zalsatra.Core.BaseTypes.GPoint p = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
				if (this.TryReadPoint(Keys.PointsKey, p, args, ValueFormatter.ParseOptions.All)) {
					// The selected row is treated as one-based: row 3 reads entry 2. Row 0, or a
					// row past the entry count, gives an index outside the list and leaves without
					// measuring.
					int j = (this.GetSelectedRow(Keys.PointListBinding) - 1);
					if (((j < 0) 
								|| (j >= this.command.entries.GetCount()))) {
						return;
					}
					Zalsatra.Core.BaseTypes.GDistance d = GeometryOps.Distance(this.command.entries.GetEntry(j).Point(), p);
					// The measure is only written once the distance reports ready; otherwise the
					// previous measure stays.
					if (d.IsReady()) {
						this.SetMeasure(Keys.PointsKey, d);
					}
				}
			}
			if ((args.GetKey() == CommandId.Refresh)) {
				this.Recalculate(null);
			}
			// The index is checked against the entry count before it is used. The selected row's
			// point is loaded into the input, and the AutoSave toggle is set to that row's
			// visibility flag.
			if (((args.GetKey() == CommandId.RowSelected) 
						&& ((args.GetSource() == Keys.PointListBinding) 
						&& ((args.GetIndex() >= 0) 
						&& (args.GetIndex() < this.GetEntryList().GetCount()))))) {
				this.SetPointRecord(Keys.PointsKey, this.command.entries.GetEntry(args.GetIndex()).Point());
				this.SetChecked(Keys.AutoSaveBinding, new System.Nullable<bool>(this.command.entries.GetEntry(args.GetIndex()).AllVisible));
			}
			if ((args.GetKey() == CommandId.ButtonClicked)) {
				// Add does not insert directly. It posts an AddPoint event, which the branch below
				// handles, and then moves focus back to the point input.
				if ((args.GetSource().Scope() == ControlId.BtnAdd)) {
					this.PostEvent(((CommandArgs)(CommandId.AddPoint)));
					this.FocusElement(Keys.PointsKey, ControlId.Prefix, true);
				}
				if ((args.GetSource().Scope() == ControlId.BtnRemove)) {
					this.RemoveSelectedPoint();
				}
				if ((args.GetSource() == Keys.ConfirmBinding)) {
					this.Recalculate(null);
				}
			}
			// Recalculate runs even when AddPoint fails to read a point. The grid index is then
			// set to the new entry count, for example 6 after the sixth insert.
			if ((args.GetKey() == CommandId.AddPoint)) {
				this.AddPoint(args);
				this.Recalculate(null);
				this.grid.SetFlagsAndIndex(this.command.entries.GetEntries().Count);
				this.ScrollIntoView(Keys.PointsKey, null);
			}
		}
		
		/// <summary>
		/// Copies the Confirm toggle into the command; GetItems then uses that state to decide
		/// whether hidden entries are returned.
		/// </summary>
		internal override bool HandleApply(CommandArgs args) {
			this.command.SetEnabled2(this.IsChecked(Keys.ConfirmBinding));
			return true;
		}
		
		/// <summary>
		/// If the input cannot be parsed, nothing changes and false is returned. Otherwise the
		/// point is appended at position -1, and its visibility comes from the AutoSave toggle.
		/// </summary>
		private bool AddPoint(CommandArgs args) {
			Zalsatra.Core.BaseTypes.GPoint p = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
			if (!this.TryReadPoint(Keys.PointsKey, p, args, ValueFormatter.ParseOptions.All)) {
				return false;
			}
			ModelBase.PointDistanceItem v = new ModelBase.PointDistanceItem();
			v.SetPoint(p);
			v.AllVisible = this.IsChecked(Keys.AutoSaveBinding);
			this.command.entries.InsertEntry(v, -1);
			this.SetDefaultState(false);
			return true;
		}
		
		/// <summary>
		/// Removes the grid's current row and recalculates only if the removal succeeded. It
		/// returns true in every case.
		/// </summary>
		private bool RemoveSelectedPoint() {
			int i = this.grid.GetCurrentIndex();
			if (this.grid.RemoveItemAt(i)) {
				this.SetDefaultState(false);
				this.Recalculate(null);
			}
			return true;
		}
		
		/// <summary>
		/// A point delivered to the points slot is added to the list straight away and false is
		/// returned. Any other slot or data type returns true.
		/// </summary>
		internal override bool Validate(IPointData data, ColumnSlot slot, SessionState state, RowSelectedArgs selection = null) {
			if (((slot == Keys.PointsKey) 
						&& (data is Zalsatra.Core.BaseTypes.GPoint))) {
				this.AddPoint(null);
				return false;
			}
			else {
				return true;
			}
		}
		
		internal override void UpdateOutputs(CommandArgs args) {
			// Outputs are written only while the segment model is active; otherwise the start, end
			// and distance fields keep their current values.
			if (this.command.State.Segment.Model().IsActive()) {
				this.SetPointRecord(Keys.StartKey, this.command.State.Segment.Start());
				this.SetPointRecord(Keys.EndKey, this.command.State.Segment.End());
				double d = (double)GeometryOps.Distance(this.command.State.Segment.Start(), this.command.State.Segment.End());
				// The distance between the segment ends is formatted with a format string taken
				// from resources.
				string s = d.ToString(ResourceLookup.LookupString(1405707371));
				this.SetFieldValue(Keys.DistanceTextBinding, s);
			}
		}
		
		/// <summary>
		/// The reset is passed to the command, and -1 clears the grid's current row.
		/// </summary>
		internal override bool HandleReset(CommandArgs args) {
			this.command.TryProcess(args);
			this.grid.SetFlagsAndIndex(-1);
			return true;
		}
		
		/// <summary>
		/// A null binding or column makes no change. Comparisons always ignore case, and numeric
		/// ordering is added for numeric columns. A column with no data type sorts by point id.
		/// Only the id and distance columns reorder rows, but the grid index is reset to -1 for
		/// every column that is not null.
		/// </summary>
		public override void HandleSort(ColumnBinding binding) {
			SortComparer e = new SortComparer();
			GridColumn z = binding?.Column;
			if ((z == null)) {
				return;
			}
			e.SortFlags = CompareOptions.IgnoreCase;
			if ((z.GetDataType() == ColumnDataType.Numeric)) {
				e.SortFlags = (e.SortFlags | CompareOptions.Numeric);
			}
			ColumnKind t = binding.Column.GetKind();
			if ((z.GetDataType() == ColumnDataType.None)) {
				t = ColumnKind.PntId;
			}
			switch (t) {
				case ColumnKind.PntId:
					this.grid.GetItems().GetEntries().Sort(e.CompareByPoint);
					break;
				case ColumnKind.Distance:
					this.grid.GetItems().GetEntries().Sort(e.CompareByDistance);
					break;
			}
			this.grid.SetFlagsAndIndex(-1);
		}
		
		/// <summary>
		/// Always returns a list, never null. For the points slot it returns entries flagged
		/// visible, or every entry while the command is enabled. For the endpoints slot it returns
		/// between zero and two points, one for each of start and end that parses. Any other slot
		/// gives an empty list.
		/// </summary>
		internal override object GetItems(ColumnSlot slot) {
			System.Collections.Generic.List<Zalsatra.Core.BaseTypes.GPoint> r = new System.Collections.Generic.List<Zalsatra.Core.BaseTypes.GPoint>();
			if ((slot == Keys.PointsKey)) {
				for (int i = 0; (i < this.command.entries.GetCount()); i = (i + 1)) {
					if (((this.command.entries.GetEntry(i).AllVisible == true) 
								|| this.command.IsEnabled2())) {
						r.Add(this.command.entries.GetEntry(i).GetPoint());
					}
				}
			}
			if ((slot == Keys.EndpointsKey)) {
				Zalsatra.Core.BaseTypes.GPoint p = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
				if (this.TryReadPoint(Keys.StartKey, p, null, ValueFormatter.ParseOptions.All)) {
					r.Add(p);
				}
				p = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
				if (this.TryReadPoint(Keys.EndKey, p, null, ValueFormatter.ParseOptions.All)) {
					r.Add(p);
				}
			}
			else {
				if ((slot == Keys.StartKey)) {
					Zalsatra.Core.BaseTypes.GPoint p = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
					if (this.TryReadPoint(slot, p, null, ValueFormatter.ParseOptions.All)) {
						r.Add(p);
					}
				}
				else {
					if ((slot == Keys.EndKey)) {
						Zalsatra.Core.BaseTypes.GPoint p = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
						if (this.TryReadPoint(slot, p, null, ValueFormatter.ParseOptions.All)) {
							r.Add(p);
						}
					}
				}
			}
			return r;
		}
		
		/// <summary>
		/// Slot ids run from 0 to 4. All four control bindings are attached to the points slot and
		/// differ only by control id.
		/// </summary>
		internal sealed class Keys : ControlBindingBase {
			
			internal static readonly ColumnSlot PointsKey = new ColumnSlot(0);
			
			internal static readonly ColumnSlot LabelKey = new ColumnSlot(1);
			
			internal static readonly ColumnSlot StartKey = new ColumnSlot(2);
			
			internal static readonly ColumnSlot EndKey = new ColumnSlot(3);
			
			internal static readonly ColumnSlot EndpointsKey = new ColumnSlot(4);
			
			internal static readonly ControlBinding PointListBinding = new ControlBinding(Keys.PointsKey, ControlId.PointList);
			
			internal static readonly ControlBinding DistanceTextBinding = new ControlBinding(Keys.PointsKey, ControlId.Edit1);
			
			internal static readonly ControlBinding AutoSaveBinding = new ControlBinding(Keys.PointsKey, ControlId.Button1);
			
			internal static readonly ControlBinding ConfirmBinding = new ControlBinding(Keys.PointsKey, ControlId.Button2);
		}

		/// <summary>
		/// Both comparers cast rows to point-distance items and compare using SortFlags, which
		/// HandleSort sets before sorting.
		/// </summary>
		private sealed class SortComparer {
            public CompareOptions SortFlags;
            public SortComparer() {
            }
            internal int CompareByPoint(MeasureRow left, MeasureRow right) {
                return (left as ModelBase.PointDistanceItem).Point().PntId().CompareWithOptions((right as ModelBase.PointDistanceItem).Point().PntId(), SortFlags);
            }
            internal int CompareByDistance(MeasureRow left, MeasureRow right) {
                return (left as ModelBase.PointDistanceItem).GetDistance().CompareTo3((right as ModelBase.PointDistanceItem).GetDistance(), SortFlags);
            }
        }
    }
}
