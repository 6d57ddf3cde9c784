/*
 * Settings page for a stake-out station calculation, built around one PointCalculationCommand that
 * every handler reads or writes. The constructor registers a coordinate source, drag-drop
 * hotspots, an output slot and an orientation section, all addressed through the nested
 * MeasurementKeys groups. HandleStep seeds the page in two steps. Step 0 loads a station record
 * for point 5001 and computes the adjustment. Step 1 turns off storing and fills the measure
 * target from point 3. Calculate writes the result to the signal target and, while m_RefFlg is
 * set, stores it through the message hub, with m_InitFlg deciding whether the normalized height is
 * copied back.
 */
using Zalsatra.Core;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace App.Views
{
    /// <summary>
    /// StakeOutStation.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class SettingStakeOutStation : ViewBase2
    {
        /// <summary>
        /// Static, so it is shared by every instance. It is assigned only in step 0 of HandleStep
        /// and read in step 1, so step 1 depends on step 0 having run first.
        /// </summary>
        static GDataSource m_DataSourceXY;
        /// <summary>
        /// While true, Calculate stores results. Step 1 of HandleStep sets it to false, and nothing
        /// here sets it back.
        /// </summary>
        bool m_RefFlg = true;
        /// <summary>
        /// Set to true only after a successful store in Calculate. It is cleared when a measurement
        /// arrives or a Shift-modified event is handled, and while true, Calculate writes the
        /// normalized height back to the measure target.
        /// </summary>
        bool m_InitFlg = false;

        readonly string PageTitle = CacheDecoder.LookupString(1405733529);
        readonly string PageInfo = CacheDecoder.LookupString(1405733608);
        /// <summary>
        /// Returned by GetOrder as this page's position.
        /// </summary>
        readonly int NumOfItem = 2;

        /// <summary>
        /// Holds the input adjustment and the output result that the orientation section,
        /// validation, calculation and button state all share.
        /// </summary>
        readonly PointCalculationCommand settingControl = new PointCalculationCommand();

        public SettingStakeOutStation()
        {
            InitializeComponent();

            InitializeSettingStream(settingControl);

            RegisterSource(MeasurementKeys.CoordsSource, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
            SetMessageContext(AppHost.GetMessageHub().GetContext());
            SetHostFlags(HostRouter.HostFlags.ShowCalculate);
            this.AttachHotspot(new DragDropInfo(MeasurementKeys.SourcePoint, BindingMode.Point));
            this.AttachHotspot(new DragDropInfo(MeasurementKeys.ResultPoint, BindingMode.Point));
            this.AttachHotspot(new DragDropInfo(MeasurementKeys.MeasureTarget, BindingMode.Value));
            AddOutput(MeasurementKeys.SignalTarget);
            // Binds the orientation section to the same adjustment that HandleStep recomputes and
            // refreshes.
            OrientationHelper.AddOrientation(this, settingControl, MeasurementKeys.SourcePoint, MeasurementKeys.ResultPoint, settingControl.Input.Adjustment);
            AddControl(new ControlBinding(MeasurementKeys.MeasureTarget, DataItemID.SignalHeight), LayoutFlags.FullWidth);
        }

        /// <summary>
        /// Contains no commands; it only pairs the coordinate source group with its label.
        /// </summary>
        static readonly BindingSet Bindings = new BindingSet(Array.Empty<CommandDescriptor>()).With(MeasurementKeys.CoordsSource, ResourceStrings6.CoordinateSource());

        public override string GetTitle() => PageTitle;

        public override string GetDescription() => PageInfo;

        public override int GetOrder() => NumOfItem;

        public override bool HandleStep(int index)
        {
            // Any index of 0 or below runs the station setup. Indices above 1 do nothing but still
            // return true.
            if (index <= 0)
            {
                m_DataSourceXY = AppHelpers.FindDataSource(
                    GDataSource.DataContentsTypes.Polar, CacheDecoder.LookupString(1405731035));

                // Tests point 5001 against the source point group before the same id is used for
                // the station lookup below.
                AppHelpers.TestPointById(this, 5001L, MeasurementKeys.SourcePoint);
                DataRequest point = new DataRequest();
                point.SetPointId(new GPntId(5001));
                point.SetAttributes(DataObjectAttributes.Station);

                m_DataSourceXY.FindStationMatches(point);
                // Takes the first match and opens it before FromCursor reads it into the
                // adjustment.
                GDataSourceCursor record = point.GetResults()[0];
                record.Open();

                KeyBinding2 Value = new KeyBinding2();
                StationAdjustment.FromCursor(record, Value, settingControl.Input.Adjustment, CalcOptions.Default);
                // Computing here makes GetIsComputed true, which is what lets UpdateButtonState
                // keep the calculate button enabled.
                settingControl.Input.Adjustment.Compute();

                OrientationHelper.RefreshOrientation(this, settingControl.Input.Adjustment);
            }
            else if (index == 1)
            {
                m_RefFlg = false;
                SetCurrentItem(ControlGroup.Empty(), 1);

                DataRequest tmpGDatasource = new DataRequest();
                tmpGDatasource.SetPointId(new GPntId(3));
                tmpGDatasource.SetAttributes(DataObjectAttributes.None);
                m_DataSourceXY.FindStationMatches(tmpGDatasource);

                // The measurement data of the first match for point 3 becomes the measure target's
                // value.
                GMeasData mdat = tmpGDatasource.GetResults()[0].GetMeasData();

                SetDataToItem(MeasurementKeys.MeasureTarget, mdat);
                SetValues(null);
            }
            return true;
        }

        public override BindingSet GetBindings() => Bindings;

        private GDataSource GetDataSource() => GetDataSources()[0];

        internal override bool OnMeasurementReceived(IPointData data, ControlGroup group, SessionState session, RowSelectedArgs selection = null)
        {
            // Clearing this means a later Calculate only writes the height back if its own store
            // succeeds. Only GMeasData input triggers SetValues.
            m_InitFlg = false;
            if (data is GMeasData)
            {
                SetValues(selection);
            }

            return true;
        }

        public override void UpdateButtonState()
        {
            // Enables the button first and then disables it with a message when the adjustment is
            // not computed, so the button re-enables once computation happens.
            EnableItem(MeasurementKeys.CalculateButtonItem);
            if (!settingControl.Input.Adjustment.GetIsComputed())
            {
                DisableItem(MeasurementKeys.CalculateButtonItem, global::LocalizedStrings.ResourceString029());
            }
        }

        internal override void HandleCommand(BuildNode command)
        {
            if (command.GetKey() == EventKind.Opened)
            {
                // The recorder must be set before GetReference is used to begin recording, and the
                // adjustment is re-parented to the command before ResetState.
                settingControl.SetReference(new PointRecorder(settingControl));
                settingControl.Input.Adjustment.SetParent(settingControl);
                settingControl.ResetState();
                settingControl.GetReference().BeginRecord(LocalizedStrings4.LocalizedText162);
                return;
            }
            if (command.GetKey() == EventKind.Shown)
            {
                // Precision is applied to the result point before the input is highlighted and the
                // command is marked uninitialized.
                HighlightPrecision();
                settingControl.HighlightInput();
                settingControl.SetInitialized(false);
                return;
            }
            if (command.GetKey() == EventKind.ItemChanged)
            {
                // Editing either control value invalidates the command's initialization, so the
                // next run starts from fresh inputs.
                if (command.GetSource() == MeasurementKeys.Control1Item || command.GetSource() == MeasurementKeys.Control2Item)
                {
                    settingControl.SetInitialized(false);
                }
            }
        }

        internal override bool CheckInputs(BuildNode command)
        {
            // Both control values are copied into the input before validation. The height is
            // required and may be entered in any unit.
            settingControl.Input.SetControl1(GetItemValue(MeasurementKeys.Control1Item));
            settingControl.Input.SetControl2(GetItemValue(MeasurementKeys.Control2Item));
            if (!ValidateItem(settingControl.Input.Height, MeasurementKeys.MeasureTarget, ComponentBase.ValidationOption.Required, ValueFormatter.ParseOptions.AllUnits, command))
            {
                return false;
            }
            return true;
        }

        public override void ClearInputs(BuildNode command)
        {
            ClearItem(MeasurementKeys.SourcePoint);
            ClearItem(MeasurementKeys.ResultPoint);
            ClearItem(MeasurementKeys.MeasureTarget);
            ClearItem(MeasurementKeys.SignalTarget);
            // Returns focus to group 0, which is the same index as the source point group.
            SetCurrentItem(MeasurementKeys.DefaultTarget, 0);
        }

        internal override void RefreshOutput(BuildNode command)
        {
            ClearItem(MeasurementKeys.SignalTarget);
        }

        internal override bool TryHandleEvent(BuildNode command)
        {
            // A Shift-modified event clears m_InitFlg before the command handles the event.
            if (command.GetModifier() == Modifiers2.Shift)
            {
                m_InitFlg = false;
            }
            return settingControl.TryProcess(command);
        }

        internal override void Calculate(BuildNode command)
        {
            // The signal target is updated even when storing is turned off.
            SetItemPoint(MeasurementKeys.SignalTarget, settingControl.Output.Result);
            settingControl.DrawResult();
            if (m_RefFlg)
            {
                if (settingControl.Output.HasResult())
                {
                    // A successful store marks a journal boundary. A failure with a command
                    // present re-enables that command and discards the recording.
                    if (AppHost.GetMessageHub().StoreMeasurement(GetDataSource(), settingControl.Output.Result, null, settingControl, command, null))
                    {
                        ChangeJournal.MarkBoundary(null);
                        m_InitFlg = true;
                    }
                    else if (command != null)
                    {
                        command.SetEnabled(true);
                        RecordHelper.Discard(settingControl.GetReference());
                    }
                }
                if (m_InitFlg)
                {
                    // Applies when this call stored successfully, or when an earlier store left
                    // the flag set. The normalized height is saved back into the result before it
                    // is shown.
                    settingControl.Output.Result.SetHeight(settingControl.Output.Result.GetHeight().Normalized());
                    SetItemValue(MeasurementKeys.MeasureTarget, settingControl.Output.Result.GetHeight());
                }
            }
            // Re-applies the numeric format to the measure target on every calculation, whichever
            // branch ran.
            SetItemFormat(MeasurementKeys.MeasureTarget, DataItemID.Num, true);
        }

        private void HighlightPrecision()
        {
            // Combines the adjustment precision, normalizes it, and keeps the worse of that and
            // the station's own precision. It is applied to the result point only when it is a
            // digit precision.
            GPntPrec precision = settingControl.Input.Adjustment.GetCombinedPrecision();
            precision = AppHost.GetMeasurementConverter().NormalizePrecision(precision);
            precision = ValidationRules.WorstPrecision(precision, settingControl.Input.Adjustment.GetStation().GetPrecision());
            if (precision.IsPrecisionDigit())
            {
                SetItemPrecision(MeasurementKeys.ResultPoint, precision);
            }
        }

        public override void ApplyOptions(ColumnBinding column)
        {
            OrientationHelper.SortByColumn(this, settingControl.Input.Adjustment, column);
        }

        public override void ApplyValue(PointRecorder2 recorder)
        {
            // After the command takes the recorder's selection, values are refreshed with no row
            // selection.
            settingControl.ApplySelection(recorder);
            SetValues(null);
        }

        /// <summary>
        /// Group indices map items to controls. DefaultTarget and SourcePoint share 0, and
        /// CoordsSource and ControlSource share 4, so the control items live in the coordinate
        /// source group.
        /// </summary>
        internal sealed class MeasurementKeys : KeyHolderBase
        {
            internal static readonly ControlGroup DefaultTarget = new ControlGroup(0);
            internal static readonly ControlGroup SourcePoint = new ControlGroup(0);
            internal static readonly ControlGroup ResultPoint = new ControlGroup(1);
            internal static readonly ControlGroup MeasureTarget = new ControlGroup(2);
            internal static readonly ControlGroup SignalTarget = new ControlGroup(3);
            internal static readonly ControlGroup CoordsSource = new ControlGroup(4);
            internal static readonly ControlGroup ControlSource = new ControlGroup(4);
            internal static readonly ControlGroup ButtonSource = new ControlGroup(20);
            internal static readonly ControlBinding Control1Item = new ControlBinding(ControlSource, DataItemID.Control1);
            internal static readonly ControlBinding Control2Item = new ControlBinding(ControlSource, DataItemID.Control2);
            internal static readonly ControlBinding CalculateButtonItem = new ControlBinding(ButtonSource, DataItemID.BtnCalculate);
        }
    }
}
