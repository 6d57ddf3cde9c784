/*
 * A read-only report page lists tolerance constraints from a rule set in a six-column grid. The
 * constructor keeps ArcData-owned entries that pass ComparePrimaryMagnitude and wraps each one in
 * a RowAdapter. It appends each wrapper to a collection the grid shares, then hides any of the
 * three point columns that no kept row fills. RowAdapter turns each column kind into a cell value.
 * The page's action button opens a tab of the connected view.
 */
using Zalsatra.Core.BaseTypes;
using System.Linq;

namespace Views
{
    public sealed partial class ReportViewPage : PageBase
    {
        /// <summary>
        /// The grid is given this same instance, so inserting into it is what fills the grid.
        /// </summary>
        private RowCollection rows = new RowCollection();
        /// <summary>
        /// Resolved once per page instance and returned unchanged by GetTitle.
        /// </summary>
        private readonly string title = StringLookup.Get(-1417711299);
        private GridView2 grid;

        public ReportViewPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Static, so every page instance returns the same set: the action button and the OK
        /// button, neither with tooltip binding.
        /// </summary>
        private static readonly BindingSet columnSet = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(ColumnKeys.ActionButtonKey, Catalog.wdp(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(ColumnKeys.OkButtonKey, Catalog.wdx(), ToolTipHelper.BindingMode.None)
        });

