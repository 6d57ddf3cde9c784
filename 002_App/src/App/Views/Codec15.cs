namespace App.Views {
	public sealed partial class Codec15 : ViewBase2 {
		private readonly string componentName = CacheDecoder.LookupString(1405734788);
		private readonly string description = CacheDecoder.LookupString(1405734810);
		private readonly int pointTypeCode = 5;
		private readonly Traverse traverse = new Traverse();
		private readonly ItemCollectionView pointsView = new ItemCollectionView();
		private readonly ItemCollectionView resultsView = new ItemCollectionView();

		public Codec15() {
			InitializeComponent();
			SetModel(traverse);
			SetPageState(DragDropHelper.PageState.Expanded);
			this.AttachHotspot(new DragDropInfo(PointEditorControlIds.StartPointGroup, BindingMode.Point));
			this.AttachHotspot(new DragDropInfo(PointEditorControlIds.StartOrientationGroup, BindingMode.Orientation));
			this.AttachHotspot(new DragDropInfo(PointEditorControlIds.EndPointGroup, BindingMode.Point));
			this.AttachHotspot(new DragDropInfo(PointEditorControlIds.EndOrientationGroup, BindingMode.Orientation));
			this.AttachHotspot(new DragDropInfo(PointEditorControlIds.PointGroup, BindingMode.Measurement));
			this.AttachHotspot(new DragDropInfo(PointEditorControlIds.BacksightGroup, BindingMode.Measurement));
			this.AttachHotspot(new DragDropInfo(PointEditorControlIds.ForesightGroup, BindingMode.Measurement));
			DetachHotspot(PointEditorControlIds.ResultGroup);
			traverse.Layout.StartOrientation.SetRequired(false);
			traverse.Layout.EndOrientation.SetRequired(false);
			OrientationHelper.AddOrientation(this, traverse, PointEditorControlIds.StartPointGroup, PointEditorControlIds.StartOrientationGroup, traverse.Layout.StartOrientation);
			OrientationHelper.AddOrientation(this, traverse, PointEditorControlIds.EndPointGroup, PointEditorControlIds.EndOrientationGroup, traverse.Layout.EndOrientation);
			FillCombo(PointEditorControlIds.SettingsControl1Key, (ColumnDescriptor)ErrorMessages2.GetMessage38(), 0);
			FillCombo(PointEditorControlIds.Control1Key, (ColumnDescriptor)LocalizedStrings4.LocalizedText221(), 0);
			pointsView.SetItems(traverse.Layout.Points);
			pointsView.SetEditable(true);
			pointsView.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText231());
			pointsView.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
			AttachView(PointEditorControlIds.PointListGroup, pointsView);
			resultsView.SetItems(traverse.Results);
			resultsView.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText232());
			resultsView.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
			resultsView.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
			resultsView.GetColumns().Add(new GridColumn(ColumnKind.Coord_X, null, -1, GridColumn.BindingMode.Default));
			resultsView.GetColumns().Add(new GridColumn(ColumnKind.Coord_Y, null, -1, GridColumn.BindingMode.Default));
			resultsView.GetColumns().Add(new GridColumn(ColumnKind.Coord_Z, null, -1, GridColumn.BindingMode.Default));
			AttachView(PointEditorControlIds.ResultGroup, resultsView);
		}

		public override string GetComponentName() {
			return componentName;
		}

		public override IValidatable.PageKind GetPageType() {
			return IValidatable.PageKind.Traverse;
		}

		public override string GetDescription() {
			return description;
		}

		public override int GetPointTypeCode() {
			return pointTypeCode;
		}

		public override bool OnCommand(int index) {
			if (index < 0) {
				AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Primary);
				LoadLayout(AppHelpers.GetSecondaryKey().Combine(CacheDecoder.LookupString(1405734886)).Combine(new PathSegment(CacheDecoder.LookupString(1405734901))), null);
				pointsView.SetCurrentIndex(1);
			} else {
				SelectTab(ControlGroup.GetNone(), index);
			}
			return true;
		}

		// Fills a combo with the fields of a list text (the list separator the grids use) and selects one.
		private void FillCombo(ControlBinding binding, ColumnDescriptor items, int selected) {
			string separator = CacheDecoder.LookupString(1405698156);
			for (int i = 0; i < items.CountFields(separator); i++) {
				AddComboItem(binding, (string)items.FieldAt(i, separator));
			}
			SetSelectedIndex(binding, selected);
		}

		// Opens the traverse kept at the page's default place, when there is one.
		private void LoadLayout(Zalsatra.Core.Io.GPathName path, BuildNode args) {
			if (System.IO.File.Exists(path.GetPath())) {
				TryOpenPath(path, args);
			}
		}

		internal void LoadModel() {
			traverse.Kind = (Traverse.TraverseKind)GetSelectedIndex(PointEditorControlIds.Control1Key);
			traverse.AdjustmentMethod = GetSelectedIndex(PointEditorControlIds.SettingsControl1Key);
			traverse.ComputeHeights = IsChecked(PointEditorControlIds.Control2Key);
			traverse.SetFilter(GetText(PointEditorControlIds.Edit1Field, ValueFormatter.ParseOptions.Default, null));
		}

		internal override bool OnActivate(BuildNode args) {
			LoadModel();
			OrientationHelper.TryLoadHeight(this, traverse.Layout.StartOrientation);
			OrientationHelper.TryLoadHeight(this, traverse.Layout.EndOrientation);
			return true;
		}

		public override void ResetControls(BuildNode args) {
			ClearGroup(PointEditorControlIds.StartPointGroup);
			ClearGroup(PointEditorControlIds.StartOrientationGroup);
			ClearGroup(PointEditorControlIds.EndPointGroup);
			ClearGroup(PointEditorControlIds.EndOrientationGroup);
			ClearGroup(PointEditorControlIds.PointGroup);
			ClearGroup(PointEditorControlIds.BacksightGroup);
			ClearGroup(PointEditorControlIds.ForesightGroup);
			OrientationHelper.RefreshOrientation(this, traverse.Layout.StartOrientation);
			OrientationHelper.RefreshOrientation(this, traverse.Layout.EndOrientation);
			pointsView.SetFlagsAndIndex(traverse.Layout.Points.GetSelectedIndex());
			resultsView.SetFlagsAndIndex(traverse.Layout.Points.GetSelectedIndex());
		}

		private int InsertPoint(Traverse.TraversePoint point, int index) {
			pointsView.InsertItem(point, index);
			return index;
		}

		internal override void OnLeave(BuildNode args) {
			ClearGroup(PointEditorControlIds.ResultGroup);
			foreach (PointRecord5 record in resultsView.GetItems().GetEntries()) {
				record.Point().ResetAllFlags();
			}
			resultsView.SetFlagsAndIndex(-1);
		}

		internal override void OnEvent(BuildNode args) {
			if (args.GetKey() == EventKind.RefreshControls) {
				SetSelectedIndex(PointEditorControlIds.Control1Key, (int)traverse.Kind);
				SetSelectedIndex(PointEditorControlIds.SettingsControl1Key, traverse.AdjustmentMethod);
				SetChecked(PointEditorControlIds.Control2Key, new System.Nullable<bool>(traverse.ComputeHeights));
				SetFieldValue(PointEditorControlIds.Edit1Field, traverse.GetFilter());
			}

			Traverse.TraversePoint point;
			if (args.GetKey() == EventKind.SelectionChanged && args.GetSource() == PointEditorControlIds.PointListKey) {
				ClearGroup(PointEditorControlIds.PointGroup);
				ClearGroup(PointEditorControlIds.BacksightGroup);
				ClearGroup(PointEditorControlIds.ForesightGroup);
				if (args.GetIndex() >= 0 && args.GetIndex() < pointsView.GetItemCount()) {
					Traverse.TraversePoint selected = (object)pointsView[args.GetIndex()] as Traverse.TraversePoint;
					if (selected != null) {
						SetPointRecord(PointEditorControlIds.PointGroup, selected.Point());
						SetMeasure(PointEditorControlIds.PointGroup, FieldName.SignalHeight, selected.SignalHeight);
						SetMeasureRecord(PointEditorControlIds.BacksightGroup, selected.Backsight);
						SetMeasureRecord(PointEditorControlIds.ForesightGroup, selected.Foresight);
					}
				}
			}

			if (args.GetKey() == EventKind.Click) {
				int insertIndex, removeIndex;
				AdjustmentRunner2 runner;
				if (args.GetSource() == PointEditorControlIds.AddPointKey) {
					Traverse.TraversePoint newPoint = new Traverse.TraversePoint();
					newPoint.SetPoint(new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None));
					point = newPoint;
					Zalsatra.Core.BaseTypes.GPntId pointId;
					if (!TryGetFullPointId(PointEditorControlIds.PointGroup, out pointId, null, ValueFormatter.ParseOptions.Default)) {
						return;
					}

					point.Point().SetPntId(pointId);
					point.SignalHeight = ReadDistance(PointEditorControlIds.PointGroup, FieldName.SignalHeight, null, ValueFormatter.ParseOptions.Default);
					point.Point().SetPntCode(new Zalsatra.Core.BaseTypes.GPntCode(GetText(PointEditorControlIds.PointGroup, FieldName.Code, ValueFormatter.ParseOptions.Default, null)));
					if (!ReadMeasurement(point.Backsight, PointEditorControlIds.BacksightGroup, ComponentBase.ValidationOption.None, ValueFormatter.ParseOptions.Default, null)) {
						return;
					}

					if (!ReadMeasurement(point.Foresight, PointEditorControlIds.ForesightGroup, ComponentBase.ValidationOption.None, ValueFormatter.ParseOptions.Default, null)) {
						return;
					}

					insertIndex = GetSelectedIndex(PointEditorControlIds.PointListKey);
					InsertPoint(point, insertIndex);
					pointsView.SetFlagsAndIndex(insertIndex + 1);
					SetDefaultState(false);
				}

				if (args.GetSource() == PointEditorControlIds.RemovePointKey) {
					removeIndex = GetSelectedIndex(PointEditorControlIds.PointListKey);
					if (pointsView.RemoveItemAt(removeIndex)) {
						pointsView.SetFlagsAndIndex(removeIndex);
						SetDefaultState(false);
					}
				}

				if (args.GetSource() == PointEditorControlIds.Button1Key) {
					if (new PointSearchDialog() {
						    Selection = traverse.Layout
					    }.ShowDialog() == true) {
						UpdateOrientationControls();
						LoadModel();
						RaiseEvent((BuildNode)EventKind.ModelChanged);
						RaiseEvent((BuildNode)EventKind.RefreshControls);
						PostEvent(new BuildNode(EventKind.DataChanged));
					}
				}

				if (args.GetSource() == PointEditorControlIds.Button2Key) {
					runner = traverse.CreateAdjustment();
					if (runner != null) {
						AppHost.GetActiveTool().Matches(runner);
					}
				}
			}
		}

		internal override bool TryOpenPath(Zalsatra.Core.Io.GPathName path, BuildNode args = null) {
			if (traverse.Load(path)) {
				UpdateOrientationControls();
				return true;
			} else {
				return false;
			}
		}

		internal override bool CanOpenPath(Zalsatra.Core.Io.GPathName path, BuildNode args = null) {
			if (!OnActivate((BuildNode)EventKind.Saving)) {
				return false;
			}

			return traverse.Save(path);
		}

		internal override bool ValidateInput(BuildNode args) {
			OrientationHelper.RefreshOrientation(this, traverse.Layout.StartOrientation);
			OrientationHelper.RefreshOrientation(this, traverse.Layout.EndOrientation);
			bool result = traverse.TryProcess(args);
			SelectTab(ControlGroup.GetNone(), 3);
			return result;
		}

		internal override void RefreshDisplay(BuildNode args) {
			RaiseEvent((BuildNode)EventKind.RefreshControls);
			SetFieldValue(PointEditorControlIds.Edit1Key, traverse.ResultSummary);
			SetMeasure(PointEditorControlIds.Edit2Key, traverse.Statistics.StationCount);
			SetFieldValue(PointEditorControlIds.Edit3Key, GetPrimarySettings().Format(traverse.Statistics.AngularError).Trim() + CacheDecoder.LookupString(1405701933) + GetPrimarySettings().Format(traverse.Statistics.LinearError).Trim());
			SetMeasure(PointEditorControlIds.Edit4Key, traverse.Statistics.ErrorCount);
			SetMeasure(PointEditorControlIds.Edit5Key, traverse.Statistics.WarningCount);
			SetMeasure(PointEditorControlIds.Edit2Key, traverse.Statistics.StationCount);
			pointsView.SetFlagsAndIndex(traverse.Layout.Points.GetSelectedIndex());
			resultsView.SetFlagsAndIndex(-1);
		}

		internal override object GetSelectedPoints(ControlGroup group) {
			if (traverse.GetPhase() != DrawingElement.CalcResult.Computed) {
				return null;
			} else {
				System.Collections.Generic.List<Zalsatra.Core.BaseTypes.GPoint> points = new System.Collections.Generic.List<Zalsatra.Core.BaseTypes.GPoint>();
				foreach (PointRecord5 record in resultsView.GetItems().GetEntries()) {
					if (record.IsSelected) {
						points.Add(record.Point());
					}
				}

				return points;
			}
		}

		public override void ApplyChanges(PointRecorder2 recorder) {
			traverse.Record(recorder);
			UpdateView(null);
		}

		private void UpdateOrientationControls() {
			SetPointRecord(PointEditorControlIds.StartPointGroup, traverse.Layout.StartOrientation.GetStation());
			SetPointRecord(PointEditorControlIds.EndPointGroup, traverse.Layout.EndOrientation.GetStation());
			pointsView.SetFlagsAndIndex(traverse.Layout.Points.GetSelectedIndex());
		}
		
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		internal System.Delegate CreateHandler(System.Type delegateType, string handler) {
			return System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		internal sealed class PointEditorControlIds : KeyHolderBase {
			internal static readonly ControlGroup StartPointGroup = new ControlGroup(0);
			internal static readonly ControlGroup StartOrientationGroup = new ControlGroup(1);
			internal static readonly ControlGroup EndPointGroup = new ControlGroup(2);
			internal static readonly ControlGroup EndOrientationGroup = new ControlGroup(3);
			internal static readonly ControlGroup PointListGroup = new ControlGroup(4);
			internal static readonly ControlGroup PointGroup = new ControlGroup(5);
			internal static readonly ControlGroup BacksightGroup = new ControlGroup(6);
			internal static readonly ControlGroup ForesightGroup = new ControlGroup(7);
			internal static readonly ControlGroup ResultGroup = new ControlGroup(8);
			internal static readonly ControlGroup SettingsGroup = new ControlGroup(9);
			internal static readonly ControlBinding PointListKey = new ControlBinding(PointListGroup, FieldName.PointList);
			internal static readonly ControlBinding Control2Key = new ControlBinding(ResultGroup, FieldName.Control2);
			internal static readonly ControlBinding Control1Key = new ControlBinding(ResultGroup, FieldName.Control1);
			internal static readonly ControlBinding SettingsControl1Key = new ControlBinding(SettingsGroup, FieldName.Control1);
			internal static readonly ControlBinding AddPointKey = new ControlBinding(PointGroup, FieldName.BtnAdd);
			internal static readonly ControlBinding RemovePointKey = new ControlBinding(PointGroup, FieldName.BtnRemove);
			internal static readonly ControlBinding Edit1Key = new ControlBinding(ResultGroup, FieldName.Edit1);
			internal static readonly ControlBinding Edit2Key = new ControlBinding(ResultGroup, FieldName.Edit2);
			internal static readonly ControlBinding Edit3Key = new ControlBinding(ResultGroup, FieldName.Edit3);
			internal static readonly ControlBinding Edit4Key = new ControlBinding(ResultGroup, FieldName.Edit4);
			internal static readonly ControlBinding Edit5Key = new ControlBinding(ResultGroup, FieldName.Edit5);
			internal static readonly ControlBinding Edit1Field = new ControlBinding(SettingsGroup, FieldName.Edit1);
			internal static readonly ControlBinding Button1Key = new ControlBinding(SettingsGroup, FieldName.Button1);
			internal static readonly ControlBinding Button2Key = new ControlBinding(SettingsGroup, FieldName.Button2);

			public PointEditorControlIds() {
			}
		}
	}
}

