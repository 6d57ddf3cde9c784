using Zalsatra.Core.Data;
using System.Windows;

namespace App.Views
{
	public sealed partial class TraverseTablePage : PageBase
	{
		private DiagramControl diagram;
		private GroupCollection groups;
		private readonly string title = CacheDecoder.LookupString(1405752880);
		private readonly string description = CacheDecoder.LookupString(1405752853);
		private readonly MeasurementGrouper grouper = new MeasurementGrouper();
		private readonly IntValue stationColumn = new IntValue(1);
		private readonly IntValue pointColumn = new IntValue(2);
		private readonly IntValue labelColumn = new IntValue(3);
		private readonly IntValue firstSetColumn = new IntValue(4);
		private readonly RowIndex headerRow = new RowIndex(1);
		private readonly double marginSize = 10;

		public TraverseTablePage() : base()
		{
			InitializeComponent();

			BindSource(ButtonBindings.InputSource, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);
			BindSource(ButtonBindings.OutputSource, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);

			shellWindow.GetShellModel().AddLayer(delegate
			{
				RefreshDiagram();
			});
			RefreshDiagram();
			SetChecked(ButtonBindings.RebuildBinding, true);
		}
		private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[] { new CommandDescriptor(ButtonBindings.CalculateBinding, ResourceStrings6.CalculateToolTip(), ToolTipHelper.BindingMode.No), new CommandDescriptor(ButtonBindings.MergeBinding, ResourceStrings6.MergeToolTip(), ToolTipHelper.BindingMode.No), new CommandDescriptor(ButtonBindings.RebuildBinding, ResourceStrings6.RebuildToolTip(), ToolTipHelper.BindingMode.No), new CommandDescriptor(ButtonBindings.SaveBinding, ResourceStrings6.SaveToolTip(), ToolTipHelper.BindingMode.No), new CommandDescriptor(ButtonBindings.ExportBinding, ResourceStrings6.ExportToolTip(), ToolTipHelper.BindingMode.No) }).With(ButtonBindings.InputSource, ResourceStrings6.InputSourceToolTip()).With(ButtonBindings.OutputSource, ResourceStrings6.OutputSourceToolTip());

        [System.Runtime.CompilerServices.SpecialName]
        public override string GetTitle()
		{
			return title;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override string GetDescription()
		{
			return description;
		}

		public override bool RunExport(int mode)
		{
			GetSources().SetSource(0, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405752952)));
			base.Visibility = Visibility.Hidden;
			CalcWorkflow.ConfigureColumn(GetSources()[0], GetTitle() + CacheDecoder.LookupString(1405752919), IValidatable.WindowFlags.WithDate);
			base.Visibility = Visibility.Visible;
			GetSources().SetSource(1, AppHelpers.CreateSourceOfType(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Polar));

