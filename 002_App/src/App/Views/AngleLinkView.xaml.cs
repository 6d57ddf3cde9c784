/*
 * Shows the angle links of one link set in a grid, with one row per link and columns for an enable
 * check box, point id and angle error. Picking a row shows that link's first and second
 * measurements in two control groups. Remove deletes the current row, and OK asks the calculator
 * for an angle offset over the link set and closes. Only the two-argument constructor sets the
 * calculator and link set, and ApplyOk uses both of them.
 */
namespace App.Views
{
    public sealed partial class AngleLinkView : DialogPageBase
    {
        private readonly StationCalculator mCalculator;
        private readonly StationCalculator.LinkSet mLinkSet;
        private readonly ItemCollectionView mLinks;
        /// <summary>
        /// Looked up once per instance from a numeric id and handed back unchanged by GetTitleKey.
        /// </summary>
        private readonly string mTitleKey = CacheDecoder.LookupString(1405722758);

        /// <summary>
        /// Builds the XAML part and an empty collection; the two-argument constructor chains here
        /// first, so mLinks exists before it is filled.
        /// </summary>
        public AngleLinkView()
        {
            InitializeComponent();
            mLinks = new ItemCollectionView();
        }

        public AngleLinkView(StationCalculator calculator, StationCalculator.LinkSet linkSet) : this()
        {
            mCalculator = calculator;
            mLinkSet = linkSet;
            // Rows come from the link set's Links(), and the column descriptor is set before the
            // three columns are appended.
            mLinks.SetItems(mLinkSet.Links());
            mLinks.SetDescriptor(Strings.GetAngleLinkColumns());
            // Columns are added in this order, so the grid shows check box, point id, then angle
            // error.
            mLinks.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
            mLinks.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
            mLinks.GetColumns().Add(new GridColumn(ColumnKind.AngleError, null, -1, GridColumn.BindingMode.Default));
            // Binding the collection to the SelectedRow group makes the row indexes in HandleEvent
            // refer to mLinks.
            AttachView(BindingKeys.SelectedRow, mLinks);
            SetPrefixAndNum(BindingKeys.ReferencePoint, linkSet.ReferencePoint());
            // Done last, so the first render already has the rows and the reference point.
            RefreshView(null);
        }

        /// <summary>
        /// Shared by every instance; each entry pairs a control binding with its tool-tip text, and
        /// GetColumnDefinitions returns it.
        /// </summary>
        private static readonly BindingSet sBindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(BindingKeys.PointList, ResourceStrings6.PointListToolTip(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(new ControlBinding(BindingKeys.ReferencePoint, ControlId.Prefix), ResourceStrings6.StationPrefixToolTip(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(new ControlBinding(BindingKeys.ReferencePoint, ControlId.Num), ResourceStrings6.StationNumberToolTip(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(new ControlBinding(BindingKeys.SelectedRow, ControlId.Prefix), ResourceStrings6.PointPrefixToolTip(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(new ControlBinding(BindingKeys.SelectedRow, ControlId.Num), ResourceStrings6.PointNumberToolTip(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(BindingKeys.FirstAngle, ResourceStrings6.FirstAngleToolTip(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(BindingKeys.SecondAngle, ResourceStrings6.SecondAngleToolTip(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(BindingKeys.RemoveButton, ResourceStrings6.RemoveToolTip(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(BindingKeys.OkButton, ResourceStrings6.OkToolTip(), ToolTipHelper.BindingMode.None)
        });

        public override string GetTitleKey()
        {
            return mTitleKey;
        }

        public override BindingSet GetColumnDefinitions()
        {
            return sBindings;
        }

        internal override void HandleEvent(BuildNode args)
        {
            if (args.GetKey() == EventKind.Refresh)
            {
                RefreshView(null);
            }
            // Out-of-range rows are ignored, e.g. index -1 for no selection or index 3 when there
            // are three rows.
            if (args.GetKey() == EventKind.RowChanged && args.GetIndex() >= 0 && args.GetIndex() < mLinks.GetItemCount())
            {
                StationCalculator.AngleLink link = mLinks[args.GetIndex()] as StationCalculator.AngleLink;
                // The first measurement fills the SelectedRow group and the second fills
                // SecondRow, matching the FirstAngle and SecondAngle bindings.
                SetMeasureRecord(BindingKeys.SelectedRow, link.FirstMeas());
                SetMeasureRecord(BindingKeys.SecondRow, link.SecondMeas());
            }
            // Only a click whose source scope is the Remove button deletes anything.
            if (args.GetKey() == EventKind.ButtonClicked && args.GetSource().Scope() == ControlId.BtnRemove)
            {
                int index = mLinks.GetCurrentIndex();
                // The view is redrawn only when RemoveItemAt reports that an item was removed.
                if (mLinks.RemoveItemAt(index))
                {
                    RefreshView(null);
                }
            }
        }

        /// <summary>
        /// Navigation is never blocked by this page.
        /// </summary>
        internal override bool CanNavigate(BuildNode args)
        {
            return true;
        }

        internal override bool ApplyOk(BuildNode args)
        {
            // The offset is computed from mLinkSet, and its result is only returned here.
            bool result = mCalculator.ComputeAngleOffset(mLinkSet);
            // Cleared whether or not the computation succeeded.
            mLinks.SetFlagsAndIndex(-1);
            return result;
        }

        /// <summary>
        /// After OK the dialog always closes.
        /// </summary>
        internal override ResultCode GetNavigationMode(BuildNode args)
        {
            return ResultCode.Close;
        }

        /// <summary>
        /// Groups 0, 1 and 2 are the reference point, the selected row and the second row; the OK
        /// button uses group -1, so it belongs to no row group.
        /// </summary>
        internal sealed class BindingKeys : KeyHolderBase
        {
            internal static readonly ControlGroup ReferencePoint = new ControlGroup(0);
            internal static readonly ControlGroup SelectedRow = new ControlGroup(1);
            internal static readonly ControlGroup SecondRow = new ControlGroup(2);
            internal static readonly ControlBinding PointList = new ControlBinding(SelectedRow, ControlId.PointList);
            internal static readonly ControlBinding FirstAngle = new ControlBinding(SelectedRow, ControlId.HzAngle);
            internal static readonly ControlBinding SecondAngle = new ControlBinding(SecondRow, ControlId.HzAngle);
            internal static readonly ControlBinding RemoveButton = new ControlBinding(SelectedRow, ControlId.BtnRemove);
            internal static readonly ControlBinding OkButton = new ControlBinding(new ControlGroup(-1), ControlId.BtnOk);
        }
    }
}