namespace App.Views {
	public sealed partial class OrthogonalDataPage : DataTypeEditor {
		private readonly string description;
		private static BindingSet bindings;
		private readonly string componentName = CacheDecoder.LookupString(1405805310);

		public OrthogonalDataPage() {
			InitializeComponent();
		}

		public OrthogonalDataPage(global::DataSourceView host) : this() {
			SetHost(host);
		}

		public override string GetComponentName() {
			return componentName;
		}

		public override string GetDescription() {
			return description;
		}

		public override bool OnCommand(int index) {
			DataTypeFilter filter = new DataTypeFilter(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Orthogonal);
			ApplyOptions(filter);
			return true;
		}

		public override BindingSet GetBindings() {
			if (bindings == null) {
				CommandDescriptor[] descriptors = new CommandDescriptor[] {
					new CommandDescriptor(OrthogonalControlIds.OrthogonalPerpKey, ResourceStrings6.OrthogonalPerpText(), ToolTipHelper.BindingMode.Default),
					new CommandDescriptor(OrthogonalControlIds.OrthogonalRadKey, ResourceStrings6.OrthogonalRadText(), ToolTipHelper.BindingMode.Default)
				};

				bindings = new BindingSet(GetColumns(), descriptors);
			}

			return bindings;
		}

		internal void ApplyOptions(DataTypeFilter filter) {
			ApplyFieldVisibility(this, filter);
			SetChecked(OrthogonalControlIds.OrthogonalPerpKey, new System.Nullable<bool>(filter.IsTypeAllowed(Zalsatra.Core.BaseTypes.DataType.OrthogonalPerp)));
			SetChecked(OrthogonalControlIds.OrthogonalRadKey, new System.Nullable<bool>(filter.IsTypeAllowed(Zalsatra.Core.BaseTypes.DataType.OrthogonalRad)));
		}

