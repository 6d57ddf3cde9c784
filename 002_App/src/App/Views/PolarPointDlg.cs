/*
 * Runs a dialog that computes a polar point from a station, an orientation target and a
 * measurement, then records it. The constructor binds a shared PointMeasurement model and its
 * orientation session to the form's drop targets. ValidateInput, ProcessInput and OnPointAccepted
 * form the input path: validation reads the two reference points and the measurement, processing
 * hands the event to the model, and acceptance draws the result and stores it. ResetMeasurement
 * rebuilds the model whenever the reference points change, and Calculate drives the same path with
 * fixed inputs and storing turned off.
 */
using Zalsatra.Core;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using App.Views;

namespace App.Views
{
    /// <summary>
    /// Polar point dialog
    /// </summary>
    public sealed partial class PolarPointDlg : ViewBase2
    {
        /// <summary>
        /// Set true only after StoreCoordinate succeeds in OnPointAccepted; TryHandleCommand clears
        /// it, and ProcessInput clears it for a Shift event.
        /// </summary>
        private bool pointStored;
        private readonly string moduleName = CacheDecoder.LookupString(1405732010);
        private readonly string description = CacheDecoder.LookupString(1405732020);
        private readonly PointMeasurement measurement = new PointMeasurement();
        /// <summary>
        /// Gates storing in OnPointAccepted; Calculate sets it false around its own ExecuteInput
        /// call and then back to true, so that run draws a result without recording it.
        /// </summary>
        private bool storeResult = true;

        /// <summary>
        /// Shared by every instance through the Tools property; both entries are the block bindings
        /// declared in Commands.
        /// </summary>
        private static readonly BindingSet tools = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(Commands.FirstBlockItem, ResourceStrings6.FirstBlockCaption(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(Commands.SecondBlockItem, ResourceStrings6.SecondBlockCaption(), ToolTipHelper.BindingMode.None)
        });

        public PolarPointDlg()
        {
            InitializeComponent();
            // The same measurement instance is the model for the form, the orientation helper and
            // every later input step.
            SetModel(measurement);
            SetDragDropMode(DragDropHelper.DropKind.Point);
            SetDocument(HostRouter.HostFlags.Dialog);
            // Each hotspot pairs a control group with the kind of dropped data it takes: points
            // for the first, second and station groups, an orientation for the target, and a
            // measurement for the measurement group.
            FieldFormWindow.AttachHotspot(this, new DragDropInfo(Commands.FirstPointId, BindingMode.Point));
            FieldFormWindow.AttachHotspot(this, new DragDropInfo(Commands.SecondPointId, BindingMode.Point));
            FieldFormWindow.AttachHotspot(this, new DragDropInfo(Commands.StationPointId, BindingMode.Point));
            FieldFormWindow.AttachHotspot(this, new DragDropInfo(Commands.TargetPointId, BindingMode.Orientation));
            FieldFormWindow.AttachHotspot(this, new DragDropInfo(Commands.Measurement, BindingMode.Measurement));
            SetResultGroup(Commands.Measurement);
            OrientationHelper.AddOrientation(this, measurement, Commands.StationPointId, Commands.TargetPointId, measurement.Input.Session);
            // The session is parented to the measurement here, and again before each ProcessInput
            // call.
            measurement.Input.Session.SetParent(measurement);
        }

        public override string ModuleName => moduleName;

        public override IValidatable.PageKind ViewKind => IValidatable.PageKind.Polar;

        public override string Description => description;

        public override BindingSet Tools => tools;

