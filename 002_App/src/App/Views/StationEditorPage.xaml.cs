/*
 * Edits the station for an adjustment run. All handlers share one AdjustmentTool and the
 * StationAdjustment in its context. The constructor wires that model, the orientation fields and
 * the transform-mode combo, whose starting choice comes from user settings. Clicks, value changes,
 * combo selections and refreshes call UpdateView. Apply reads the point id and height into the
 * station, then gives any solver built from it to the active tool. ProcessInput sets the
 * calculation flags from the mode and the panel option, runs the tool and writes a report on
 * success. OnViewChanged pushes the result point back into the fields and shows the panel option
 * only when the outcome asks for it.
 */
using System;
using System.Linq;
using System.Windows;
using Zalsatra.Core;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using System.Windows.Controls;


namespace App.Views
{
  public sealed partial class StationEditorPage : EditorWindowBase
  {
    /// <summary>
    /// Every handler reads and writes this model's context adjustment, which holds the station, the
    /// instrument height and the observations.
    /// </summary>
    internal readonly AdjustmentTool controller = new AdjustmentTool();
    /// <summary>
    /// SetMode assigns this field, and it also lays out the buttons. ResetFields and ProcessInput
    /// branch on the value.
    /// </summary>
    private StationEditorPage.ImportMode mode;
    private readonly string title = ResourceLookup.LookupString(1405730956);
    private readonly string description = ResourceLookup.LookupString(1405730946);

    public StationEditorPage()
    {
      this.InitializeComponent();
      // The page opens in coordinates mode: Clear and Report are visible and OK is collapsed.
      this.SetMode(StationEditorPage.ImportMode.Import_Coords);
      this.SetModel(this.controller);
      // SetOptions replaces the options with ShowStation alone. The OR a few lines down then adds
      // Orientation, so both flags end up set.
      this.controller.GetContext2().GetAdjustment().SetOptions(StationAdjustment.FeatureFlag.ShowStation);
      this.AttachHotspot(new ColumnLink(ElementKeys.RootGroup, BindingMode.DataSource));
      this.DetachHotspot(ElementKeys.PointGroup);
      StationAdjustment adjustment = this.controller.GetContext2().GetAdjustment();
      adjustment.SetOptions(adjustment.GetOptions() | StationAdjustment.FeatureFlag.Orientation);
      OrientationHelper.AddOrientation(this, this.controller, ElementKeys.PointGroup, ElementKeys.RootGroup, this.controller.GetContext2().GetAdjustment());
      // The order in which items are added fixes the index mapping: 0 is identity, 1 is similarity
      // and 2 is least squares. The switch below and ApplyTransformMode both rely on it, so all
      // three must stay aligned.
      this.AddComboItem(ElementKeys.TransformModeControl, LocalizedStrings4.LocalizedText048());
      this.AddComboItem(ElementKeys.TransformModeControl, LocalizedStrings4.LocalizedText049());
      this.AddComboItem(ElementKeys.TransformModeControl, LocalizedStrings4.LocalizedText047());
      // If the saved mode is none of the three, it is only logged, and this code selects no combo
      // item.
      switch (AppHost.GetUserSettings().GetAdjustmentSettings().TransformMode)
      {
        case AdjustmentTool.AdjustmentMode.Xform_Identity:
          this.SetSelectedIndex(ElementKeys.TransformModeControl, 0);
          break;
        case AdjustmentTool.AdjustmentMode.Xform_Similarity:
          this.SetSelectedIndex(ElementKeys.TransformModeControl, 1);
          break;
        case AdjustmentTool.AdjustmentMode.LSAdjustment:
          this.SetSelectedIndex(ElementKeys.TransformModeControl, 2);
          break;
        default:
          Logger.Log(ResourceLookup.LookupString(1405731049));
          break;
      }
      // The panel option stays hidden until OnViewChanged sees the ShowOption outcome bit.
      this.SetVisibility(ElementKeys.PanelControl, Visibility.Collapsed);
    }