		internal override void OnEvent(BuildNode args) {
			if (args.GetKey() == EventKind.Initialize && GetHost() != null) {
				DataTypeFilter filter = ((object)GetHost() as DataSourceViewModel).GetSelectionModel();
				ApplyOptions(filter);
			}
		}

		internal override bool OnActivate(BuildNode args) {
			if (GetHost() != null) {
				DataTypeFilter filter = ((object)GetHost() as DataSourceViewModel).GetSelectionModel();
				SaveFieldSelections(this, filter);
				filter.SetTypeFlag(Zalsatra.Core.BaseTypes.DataType.OrthogonalPerp, IsChecked(OrthogonalControlIds.OrthogonalPerpKey));
				filter.SetTypeFlag(Zalsatra.Core.BaseTypes.DataType.OrthogonalRad, IsChecked(OrthogonalControlIds.OrthogonalRadKey));
				GetHost().RefreshStatus();
			}

			return true;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		internal System.Delegate CreateHandler(System.Type delegateType, string handler) {
			return System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		internal sealed class OrthogonalControlIds : KeyHolderBase {
			internal static ControlBinding OrthogonalPerpKey = new ControlBinding(DataTypeEditor.ColumnKeys.group, FieldName.OrthogonalPerp);
			internal static ControlBinding OrthogonalRadKey = new ControlBinding(DataTypeEditor.ColumnKeys.group, FieldName.OrthogonalRad);

			public OrthogonalControlIds() {
			}
		}
	}
}

namespace App.Views {
	public sealed class PathSelectWindow : DialogWindowBase, System.Windows.Markup.IComponentConnector {
		private readonly string description;
		private Zalsatra.Core.Io.GPathName selectedPath;
		private bool contentLoaded;
		private readonly string title = CacheDecoder.LookupString(1405725625);

