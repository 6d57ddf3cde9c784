/*
 * Shows a plane equation's three normal components and offset in four edit boxes that share one
 * control group. A caller passes the plane to SetSourceModel, which stores it and refreshes the
 * boxes at once; GetSourceModel hands back that same stored reference.
 */
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    public sealed partial class ChannelPanel : EDialogActionBase
    {
        private readonly string mTitleKey;
        private PlaneFitter.PlaneEquation mPlane;
        private readonly string mResourceKey = CacheDecoder.LookupString(1405724957);

        public ChannelPanel()
        {
            InitializeComponent();
        }

        public override string GetResourceKey()
        {
            return mResourceKey;
        }

        public override string GetTitleKey()
        {
            return mTitleKey;
        }

        public override bool IsValidIndex(int index)
        {
            // Every index is accepted, whatever its value.
            return true;
        }

        internal PlaneFitter.PlaneEquation GetSourceModel()
        {
            return mPlane;
        }

        internal void SetSourceModel(PlaneFitter.PlaneEquation plane)
        {
            mPlane = plane;
            // Refreshing here keeps the boxes in step with the model on every set, so callers
            // never need to refresh separately.
            UpdateFields();
        }

        private void UpdateFields()
        {
            // With no plane set, nothing is written and the boxes keep whatever they showed
            // before.
            if (GetSourceModel() != null)
            {
                // The normal components are passed 10 as the last argument and the offset is
                // passed 5, so the offset is formatted differently from the normals.
                SetNumber(ChannelPanelIds.FirstEditItem, new GNumericItem(GetSourceModel().NormalX), 10);
                SetNumber(ChannelPanelIds.SecondEditItem, new GNumericItem(GetSourceModel().NormalY), 10);
                SetNumber(ChannelPanelIds.ThirdEditItem, new GNumericItem(GetSourceModel().NormalZ), 10);
                SetNumber(ChannelPanelIds.FourthEditItem, new GNumericItem(GetSourceModel().Offset), 5);
            }
        }

        internal override ResultCode GetPanelType(BuildNode node)
        {
            // The same result comes back for any node, so the node is never inspected.
            return ResultCode.Continue;
        }

        internal sealed class ChannelPanelIds : KeyHolderBase
        {
            public ChannelPanelIds()
            {
            }

            /// <summary>
            /// All four bindings use this one group and differ only in which edit box they target.
            /// </summary>
            internal static readonly ControlGroup SharedGroup = new ControlGroup(1);
            internal static readonly ControlBinding FirstEditItem = new ControlBinding(SharedGroup, DialogTextbox.Edit1);
            internal static readonly ControlBinding SecondEditItem = new ControlBinding(SharedGroup, DialogTextbox.Edit2);
            internal static readonly ControlBinding ThirdEditItem = new ControlBinding(SharedGroup, DialogTextbox.Edit3);
            internal static readonly ControlBinding FourthEditItem = new ControlBinding(SharedGroup, DialogTextbox.Edit4);
        }
    }
}