        /// <summary>
        /// Chains to the parameterless constructor, so InitializeComponent has run before the grid
        /// is built and attached.
        /// </summary>
        public ReportViewPage(DrawingElement context, RuleSet data) : this()
        {
            grid = new GridView2();
            grid.SetDescriptor((ColumnDescriptor)Strings.ahci());
            grid.SetEditable(false);
            // Column order matters: the hide steps below address the point columns by index
            // 0, 1 and 2.
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom1, GridColumn.ColumnFormat.Coordinate));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom2, GridColumn.ColumnFormat.Coordinate));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom3, GridColumn.ColumnFormat.Coordinate));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom4, GridColumn.ColumnFormat.Measure));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom5, GridColumn.ColumnFormat.Text));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom6, GridColumn.ColumnFormat.Status));
            // The grid holds this same collection, so rows inserted later in the loop appear
            // without a second SetItems.
            grid.SetItems(rows);

            // The title label is set only when an active tolerance system exists; otherwise it
            // keeps its markup value.
            if (ToleranceFactory.GetActiveSystem() != null)
            {
                SetText(ColumnKeys.TitleLabelKey, ToleranceFactory.GetActiveSystem().GetName());
            }

            // Each flag turns true once any kept row has a defined point in that place; with no
            // kept rows all three stay false.
            bool FoundCurrentX = false;
            bool FoundCurrentY = false;
            bool FoundCurrentZ = false;
            
            // Only entries owned by ArcData are listed; entries whose primary-magnitude comparison
            // fails are skipped in the loop.
            var source = data.GetItems().Where(row => row.GetOwner2() == DimensionOwner.ArcData);
            
            foreach (DimensionEntity row in source)
            {
                // Entries that fail this check are neither shown nor counted toward the column
                // flags.
                if (row.ComparePrimaryMagnitude())
                {
                    var adapter = new RowAdapter(row as ToleranceConstraint);
                    rows.InsertEntry(adapter, -1);
                    if (GPntId.IsDefined(adapter.GetRowData().GetFirstPoint()))
                    {
                        FoundCurrentX = true;
                    }
                    if (GPntId.IsDefined(adapter.GetRowData().GetSecondPoint()))
                    {
                        FoundCurrentY = true;
                    }
                    if (GPntId.IsDefined(adapter.GetRowData().GetThirdPoint()))
                    {
                        FoundCurrentZ = true;
                    }
                }
            }
            // Hiding runs after the loop, when the flags reflect every kept row. For example, if
            // no row's first point is defined, only column 0 is hidden.
            if (!FoundCurrentX)
            {
                grid.GetColumns()[0].SetHidden(true);
            }

            if (!FoundCurrentY)
            {
                grid.GetColumns()[1].SetHidden(true);
            }

            if (!FoundCurrentZ)
            {
                // Index 2 is the Custom3 column, whose value is the third point, so its visibility
                // maps to it.
                grid.GetColumns()[2].SetHidden(true);
            }

            // The grid goes into the root control group only after its columns and rows are set
            // up.
            AttachView(ColumnKeys.RootKey, grid);
            grid.SetFlagsAndIndex(-1);
        }

        public override string GetTitle()
        {
            return title;
        }

        public override BindingSet GetColumnSet()
        {
            return columnSet;
        }

        /// <summary>
        /// Acts only when the key is MethodRibbon and the source is the action button; all other
        /// actions are ignored.
        /// </summary>
        internal override void HandleElementAction(CommandArgs args)
        {
            if (args.GetKey() == CommandId.MethodRibbon && args.GetSource() == ColumnKeys.ActionButtonKey)
            {
                App.Views.ConnectedView.ShowForPage(App.Views.ConnectedView.ControlIds.PageGroup1100Tab11);
            }
        }

        /// <summary>
        /// The title label and action button sit in control group 0. The OK button's group is cast
        /// from -1, so it sits outside that root group.
        /// </summary>
        internal sealed class ColumnKeys : ColumnKeyBase
        {
            internal static readonly ControlGroup RootKey = new ControlGroup(0);
            internal static readonly PropertyBinding TitleLabelKey = new PropertyBinding(RootKey, ControlNames.Label1);
            internal static readonly PropertyBinding ActionButtonKey = new PropertyBinding(RootKey, ControlNames.Button1);
            internal static readonly PropertyBinding OkButtonKey = new PropertyBinding((ControlGroup)(-1), ControlNames.BtnOk);
        }

        /// <summary>
        /// Holds one constraint. The grid reads each cell through ReadValue, which asks the
        /// constraint for its points and texts.
        /// </summary>
        private sealed class RowAdapter : PointRecord5
        {
            private ToleranceConstraint rowData;

            public RowAdapter(ToleranceConstraint data)
            {
                SetRowData(data);
            }

            public ToleranceConstraint GetRowData()
            {
                return rowData;
            }

            private void SetRowData(ToleranceConstraint data)
            {
                rowData = data;
            }

            /// <summary>
            /// Custom1 to Custom3 show the first, second and third point, Custom4 the metadata value
            /// of the record's text, Custom5 and Custom6 the primary and secondary texts; other kinds
            /// fall back to the base class.
            /// </summary>
            public override object ReadValue(ColumnKind kind)
            {
                switch (kind)
                {
                    case ColumnKind.Custom1:
                        return GeometryFactory.GetFormatter().Format(GetRowData().GetFirstPoint(), ValueFormatter.FormatOptions.Default);
                    case ColumnKind.Custom2:
                        return GeometryFactory.GetFormatter().Format(GetRowData().GetSecondPoint(), ValueFormatter.FormatOptions.Default);
                    case ColumnKind.Custom3:
                        return GeometryFactory.GetFormatter().Format(GetRowData().GetThirdPoint(), ValueFormatter.FormatOptions.Default);
                    case ColumnKind.Custom4:
                        return GetModel().GetMetadataValue(GetRowData().GetText());
                    case ColumnKind.Custom5:
                        return GetRowData().GetPrimaryText();
                    case ColumnKind.Custom6:
                        return GetRowData().GetSecondaryText();
                    default:
                        return base.ReadValue(kind);
                }
            }
        }

        /// <summary>
        /// The cast assumes every entry is a RowAdapter. This holds because the page's constructor
        /// inserts only RowAdapter objects.
        /// </summary>
        private sealed class RowCollection : EntryCollection
        {
            public RowAdapter GetRow(int index)
            {
                return (RowAdapter)GetEntries()[index];
            }
        }
    }
}
