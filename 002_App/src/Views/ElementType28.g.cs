using Zalsatra.Core.Data.DataSource;

namespace Views {

    public sealed partial class ElementType28 : ViewBase2 {

        private readonly string title = StringLookup.GetString(-1417733209);

        private readonly string description = StringLookup.GetString(-1417733161);

        private readonly ProjectionTask tracker = new ProjectionTask();

        public ElementType28() {
            InitializeComponent();
            SetModel(tracker);
            SetDocument(HostRouter.HostFlags.InputDialog);
            this.AttachHotspot(new DragDropInfo(ToolKeys.StartKey, BindingMode.ReadOnly));
            this.AttachHotspot(new DragDropInfo(ToolKeys.EndKey, BindingMode.ReadOnly));
            RegisterSource(ToolKeys.CoordsStartKey, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.None);
            RegisterSource(ToolKeys.CoordsEndKey, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.None);
        }

        private static readonly BindingSet pointFilter = new BindingSet(System.Array.Empty<CommandDescriptor>())
            .AddGroup(ToolKeys.CoordsStartKey, ResourceStrings6.vbj())
            .AddGroup(ToolKeys.CoordsEndKey, ResourceStrings6.vbk());

        public override string GetTitle() {
            return title;
        }

        public override string GetDescription() {
            return description;
        }

        public override bool Activate(int mode) {
            AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Advance);
            AppHelpers.TestPointById(this, 5001L, ToolKeys.StartKey);
            AppHelpers.TestPointById(this, 5002L, ToolKeys.EndKey);
            GetSources().SetSource(0, AppHelpers.CreateSourceFromKey(StringLookup.GetString(-1417730710)));
            GetSources().SetSource(1, AppHelpers.CreateSourceOfType(GDataSource.DataContentsTypes.Coords));
            return true;
        }

        public override void Deactivate() {
            AppHelpers.RemoveSource(GetSources()[0]);
            AppHelpers.RemoveSource(GetSources()[1]);
            AppHelpers.InitializeCoordsSource();
        }

        public override BindingSet GetHost() {
            return pointFilter;
        }

        internal override bool ValidateInput(CommandArgs args) {
            if (!TryReadPoint(ToolKeys.StartKey, tracker.endpoints.startPoint, args, ValueFormatter.ParseOptions.AnyPoint)) {
                return false;
            }
            if (!TryReadPoint(ToolKeys.EndKey, tracker.endpoints.endPoint, args, ValueFormatter.ParseOptions.AnyPoint)) {
                return false;
            }
            tracker.SetFirstSource(GetSources()[0]);
            tracker.SetSecondSource(GetSources()[1]);
            return tracker.GetFirstSource() != null && tracker.GetSecondSource() != null;
        }

        public override void ReleaseSelection() {
            ClearGroup(ToolKeys.StartKey);
            ClearGroup(ToolKeys.EndKey);
        }

        internal override bool CanHandle(CommandArgs args) {
            return args.GetModifier() == Modifiers2.Alt && tracker.TryProcess(args);
        }

        internal sealed class ToolKeys : ColumnKeyBase {

            internal static readonly ControlGroup StartKey = new ControlGroup(0);

            internal static readonly ControlGroup EndKey = new ControlGroup(1);

            internal static readonly ControlGroup CoordsStartKey = new ControlGroup(4);

            internal static readonly ControlGroup CoordsEndKey = new ControlGroup(5);
        }
    }
}