    /// <summary>
    /// One static set is shared by every instance. It pairs the combo, the panel option and the
    /// Apply button with their tooltips, and GetBindings returns it.
    /// </summary>
    private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[3]
    {
      new CommandDescriptor(ElementKeys.TransformModeControl, Catalog.TransformModeTooltip(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(ElementKeys.PanelControl, Catalog.OptionTooltip(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(ElementKeys.ApplyButton, Catalog.ApplyTooltip(), ToolTipHelper.BindingMode.Default)
    });

    public override string GetTitle()
    {
      return this.title;
    }

    public override PageOptions.PageFlags GetCategory()
    {
      return PageOptions.PageFlags.Layout_Cancel;
    }

    public override string GetDescription()
    {
      return this.description;
    }

    public override bool CreateStation(int index)
    {
      AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Normal);
      // Searches the Polar data source for a station record with point number 5001. The first
      // match fills the adjustment through FromCursor.
      GDataSource dataSource = AppHelpers.FindDataSource(GDataSource.DataContentsTypes.Polar, ResourceLookup.LookupString(1405731035));
      DataRequest stationQuery = new DataRequest();
      stationQuery.SetPointId(new GPntId(5001));
      stationQuery.SetAttributes(DataObjectAttributes.Station);
      DataRequest query = stationQuery;
      dataSource.FindStationMatches(query);
      KeyBinding2 binding = new KeyBinding2();
      StationAdjustment.FromCursor(query.GetResults()[0], binding, this.controller.GetContext2().GetAdjustment(), CalcOptions.None);
      // Among the loaded observations, the one targeting point number 5004 has its text hidden and
      // the one targeting 29 has its graph hidden. First throws if no such observation exists.
      this.controller.GetContext2().GetAdjustment().Observations.Where<MeasureErrorState>(y => y.GetMeasData().GetTarget().GetPointId().GetNumber().GetValue() == 5004).First<MeasureErrorState>().TextVisible = false;
      this.controller.GetContext2().GetAdjustment().Observations.Where<MeasureErrorState>(y => y.GetMeasData().GetTarget().GetPointId().GetNumber().GetValue() == 29).First<MeasureErrorState>().GraphVisible = false;
      // After the adjustment is filled, its station and instrument height are copied into the
      // point fields, and then the view is refreshed.
      this.SetPointRecord(ElementKeys.PointGroup, this.controller.GetContext2().GetAdjustment().GetStation());
      this.SetFieldValue(new ControlBinding(ElementKeys.PointGroup, FieldId.SignalHeight), this.controller.GetContext2().GetAdjustment().GetInstrumentHeight());
      this.UpdateView(null);
      return true;
    }

    public override BindingSet GetBindings()
    {
      return StationEditorPage.bindings;
    }

    /// <summary>
    /// How the page's footer buttons answer the keyboard (SetButtonLayout).
    /// </summary>
    public enum ButtonLayout
    {
      Default
    }

    /// <summary>
    /// Default: the OK button is the dialog's default button, so Enter confirms.
    /// </summary>
    private void SetButtonLayout(ButtonLayout layout)
    {
      // If no element matches the key and scope, or it is not a Button, nothing changes.
      Button ok = DialogHelper.FindElementByGroup(this, ElementKeys.OkButton.Key(), ElementKeys.OkButton.Scope()) as Button;
      if (ok != null)
        ok.IsDefault = layout == ButtonLayout.Default;
    }

    public StationEditorPage.ImportMode GetMode()
    {
      return this.mode;
    }

    public void SetMode(StationEditorPage.ImportMode value)
    {
      this.mode = value;
      // The two checks are independent. Distances runs the first block and then returns at the
      // second check. Adjustment skips both, so the buttons keep whatever visibility they already
      // had.
      if (this.mode == StationEditorPage.ImportMode.Import_Distances)
      {
        this.SetButtonLayout(ButtonLayout.Default);
        this.SetVisibility(ElementKeys.OkButton, Visibility.Visible);
        this.SetVisibility(ElementKeys.ClearButton, Visibility.Collapsed);
        this.SetVisibility(ElementKeys.ReportButton, Visibility.Collapsed);
      }
      if (this.mode != StationEditorPage.ImportMode.Import_Coords)
        return;
      this.SetVisibility(ElementKeys.OkButton, Visibility.Collapsed);
      this.SetVisibility(ElementKeys.ClearButton, Visibility.Visible);
      this.SetVisibility(ElementKeys.ReportButton, Visibility.Visible);
    }

    public void AttachHandlers()
    {
      // Registers this page as the adjustment's listener and gives it the point and root column
      // slots.
      StationAdjustment adjustment = this.controller.GetContext2().GetAdjustment();
      adjustment.SetListener(this);
      adjustment.SetReferenceA(ElementKeys.PointGroup);
      adjustment.SetReferenceB(ElementKeys.RootGroup);
    }

    public void SetStationHeight(GPntId pointId, GHeight height)
    {
      // Writes only into the point fields. The adjustment sees these values when TryApplyPoint
      // reads them back.
      this.SetPrefixAndNum(ElementKeys.PointGroup, pointId);
      this.SetFieldValue(new ControlBinding(ElementKeys.PointGroup, FieldId.SignalHeight), height);
    }

    internal override bool OnMeasurementChecked(IPointData data, ColumnSlot slot, SessionState state, RowSelectedArgs args = null)
    {
      // Only measurement data triggers a refresh, but the method returns true for any data.
      if (data is GMeasData)
        this.UpdateView(null);
      return true;
    }

    internal override void OnInputEvent(CommandArgs args)
    {
      if (args.GetKey() == CommandId.Click)
      {
        if (args.GetSource() == ElementKeys.PanelControl)
          this.UpdateView(null);
        // Apply first copies the point id and height into the station. If the id cannot be parsed,
        // the handler returns before any solver is built.
        if (args.GetSource() == ElementKeys.ApplyButton)
        {
          if (!this.TryApplyPoint(args))
            return;
          AdjustmentRunner2 runner = this.controller.BuildSolver(this.controller.GetContext2().GetAdjustment());
          // BuildSolver can return null, and in that case nothing is passed to the active tool.
          if (runner != null)
            AppHost.GetActiveTool().Matches(runner);
        }
      }
      if (args.GetKey() == CommandId.ValueChanged)
        this.UpdateView(null);
      if (args.GetKey() == CommandId.SelectionChanged && args.GetSource() == ElementKeys.TransformModeControl)
        this.UpdateView(null);
      if (args.GetKey() != CommandId.Refresh)
        return;
      this.UpdateView(null);
    }

    internal bool TryApplyPoint(CommandArgs args)
    {
      GPntId pointId;
      // The point id is required. A parse failure returns false and leaves the station's id and
      // height as they were.
      if (!this.TryGetFullPointId(ElementKeys.PointGroup, out pointId, args, ValueFormatter.ParseOptions.Required))
        return false;
      this.controller.GetContext2().GetAdjustment().GetStation().SetPntId(pointId);
      GHeight height;
      this.TryReadHeight(ElementKeys.PointGroup, FieldId.SignalHeight, out height, null, ValueFormatter.ParseOptions.Required);
      this.controller.GetContext2().GetAdjustment().SetInstrumentHeight(height);
      return true;
    }

    internal override bool ApplyTransformMode(CommandArgs args)
    {
      // Uses the same index order as the combo items added in the constructor. Any other index is
      // logged and returns false without touching the mode or the station.
      switch (this.GetSelectedIndex(ElementKeys.TransformModeControl))
      {
        case 0:
          this.controller.GetContext2().SetMode(AdjustmentTool.AdjustmentMode.Xform_Identity);
          break;
        case 1:
          this.controller.GetContext2().SetMode(AdjustmentTool.AdjustmentMode.Xform_Similarity);
          break;
        case 2:
          this.controller.GetContext2().SetMode(AdjustmentTool.AdjustmentMode.LSAdjustment);
          break;
        default:
          Logger.Log(ResourceLookup.LookupString(1405730863));
          return false;
      }
      // The mode is already set at this point, so it stays changed even if TryApplyPoint then
      // fails.
      return this.TryApplyPoint(args);
    }

    public override void ResetFields(CommandArgs args)
    {
      // Distances mode keeps its fields. Every other mode clears both the root and point groups.
      if (this.GetMode() == StationEditorPage.ImportMode.Import_Distances)
        return;
      this.ClearGroup(ElementKeys.RootGroup);
      this.ClearGroup(ElementKeys.PointGroup);
    }

    internal override void RefreshCoordinates(CommandArgs args)
    {
      // Clears only the X, Y and Z fields; the point id and the signal height stay in place.
      this.ClearField(ElementKeys.PointGroup, FieldId.X);
      this.ClearField(ElementKeys.PointGroup, FieldId.Y);
      this.ClearField(ElementKeys.PointGroup, FieldId.Z);
    }

    internal override bool ProcessInput(CommandArgs args)
    {
      ViewerCommands.ResetDocument(null);
      // Resets the viewer document and deactivates the adjustment before the run. Example:
      // coordinates mode with the panel checked gives Planar | PreferSecondSolution, while
      // distances mode keeps the tool's existing flags and adds PreferSecondSolution.
      this.controller.GetContext2().GetAdjustment().SetActive(false);
      // Coordinates mode replaces the flags; the checked panel option then adds
      // PreferSecondSolution on top of them.
      if (this.GetMode() == StationEditorPage.ImportMode.Import_Coords)
        this.controller.SetFlags(CalcOptions.Planar);
      if (this.IsChecked(ElementKeys.PanelControl))
      {
        AdjustmentTool tool = this.controller;
        tool.SetFlags(tool.GetFlags2() | CalcOptions.PreferSecondSolution);
      }
      bool flag = this.controller.TryProcess(args);
      // A report is written only when processing succeeded and the tool is enabled. The
      // orientation fields are refreshed either way.
      if (flag && this.controller.IsEnabled())
        this.controller.GetContext2().GetAdjustment().WriteReport();
      OrientationHelper.RefreshOrientation(this, this.controller.GetContext2().GetAdjustment());
      return flag;
    }

    internal override void OnViewChanged(CommandArgs args)
    {
      this.SetPointRecord(ElementKeys.PointGroup, this.controller.GetResult().GetPoint());
      OrientationHelper.RefreshOrientation(this, this.controller.GetContext2().GetAdjustment());
      // The panel option is visible exactly when the outcome has the ShowOption bit, and collapsed
      // otherwise.
      if ((this.controller.GetResult().GetOutcome() & AdjustmentTool.AdjustmentOutcome.ShowOption) != 0)
        this.SetVisibility(ElementKeys.PanelControl, Visibility.Visible);
      else
        this.SetVisibility(ElementKeys.PanelControl, Visibility.Collapsed);
    }

    public override void ApplySettings(CommandArgs2 args)
    {
      // Forwards the settings message to the tool and then refreshes the view.
      this.controller.ApplyMessage(args);
      this.UpdateView(null);
    }

    internal override ResultCode GetHitTestMode(CommandArgs args)
    {
      return ResultCode.TestAndOpenLayout;
    }

    /// <summary>
    /// What the page takes in: station coordinates (Clear and Report shown) or distances (OK
    /// shown); SetMode lays out the buttons for them. Adjustment (LevelingCommand) keeps the
    /// layout.
    /// </summary>
    public enum ImportMode
    {
      Import_Coords,
      Import_Distances,
      Adjustment
    }

    /// <summary>
    /// Column slots 0, 1, 2 and 20 group the controls. Each binding pairs a group with a field, so
    /// TransformModeControl and PanelControl share Control1 but remain distinct through their
    /// groups.
    /// </summary>
    internal sealed class ElementKeys : ControlBindingBase
    {
      internal static readonly ColumnSlot RootGroup = new ColumnSlot(0);
      internal static readonly ColumnSlot OptionsGroup = new ColumnSlot(2);
      internal static readonly ColumnSlot PointGroup = new ColumnSlot(1);
      internal static readonly ColumnSlot ButtonGroup = new ColumnSlot(20);
      internal static readonly ControlBinding TransformModeControl = new ControlBinding(ElementKeys.OptionsGroup, FieldId.Control1);
      internal static readonly ControlBinding PanelControl = new ControlBinding(ElementKeys.PointGroup, FieldId.Control1);
      internal static readonly ControlBinding OkButton = new ControlBinding(ElementKeys.ButtonGroup, FieldId.BtnOk);
      internal static readonly ControlBinding ClearButton = new ControlBinding(ElementKeys.ButtonGroup, FieldId.BtnClearDialog);
      internal static readonly ControlBinding ReportButton = new ControlBinding(ElementKeys.ButtonGroup, FieldId.BtnShowReport);
      internal static readonly ControlBinding ApplyButton = new ControlBinding(ElementKeys.OptionsGroup, FieldId.Button1);

      public ElementKeys()
      {
      }
    }
  }
}