			Calculate(new BuildNode());
			ReportManager.ShowReportManagerFor(null).Close();
			base.Focus();
			return true;
		}

        public override void DetachControls()
		{
			AppHelpers.RemoveSource(GetSources()[0]);
			AppHelpers.RemoveSource(GetSources()[1]);
		}

        [System.Runtime.CompilerServices.SpecialName]
        public override BindingSet GetBindings()
		{
			return bindings;
		}

		private void RefreshDiagram()
		{
			diagram = shellWindow.GetShellModel();
			diagram.SetContext(GetFormatter());
			diagram.SetDimensions(new GridCell((IntValue)1, (RowIndex)1));
		}

        public override void ResetInputs(BuildNode node)
		{
			diagram.ResetLayout();

			groups = null;
		}

		public override void ValidateInputs()
		{
			ClearError(ButtonBindings.CalculateBinding);
			ClearError(ButtonBindings.SaveBinding);
			ClearError(ButtonBindings.ExportBinding);

			if (GetSources()[0] == null)
			{
				SetError(ButtonBindings.CalculateBinding, Strings.MissingInputSource());
			}

			if (GetSources()[1] == null)
			{
				SetError(ButtonBindings.SaveBinding, Strings.MissingOutputSource());
			}

			if (groups == null)
			{
				SetError(ButtonBindings.SaveBinding, Strings.NothingCalculated());
				SetError(ButtonBindings.ExportBinding, Strings.NothingCalculated());
			}
		}

		private bool ExportSpreadsheet()
		{
			SaveDialogHandler dialog = new SaveDialogHandler(global::DialogBase.DialogKind.CalculationFile);
			dialog.SetTitle(ResourceStrings.ResourceText077());
			if (!dialog.SaveFile(ServiceHolder.GetInstance()))
			{
				return false;
			}
			Zalsatra.Core.Io.GPathName path = dialog.GetFileName();
			if (!PathUtil.CanCreateFile(path, FileHandle.AccessKind.SaveAs))
			{
				return false;
			}
			if (diagram.CanOpen(path))
			{
				PluginRegistry.ProcessFile(path, Marker.ExportFormat.Open);
				return true;
			}
			return false;
		}

		private void Calculate(BuildNode node)
		{
			BindInputs(node);
			DrawContext context = new DrawContext();
			groups = grouper.CreateAndStore(GetSources()[0], context);
			FillTable(groups);
			ValidateInputs();
		}

		internal override void HandleCommand(BuildNode node)
		{
			if (node.GetKey() == EventKind.ButtonClick)
			{
				if (node.GetSource() == ButtonBindings.CalculateBinding)
				{
					Calculate(node);
					return;
				}
				else if (node.GetSource() == ButtonBindings.SaveBinding)
				{
					SaveResults(GetSources()[1], groups);
					return;
				}
				else if (node.GetSource() == ButtonBindings.ExportBinding)
				{
					ExportSpreadsheet();
					return;
				}
			}
		}

		internal override bool BindInputs(BuildNode node)
		{
			grouper.SetUseSelection(HasSelection());
			grouper.SetMergeEnabled(IsChecked(ButtonBindings.MergeBinding));
			grouper.SetRebuildRequested(IsChecked(ButtonBindings.RebuildBinding));
			return true;
		}

		private void FillSetColumns(ValueFormatter formatter, RowIndex row, GroupCollection collection, StationGroup station, int setIndex)
		{
			IntValue column = firstSetColumn + setIndex * 2;

			foreach (PointMeasurementState point in station.GetCurrentGroup().Items())
			{
				PointMeasurementState state = station.GetGroups()[setIndex].Find(point);
				if (state != null && state.IsFace1And2Known())
				{
					diagram.SetValue(column, row, state.GetFacePoints1().GetMeasurement().GetHzAngle());
					diagram.SetValue(column, row + 1, state.GetFacePoints2().GetMeasurement().GetHzAngle());

					if (collection.GetIsActive())
					{
						if (state.GetResultPoints1().GetMeasurement().HasHzAngle())
						{
							diagram.SetValue(column + 1, row, state.GetResultPoints1().GetMeasurement().GetHzAngle());
						}
					}

					if (state.GetResultPoints2().GetMeasurement().HasHzAngle())
					{
						diagram.SetValue(column + 1, row + 1, state.GetResultPoints2().GetMeasurement().GetHzAngle());

						diagram.SetCellStyle(column + 1, row + 1, CellStyle3.Emphasis);
					}
				}

				row += 2;
			}
		}

		private void SaveResults(Zalsatra.Core.Data.DataSource.GDataSource target, GroupCollection collection)
		{
			if (collection == null)
			{
				return;
			}

			if (target == null)
			{
				return;
			}

			foreach (StationGroup station in collection.GetGroups())
			{
				if (!target.AddObject(station.GetMeasData(), null, Zalsatra.Core.Data.DataSource.GDataSource.SourceKind.PointsOnly, null))
				{
					return;
				}

				for (int index = 0; index < station.GetCurrentGroup().Items().Count; index++)
				{
					PointMeasurementState point = station.GetCurrentGroup().Items()[index];

					if (!(station.GetCurrentGroup().HasSameEndpoints() && index == station.GetCurrentGroup().Items().Count - 1))
					{
						if (!target.AddObject(point.GetResultPoints3().GetMeasurement(), null, Zalsatra.Core.Data.DataSource.GDataSource.SourceKind.PointsOnly, null))
						{
							return;
						}
					}
				}
			}
		}

		private void FillPointHeader(ValueFormatter formatter, RowIndex row, PointMeasurementState point)
		{
			diagram.SetLabel(pointColumn, row, formatter.Format(point.GetPointId(), ValueFormatter.FormatOptions.Standard));
			diagram.SetStyle(pointColumn, row, AlignmentFlags.Center);
			diagram.SetCellStyle(pointColumn, row, CellStyle3.Emphasis);
			diagram.RemoveSpan(new CellRange2(pointColumn, row, pointColumn, row + 1));

			diagram.SetStyle(labelColumn, row, AlignmentFlags.Center);
			diagram.SetLabel(labelColumn, row, CacheDecoder.LookupString(1405646699));

			diagram.SetStyle(labelColumn, row + 1, AlignmentFlags.Center);
			diagram.SetLabel(labelColumn, row + 1, CacheDecoder.LookupString(1405752743));
		}

		private void FillResultColumn(ValueFormatter formatter, RowIndex row, StationGroup station, GroupCollection collection)
		{
			IntValue column = firstSetColumn + collection.GetMaxGroupSize() * 2;

			foreach (PointMeasurementState point in station.GetCurrentGroup().Items())
			{
				if (point.GetResultPoints3().GetMeasurement().HasHzAngle())
				{
					diagram.SetValue(column, row + 1, point.GetResultPoints3().GetMeasurement().GetHzAngle());
					diagram.SetCellStyle(column, row + 1, CellStyle3.Emphasis);
				}

				row += 2;
			}
		}

		private void FillHeader(int setCount, int lastRow)
		{
			RowIndex row = headerRow;
			{
				diagram.SetCellStyle(stationColumn, row, CellStyle3.Emphasis);
				diagram.SetStyle(stationColumn, row, AlignmentFlags.Center);
				diagram.SetLabel(stationColumn, row, ResourceStrings8.StationCaption());
				diagram.RemoveSpan(new CellRange2(stationColumn, row, stationColumn, row + 1));

				diagram.SetCellStyle(pointColumn, row, CellStyle3.Emphasis);
				diagram.SetStyle(pointColumn, row, AlignmentFlags.Center);
				diagram.SetLabel(pointColumn, row, ResourceStrings8.PointCaption());
				diagram.RemoveSpan(new CellRange2(pointColumn, row, pointColumn, row + 1));

				int set = 0;
				IntValue column = firstSetColumn;
				for (; set < setCount; set++)
				{
					column = firstSetColumn + set * 2;

					diagram.SetCellStyle(column, row, CellStyle3.Emphasis);
					diagram.SetStyle(column, row, AlignmentFlags.Center);
					diagram.SetLabel(column, row, string.Format(ResourceStrings8.SetCaptionFormat(), set + 1));
					diagram.RemoveSpan(new CellRange2(column, row, column, row + 1));

					diagram.SetCellStyle(column + 1, row, CellStyle3.Emphasis);
					diagram.SetStyle(column + 1, row, AlignmentFlags.Center);
					diagram.SetLabel(column + 1, row, ResourceStrings8.DirectionCaption());

					diagram.SetCellStyle(column + 1, row + 1, CellStyle3.Emphasis);
					diagram.SetStyle(column + 1, row + 1, AlignmentFlags.Center);
					diagram.SetLabel(column + 1, row + 1, ResourceStrings8.ReducedCaption());

					diagram.AddCaption(new CellRange2(column + 1, row, column + 1, (RowIndex)lastRow),
						Side.Right, CellBorderStyle2.SS_BORDERSTYLE_FINE_SOLID);
				}

				IntValue resultColumn = firstSetColumn + setCount * 2;

				diagram.SetCellStyle(resultColumn, row + 1, CellStyle3.Emphasis);
				diagram.SetStyle(resultColumn, row + 1, AlignmentFlags.Center);
				diagram.SetLabel(resultColumn, row + 1, ResourceStrings8.MeanCaption());

				IntValue endColumn;
				diagram.AddCaption(new CellRange2(stationColumn, row + 1, endColumn = resultColumn, row + 1), Side.Bottom, CellBorderStyle2.SS_BORDERSTYLE_THICK);
				diagram.AddCaption(new CellRange2(stationColumn, row, stationColumn, (RowIndex)lastRow), Side.Right, CellBorderStyle2.SS_BORDERSTYLE_FINE_SOLID);
				diagram.AddCaption(new CellRange2(pointColumn, row, pointColumn, (RowIndex)lastRow), Side.Right, CellBorderStyle2.SS_BORDERSTYLE_FINE_SOLID);
				diagram.AddCaption(new CellRange2(labelColumn, row, labelColumn, (RowIndex)lastRow), Side.Right, CellBorderStyle2.SS_BORDERSTYLE_FINE_SOLID);
			}
		}

		private void FillTable(GroupCollection collection)
		{
			if (collection == null)
			{
				return;
			}

			DiagramControl control = shellWindow.GetShellModel();
			control.ResetLayout();

			if (!(collection.GetGroups().Count >= 1))
			{
				return;
			}

			ValueFormatter formatter = GetFormatter();

			RowIndex row = headerRow + 2;

			int setIndex;

			int setCount = collection.GetMaxGroupSize();

			control.SetColumnWidth((IntValue)0, marginSize);
			control.SetMeasure((RowIndex)0, marginSize);

			control.SetColumnWidth(labelColumn, 12);

			foreach (StationGroup station in collection.GetGroups())
			{
				control.SetLabel(stationColumn, row, formatter.Format(station.GetStationId(), ValueFormatter.FormatOptions.Standard));
				control.SetCellStyle(stationColumn, row, CellStyle3.Emphasis);
				control.SetStyle(stationColumn, row, AlignmentFlags.Center);

				control.AddCaption(new CellRange2(stationColumn, row, firstSetColumn + setCount * 2, row),
					Side.Top, CellBorderStyle2.SS_BORDERSTYLE_THICK);

				RowIndex pointRow = row;

				foreach (PointMeasurementState point in station.GetCurrentGroup().Items())
				{
					FillPointHeader(formatter, pointRow, point);

					pointRow += 2;

					for (setIndex = 0; setIndex < station.GetGroups().Count; setIndex++)
					{
						FillSetColumns(formatter, row, collection, station, setIndex);
					}
				}

				FillResultColumn(formatter, row, station, collection);
				control.RemoveSpan(new CellRange2(stationColumn, row, stationColumn, row + station.GetCurrentGroup().Items().Count * 2 - 1));

				row += station.GetCurrentGroup().Items().Count * 2;
			}

			{
				IntValue lastColumn = firstSetColumn + setCount * 2;
				RowIndex lastRow = row - 1;

				control.SetDimensions(new GridCell(lastColumn + 2, lastRow + 2));

				control.SetColumnWidth(lastColumn + 1, marginSize);
				control.SetMeasure(lastRow + 1, marginSize);

				FillHeader(setCount, (int)lastRow);

				control.AddCaption(new CellRange2(stationColumn, headerRow, stationColumn, lastRow), Side.Left, CellBorderStyle2.SS_BORDERSTYLE_THICK);
				control.AddCaption(new CellRange2(stationColumn, headerRow, lastColumn, lastRow), Side.Top, CellBorderStyle2.SS_BORDERSTYLE_THICK);
				control.AddCaption(new CellRange2(lastColumn, headerRow, lastColumn, lastRow), Side.Right, CellBorderStyle2.SS_BORDERSTYLE_THICK);
				control.AddCaption(new CellRange2(stationColumn, lastRow, lastColumn, lastRow), Side.Bottom, CellBorderStyle2.SS_BORDERSTYLE_THICK);
			}
		}

		internal sealed class ButtonBindings : KeyHolderBase
		{
			internal static readonly ControlGroup InputSource = new ControlGroup(0);
			internal static readonly ControlGroup OutputSource = new ControlGroup(1);
			internal static readonly ControlGroup OptionsSource = new ControlGroup(2);
			internal static readonly ControlBinding CalculateBinding = new ControlBinding(InputSource, ControlIds.Button1);
			internal static readonly ControlBinding MergeBinding = new ControlBinding(OptionsSource, ControlIds.Button1);
			internal static readonly ControlBinding RebuildBinding = new ControlBinding(OptionsSource, ControlIds.Button2);
			internal static readonly ControlBinding SaveBinding = new ControlBinding(ControlGroup.GetNone(), ControlIds.BtnSave);
			internal static readonly ControlBinding ExportBinding = new ControlBinding(ControlGroup.GetNone(), ControlIds.BtnExportSpreadsheet);
		}
	}
}