		public PathSelectWindow() {
			InitializeComponent();
		}

		public override string GetTitle() {
			return title;
		}

		public override string GetDescription() {
			return description;
		}

		public override bool OnCommand(int index) {
			string path = AppHelpers.GetRhoKey().Combine(CacheDecoder.LookupString(1405708095)).Combine(CacheDecoder.LookupString(1405725596)).Combine(CacheDecoder.LookupString(1405689037)).Combine(new PathSegment(CacheDecoder.LookupString(1405725584))).ToString();
			SetFieldValue(PathControlIds.PathEdit, path);
			return true;
		}

		public Zalsatra.Core.Io.GPathName GetSelectedPath() {
			return selectedPath;
		}

		public void SetSelectedPath(Zalsatra.Core.Io.GPathName path) {
			selectedPath = path;
			SetFieldValue(PathControlIds.PathEdit, selectedPath.GetFullPath());
		}

		internal override void HandleCommand(BuildNode args) {
			if (args.GetKey() == EventKind.Click) {
				if (args.GetSource() == PathControlIds.BrowseButton) {
					FileOpenTool tool = new FileOpenTool(global::DialogBase.DialogKind.Unknown);
					tool.SetTitle(ResourceStrings.ResourceText081());
					tool.SetMultiselect(false);
					if (tool.ShowOpenDialog(ServiceHolder.GetInstance().GetCodeGroup(), GetSelectedPath())) {
						SetSelectedPath(tool.GetFileName());
					}
				} else if (args.GetSource() == PathControlIds.OpenButton) {
					string text = GetText(PathControlIds.PathEdit, ValueFormatter.ParseOptions.Default, null);
					if (!string.IsNullOrWhiteSpace(text)) {
						PluginRegistry.ProcessFile(new Zalsatra.Core.Io.GPathName(text), Marker.ExportFormat.View);
					}
				}
			}
		}