        public override bool Calculate(int l)
        {
            // Checks the first and second point groups by id, looks up a station record in the
            // polar data source and loads it into the session, then computes it and refreshes the
            // orientation display.
            AppHelpers.TestPointById(this, 5002L, Commands.FirstPointId);
            AppHelpers.TestPointById(this, 5004L, Commands.SecondPointId);
            KeyBinding2 m = new KeyBinding2();
            DataRequest r = new DataRequest();
            r.SetPointId(new GPntId(5001));
            r.SetAttributes(DataObjectAttributes.Station);
            AppHelpers.FindDataSource(GDataSource.DataContentsTypes.Polar, CacheDecoder.LookupString(1405731035)).FindStationMatches(r);
            // Takes the first match from the station search and fetches its data before it is read
            // into the session.
            GDataSourceCursor t = r.GetResults()[0];
            t.Fetch();
            StationAdjustment.FromCursor(t, m, measurement.Input.Session, CalcOptions.None);
            measurement.Input.Session.Compute();
            OrientationHelper.RefreshOrientation(this, measurement.Input.Session);
            // Fills the horizontal and zenith angles and the point number, then runs the input
            // path once with storing off.
            SetMeasure(Commands.Measurement, FieldId.HzAngle, new GAngle((double)GAngle.FromDms(349.1745)));
            SetMeasure(Commands.Measurement, FieldId.ZAngle, new GAngle((double)GAngle.FromDms(98.4529)));
            SetPrefixAndNum(Commands.Measurement, new GPntId(50));
            storeResult = false;
            ExecuteInput(null);
            storeResult = true;
            // The same two angles are written again after the run.
            SetMeasure(Commands.Measurement, FieldId.HzAngle, new GAngle((double)GAngle.FromDms(349.1745)));
            SetMeasure(Commands.Measurement, FieldId.ZAngle, new GAngle((double)GAngle.FromDms(98.4529)));
            return true;
        }

        /// <summary>
        /// Handles an item only when it arrives in the first or second point group as a GPoint: the
        /// measurement is rebuilt and true is returned; anything else returns false. pointStored is
        /// cleared in every case.
        /// </summary>
        internal override bool TryHandleCommand(IPointData l, ControlGroup m, SessionState r, RowSelectedArgs t = null)
        {
            pointStored = false;
            if (m == Commands.FirstPointId || m == Commands.SecondPointId)
            {
                if (l is GPoint)
                {
                    ResetMeasurement();
                    return true;
                }
            }
            return false;
        }

        public override void Refresh()
        {
            // The button is enabled first and disabled again, with a message, while the session is
            // not yet computed.
            EnableControl(Commands.CalculateButtonItem);
            if (!measurement.Input.Session.GetIsComputed())
            {
                DisableControl(Commands.CalculateButtonItem, global::LocalizedStrings.ResourceString029());
            }
        }

        /// <summary>
        /// Gives the model a fresh PointRecorder reference, then copies the first point into
        /// StartPoint and the second into EndPoint.
        /// </summary>
        private void ResetMeasurement()
        {
            measurement.SetReference(new PointRecorder(measurement));

            BuildNode aduc = new BuildNode(EventKind.Update);
            // A failed read returns early, so BeginMeasurement and SaveData run only when both
            // points were read.
            if (!TryReadPoint(Commands.FirstPointId, measurement.Input.StartPoint, aduc, aduc.GetFlags()))
                return;
            if (!TryReadPoint(Commands.SecondPointId, measurement.Input.EndPoint, aduc, aduc.GetFlags()))
                return;
            measurement.BeginMeasurement();
            measurement.SaveData();
        }

        internal override void OnKeyEvent(BuildNode l)
        {
            switch (l.GetKey())
            {
                case EventKind.ValuesChanged:
                    ResetMeasurement();
                    break;
            }
        }

