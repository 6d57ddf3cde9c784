/*
 * Binds a dialog panel to a StationAdjustment. The panel registers as its listener and maps
 * control group 0 to reference A and group 1 to reference B. When constructed with an adjustment,
 * it fills in the station point and instrument height, clears the viewer and shows the
 * adjustment's selection geometry, then sets up orientation. OnStateChanged keeps the viewer in
 * step afterwards: deactivation clears it and activation shows the geometry again.
 */
namespace App.Views
{
    public sealed partial class SignalPanel : EDialogActionBase
    {
        private StationAdjustment mAdjustment;
        private readonly string mResourceKey = CacheDecoder.LookupString(1405738683);

        public SignalPanel()
        {
            InitializeComponent();
            // The station hotspot sits on group 0 and the reference hotspot on group 1, matching
            // references A and B.
            this.AttachHotspot(new DragDropInfo(SignalPanelIds.FirstState, BindingMode.STATION));
            this.AttachHotspot(new DragDropInfo(SignalPanelIds.SecondState, BindingMode.Reference));
        }

        /// <summary>
        /// The parameterless constructor runs first, so the components and both hotspots exist
        /// before the adjustment is wired in.
        /// </summary>
        internal SignalPanel(StationAdjustment adjustment) : this()
        {
            SetAdjustment(adjustment);
            GetAdjustment().SetActive(true);
            GetAdjustment().SetListener(this);
            GetAdjustment().SetReferenceB(SignalPanelIds.SecondState);
            BindViewModel();
            SetPointRecord(SignalPanelIds.FirstState, adjustment.GetStation());
            SetFieldValue(new ControlBinding(SignalPanelIds.FirstState, DialogTextbox.SignalHeight), adjustment.GetInstrumentHeight());
            // The viewer is cleared before the geometry is added, so this panel's geometry is
            // added to an emptied document.
            ViewerCommands.ResetDocument(null);
            ViewerCommands.AddSelectionGeometry(GetAdjustment());
            // The parent is cast with "as", so a parent that is not a DrawingElement reaches
            // AddOrientation as null.
            OrientationHelper.AddOrientation(this, adjustment.GetParent() as DrawingElement, SignalPanelIds.FirstState, SignalPanelIds.SecondState, GetAdjustment());
            OrientationHelper.RefreshOrientation(this, GetAdjustment());
        }

        public override string GetResourceKey()
        {
            return mResourceKey;
        }

        private StationAdjustment GetAdjustment()
        {
            return mAdjustment;
        }

        private void SetAdjustment(StationAdjustment adjustment)
        {
            mAdjustment = adjustment;
        }

        /// <summary>
        /// The adjustment must already be set, because calling through a null adjustment throws a
        /// NullReferenceException.
        /// </summary>
        public void BindViewModel()
        {
            GetAdjustment().SetListener(this);
            GetAdjustment().SetReferenceA(SignalPanelIds.FirstState);
            GetAdjustment().SetReferenceB(SignalPanelIds.SecondState);
        }

        internal override void OnStateChanged(BuildNode node)
        {
            // The two checks are independent, and any other event kind changes nothing.
            if (node.GetKey() == EventKind.Deactivated)
            {
                ViewerCommands.ResetDocument(null);
            }
            if (node.GetKey() == EventKind.Activated)
            {
                ViewerCommands.AddSelectionGeometry(GetAdjustment());
            }
        }

        internal override ResultCode GetPanelType(BuildNode node)
        {
            return ResultCode.Continue;
        }

        internal sealed class SignalPanelIds : KeyHolderBase
        {
            public SignalPanelIds()
            {
            }

            internal static readonly ControlGroup FirstState = new ControlGroup(0);
            internal static readonly ControlGroup SecondState = new ControlGroup(1);
        }
    }
}