		internal override bool CanExecute(BuildNode args) {
			SetSelectedPath(new Zalsatra.Core.Io.GPathName(GetText(PathControlIds.PathEdit, ValueFormatter.ParseOptions.Default, null)));
			return true;
		}

		internal override ResultCode FinishEditing(BuildNode args) {
			return ResultCode.Close;
		}

		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		[System.Diagnostics.DebuggerNonUserCode]
		public void InitializeComponent() {
			if (contentLoaded) {
				return;
			}

			contentLoaded = true;
			System.Uri resourceLocator = new System.Uri(CacheDecoder.LookupString(1405725632), System.UriKind.Relative);
			System.Windows.Application.LoadComponent((object)this, resourceLocator);
		}

		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		[System.Diagnostics.DebuggerNonUserCode]
		internal System.Delegate CreateHandler(System.Type delegateType, string handler) {
			return System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
			contentLoaded = true;
		}

		private static class PathControlIds {
			private static readonly ControlGroup Group = new ControlGroup(0);
			public static readonly ControlBinding PathEdit = new ControlBinding(Group, FieldName.Edit1);
			public static readonly ControlBinding BrowseButton = new ControlBinding(Group, FieldName.Button1);
			public static readonly ControlBinding OpenButton = new ControlBinding(Group, FieldName.Button2);
		}
	}
}