        /// <summary>
        /// Reads both points into temporaries and rebuilds the model only when needed: when either
        /// stored id is invalid, as before the first reset, or when either stored point differs
        /// from what was just read.
        /// </summary>
        internal override bool ValidateInput(BuildNode l)
        {
            GPoint x = new GPoint(GDataObject.CreationOptions.None);
            GPoint y = new GPoint(GDataObject.CreationOptions.None);

            if (!TryReadPoint(Commands.FirstPointId, x, l, l.GetFlags())) return false;
            if (!TryReadPoint(Commands.SecondPointId, y, l, l.GetFlags())) return false;

            bool t = false;
            if (!GPntId.IsValid(measurement.Input.StartPoint.PntId()) || !GPntId.IsValid(measurement.Input.EndPoint.PntId()))
            {
                t = true;
            }
            else
            {
                t = !GPoint.AreEqual(measurement.Input.StartPoint, x) || !GPoint.AreEqual(measurement.Input.EndPoint, y);
            }

            if (t)
            {
                ResetMeasurement();
            }

            // The measurement group is required, so a missing or unreadable measurement fails
            // validation even when both points were read.
            if (!ReadMeasurement(measurement.Input.Measurement, Commands.Measurement, ComponentBase.ValidationOption.Required, l.GetFlags(), l))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the four point and orientation groups, then clears the drawn measurement geometry
        /// through ResetGraphic.
        /// </summary>
        public override void ResetInput(BuildNode l)
        {
            ClearGroup(Commands.FirstPointId);
            ClearGroup(Commands.SecondPointId);
            ClearGroup(Commands.StationPointId);
            ClearGroup(Commands.TargetPointId);
            ResetGraphic(l);
        }

        internal override void ResetGraphic(BuildNode l)
        {
            ClearGeometry(Commands.Measurement, GPntGeometry.CreationFlags.None);
        }

        internal override bool ProcessInput(BuildNode l)
        {
            if (l.GetModifier() == Modifiers2.Shift)
                pointStored = false;
            measurement.Input.Session.SetParent(measurement);
            return measurement.TryProcess(l);
        }

        internal override void OnPointAccepted(BuildNode l)
        {
            // The result point is shown in the measurement group and drawn before any storing is
            // tried.
            SetPointRecord(Commands.Measurement, measurement.Result.Point);
            measurement.DrawResult();

            if (storeResult)
            {
                if (AppHost.GetMessageHub().StoreCoordinate(measurement.Result.Point, null, measurement, l, null))
                {
                    // A successful store sets a boundary in ChangeJournal and marks the point as
                    // stored.
                    ChangeJournal.MarkBoundary(null);
                    pointStored = true;                
                }
                else
                {
                    // If storing fails and an event is present, it is re-enabled and the report
                    // manager opens on the measurement's reference. With a null event nothing
                    // further happens.
                    if (l != null)
                    {
                        l.SetEnabled(true);
                        ReportManager.ShowReportManagerForSource(measurement.GetReference());
                    }
                }
            }
        }

        public override void OnSelectionComplete(PointRecorder2 l)
        {
            // Applies the options from the finished selection to the model, then runs the input
            // path again with a null event.
            measurement.ApplyOptions(l);
            ExecuteInput(null);
        }

        /// <summary>
        /// The numbered control groups used throughout the dialog. Both block bindings use
        /// FieldId.Block1, each under its own group, while the calculate button belongs to no
        /// group.
        /// </summary>
        internal sealed class Commands : KeyHolderBase
        {
            internal static readonly ControlGroup FirstPointId = new ControlGroup(0);
            internal static readonly ControlGroup SecondPointId = new ControlGroup(1);
            internal static readonly ControlGroup StationPointId = new ControlGroup(2);
            internal static readonly ControlGroup TargetPointId = new ControlGroup(3);
            internal static readonly ControlGroup Measurement = new ControlGroup(4);
            internal static readonly ControlGroup FirstBlock = new ControlGroup(5);
            internal static readonly ControlGroup SecondBlock = new ControlGroup(6);
            internal static readonly ControlBinding FirstBlockItem = new ControlBinding(FirstBlock, FieldId.Block1);
            internal static readonly ControlBinding SecondBlockItem = new ControlBinding(SecondBlock, FieldId.Block1);
            internal static readonly ControlBinding CalculateButtonItem = new ControlBinding(ControlGroup.GetNone(), FieldId.BtnCalculate);
        }
    }
}
