using Zalsatra.Core.Data.DataSource;

namespace Views {

    public sealed partial class ElementType28 : ToolBase {

        private readonly string title = StringLookup.GetString(-1417733209);

        private readonly string description = StringLookup.GetString(-1417733161);

        private readonly PointTracker tracker = new PointTracker();

        public ElementType28() {
            InitializeComponent();
            AddTracker(tracker);
            SetOption(ToolSettings.ToolOption.TwoPoints);
            this.AddKeyBinding(new KeyBinding(ToolKeys.StartKey, BindingPriority.Normal));
            this.AddKeyBinding(new KeyBinding(ToolKeys.EndKey, BindingPriority.Normal));
            AddDataSource(ToolKeys.CoordsStartKey, GDataSource.DataContentsTypes.Coords, DataSourceOptions.DataSourceFlags.None);
            AddDataSource(ToolKeys.CoordsEndKey, GDataSource.DataContentsTypes.Coords, DataSourceOptions.DataSourceFlags.None);
        }

        private static readonly BindingCollection pointFilter = new BindingCollection(System.Array.Empty<BindingItem>())
            .With(ToolKeys.CoordsStartKey, BindingFactory.GetStartCoordsBinding())
            .With(ToolKeys.CoordsEndKey, BindingFactory.GetEndCoordsBinding());

        public override string GetTitle() {
            return title;
        }

        public override string GetDescription() {
            return description;
        }

        public override bool Activate(int mode) {
            ToolRegistry.SetMode(this, ToolRegistry.ToolMode.Picking);
            ToolRegistry.RegisterCommand(this, 5001L, ToolKeys.StartKey);
            ToolRegistry.RegisterCommand(this, 5002L, ToolKeys.EndKey);
            GetInputs().SetInput(0, ToolRegistry.CreatePointInput(StringLookup.GetString(-1417730710)));
            GetInputs().SetInput(1, ToolRegistry.CreateSourceInput(GDataSource.DataContentsTypes.Coords));
            return true;
        }

        public override void Deactivate() {
            AppContext.Instance().RemoveInput(GetInputs()[0]);
            AppContext.Instance().RemoveInput(GetInputs()[1]);
            ToolRegistry.Reset();
        }

        public override BindingCollection GetPointFilter() {
            return pointFilter;
        }

        internal override bool ValidateSelection(CommandArgs args) {
            if (!TryResolvePoint(ToolKeys.StartKey, tracker.Points.Start, args, FormatStyle.LookupFlags.AnyPoint)) {
                return false;
            }
            if (!TryResolvePoint(ToolKeys.EndKey, tracker.Points.End, args, FormatStyle.LookupFlags.AnyPoint)) {
                return false;
            }
            tracker.SetStartSource(GetInputs()[0]);
            tracker.SetEndSource(GetInputs()[1]);
            return tracker.GetStart() != null && tracker.GetEnd() != null;
        }

        public override void ReleaseSelection(CommandArgs args) {
            ReleaseKey(ToolKeys.StartKey);
            ReleaseKey(ToolKeys.EndKey);
        }

        internal override bool CanHandle(CommandArgs args) {
            return args.GetState() == ToolState.Active && tracker.Handles(args);
        }

        internal sealed class ToolKeys : ColumnKeyBase {

            internal static readonly ControlGroup StartKey = new ControlGroup(0);

            internal static readonly ControlGroup EndKey = new ControlGroup(1);

            internal static readonly ControlGroup CoordsStartKey = new ControlGroup(4);

            internal static readonly ControlGroup CoordsEndKey = new ControlGroup(5);
        }
    }
}
