/*
 * Shows a dialog page that lists tolerance constraints from a rule set in a six-column grid. The
 * two-argument constructor keeps only rule items whose owner is ArcData and whose
 * ComparePrimaryMagnitude check passes. It wraps each one in a CellValueProvider and inserts it
 * into the providers list the grid is bound to. While filling the list, it notes whether any row
 * has a defined first, second or third point, and hides each point column that no row uses. A
 * ribbon command from the page's button opens a tab of the connected view.
 */
using System.Linq;

namespace App.Views {
    public sealed partial class SelectionWindow : DialogPageBase {
        private GridView2 grid;
        /// <summary>
        /// Resolved once per instance and returned unchanged by GetComponentKey.
        /// </summary>
        private readonly System.String componentKey = ResourceLookup.LookupString(1405726363);
        /// <summary>
        /// Handed to the grid through SetItems before any rows exist, so the grid and the
        /// constructor's InsertEntry calls work on the same list.
        /// </summary>
        private CellProviderList providers = new CellProviderList();
        /// <summary>
        /// Only loads the XAML, so grid stays null unless the two-argument constructor runs.
        /// </summary>
        public SelectionWindow() {
            InitializeComponent();
        }
        public SelectionWindow(DrawingElement element, RuleSet rules) : this() {
            grid = new GridView2();
            grid.SetDescriptor((ColumnDescriptor) Strings.ahci());
            grid.SetAutoColumns(false);
            // Columns are added in the order Custom1 to Custom6. The hiding steps below address
            // them by index 0, 1 and 2, so reordering these lines would hide the wrong columns.
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom1, GridColumn.BindingMode.PointNumber));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom2, GridColumn.BindingMode.PointNumber));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom3, GridColumn.BindingMode.Text));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom4, GridColumn.BindingMode.Text));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom5, GridColumn.BindingMode.Measure));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom6, GridColumn.BindingMode.Remark));
            grid.SetItems(providers);
            // The label is set only when an active tolerance system exists; otherwise it keeps its
            // existing text.
            if (ToleranceFactory.GetActiveSystem() != null) {
                SetText(ElementIds.LabelId, ToleranceFactory.GetActiveSystem().GetName());
            }
            // Each flag becomes true once any accepted row has that point defined.
            bool hasFirstPoint = false;
            bool hasSecondPoint = false;
            bool hasThirdPoint = false;
            foreach (DimensionEntity entity in rules.GetItems().Where<DimensionEntity>(candidate => candidate.GetOwner2() == DimensionOwner.ArcData)) {
                if (entity.ComparePrimaryMagnitude()) {
                    CellValueProvider provider = new CellValueProvider(entity as ToleranceConstraint);
                    providers.InsertEntry(provider, -1);
                    if (Zalsatra.Core.BaseTypes.GPntId.IsDefined(provider.GetRecord().GetFirstPoint())) {
                        hasFirstPoint = true;
                    }
                    if (Zalsatra.Core.BaseTypes.GPntId.IsDefined(provider.GetRecord().GetSecondPoint())) {
                        hasSecondPoint = true;
                    }
                    if (Zalsatra.Core.BaseTypes.GPntId.IsDefined(provider.GetRecord().GetThirdPoint())) {
                        hasThirdPoint = true;
                    }
                }
            }
            // For example, if no row has a defined first point but one row has a second point,
            // column 0 is hidden and column 1 stays visible. An empty rule set hides all three.
            if (hasFirstPoint == false) {
                grid.GetColumns()[0].SetHidden(true);
            }
            if (hasSecondPoint == false) {
                grid.GetColumns()[1].SetHidden(true);
            }
            if (hasThirdPoint == false) {
                grid.GetColumns()[2].SetHidden(true);
            }
            // Runs after the columns and rows are set up, so the view shows the filtered layout.
            AttachView(ElementIds.RootId, grid);
            grid.SetFlagsAndIndex(-1);
        }
        /// <summary>
        /// Static and shared by every instance, pairing the page button and the OK button with
        /// their command descriptors.
        /// </summary>
        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor(ElementIds.ButtonId, Catalog.wdp()), new CommandDescriptor(ElementIds.OkButtonId, Catalog.wdx()));
        public override System.String GetComponentKey() {
            return componentKey;
        }
        public override BindingSet GetColumnDefinitions() {
            return bindings;
        }
        /// <summary>
        /// Reacts only to the MethodRibbon key coming from ButtonId; every other key or source is
        /// ignored.
        /// </summary>
        internal override void HandleElementAction(CommandArgs args) {
            if ((args.GetKey() == CommandId.MethodRibbon)) {
                if (args.GetSource() == ElementIds.ButtonId) {
                    ConnectedView.ShowForPage(ConnectedView.ControlIds.PageGroup1100Tab11);
                }
            }
        }

        /// <summary>
        /// LabelId and ButtonId sit under slot 0, the same RootId where the grid is attached, while
        /// the OK button uses slot -1.
        /// </summary>
        internal sealed class ElementIds : ControlBindingBase {
            public ElementIds() {
            }
            internal static readonly ColumnSlot RootId = new ColumnSlot(0);
            internal static readonly ControlBinding LabelId = new ControlBinding(RootId, BindingScope.Label1);
            internal static readonly ControlBinding ButtonId = new ControlBinding(RootId, BindingScope.Button1);
            internal static readonly ControlBinding OkButtonId = new ControlBinding((ColumnSlot) (-1), BindingScope.BtnOk);
        }

        /// <summary>
        /// Adapts one tolerance constraint into a grid row, computing each cell's value when the
        /// grid asks for it.
        /// </summary>
        private sealed class CellValueProvider : PointRecord5 {
            private ToleranceConstraint record;
            public ToleranceConstraint GetRecord() {
                return record;
            }
            private void SetRecord(ToleranceConstraint value) {
                record = value;
            }
            public CellValueProvider(ToleranceConstraint value) {
                SetRecord(value);
            }
            /// <summary>
            /// The three point columns are formatted in short form, and Custom4 is resolved through
            /// the model's metadata. Any other column kind falls back to the base class.
            /// </summary>
            public override System.Object ReadValue(ColumnKind field) {
                switch (field) {
                    case ColumnKind.Custom1:
                        return GeometryFactory.GetFormatter().Format((GetRecord().GetFirstPoint()), ValueFormatter.FormatOptions.Short);
                    case ColumnKind.Custom2:
                        return GeometryFactory.GetFormatter().Format((GetRecord().GetSecondPoint()), ValueFormatter.FormatOptions.Short);
                    case ColumnKind.Custom3:
                        return GeometryFactory.GetFormatter().Format((GetRecord().GetThirdPoint()), ValueFormatter.FormatOptions.Short);
                    case ColumnKind.Custom4:
                        return GetModel().GetMetadataValue((GetRecord().GetText()));
                    case ColumnKind.Custom5:
                        return GetRecord().GetPrimaryText();
                    case ColumnKind.Custom6:
                        return GetRecord().GetSecondaryText();
                    default:
                        return base.ReadValue(field);
                }
            }
        }

        private sealed class CellProviderList : EntryCollection {
            public CellProviderList() {
            }
            /// <summary>
            /// Casts the stored entry, so an entry that is not a CellValueProvider throws
            /// InvalidCastException.
            /// </summary>
            public CellValueProvider this[System.Int32 index] {
                get {
                    return ((CellValueProvider) this.GetEntries()[(index)]);
                }}}
    }
}
