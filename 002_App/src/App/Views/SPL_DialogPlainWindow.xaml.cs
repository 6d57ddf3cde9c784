namespace App.Views
{
    public sealed partial class PlainOptionsDialog : PageBase
    {
        private bool firstOption;
        private bool secondOption;
        private readonly string title = CacheDecoder.LookupString(1405806200);

        /// <summary>
        /// Shared by all instances; both options are bound in the same slot.
        /// </summary>
        private static readonly BindingSet Bindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(OptionKeys.FirstOptionKey, Catalog.FirstOptionText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(OptionKeys.SecondOptionKey, Catalog.SecondOptionText(), ToolTipHelper.BindingMode.None)
        });

        /// <summary>
        /// Both options start checked.
        /// </summary>
        public PlainOptionsDialog()
        {
            InitializeComponent();
            SetChecked(OptionKeys.FirstOptionKey, true);
            SetChecked(OptionKeys.SecondOptionKey, true);
        }

        public override string GetTitle()
        {
            return title;
        }

        public override BindingSet GetBindings()
        {
            return Bindings;
        }

        public bool GetFirstOption()
        {
            return firstOption;
        }

        public void SetFirstOption(bool value)
        {
            firstOption = value;
        }

        public bool GetSecondOption()
        {
            return secondOption;
        }

        public void SetSecondOption(bool value)
        {
            secondOption = value;
        }

        /// <summary>
        /// Copies the checkbox states into fields so callers can read them through the getters
        /// after the dialog closes.
        /// </summary>
        internal override bool CollectInput(CommandArgs args)
        {
            SetFirstOption(IsChecked(OptionKeys.FirstOptionKey));
            SetSecondOption(IsChecked(OptionKeys.SecondOptionKey));
            return true;
        }

        /// <summary>
        /// Does no work itself and only reports acceptance; the caller acts on the collected
        /// options.
        /// </summary>
        internal override ResultCode Execute(CommandArgs args)
        {
            return ResultCode.Accepted;
        }

        internal sealed class OptionKeys : ControlBindingBase
        {
            internal static readonly ColumnSlot MainSlot = new ColumnSlot(0);
            internal static readonly ColumnSlot SecondarySlot = new ColumnSlot(20);
            public static ControlBinding FirstOptionKey = new ControlBinding(MainSlot, ElementId.Button1);
            public static ControlBinding SecondOptionKey = new ControlBinding(MainSlot, ElementId.Button2);
        }
    }
}
