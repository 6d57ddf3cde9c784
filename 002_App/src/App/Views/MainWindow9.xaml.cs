/*
 * Shows one edit field filled with text built from seven labels of the shared GlobalState, and
 * opens other windows modally on button clicks. Button1 opens SystemInfoPage and Button2 opens
 * KeyValueGridView. The command table registers Button1 with a system-info text and binding mode
 * None.
 */
namespace App.Views
{
    /// <summary>
    /// Информационное окно
    /// </summary>
    public sealed partial class MainWindow9 : ViewWindowBase
    {
        /// <summary>
        /// Static, so one table is shared by every instance and returned by GetCommandTable.
        /// </summary>
        private static readonly BindingSet CommandTable = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(ControlRefs.Button1Command, ResourceStrings6.GetSystemInfoText(), ToolTipHelper.BindingMode.None)
        });

        public MainWindow9()
        {
            InitializeComponent();
            // The format arguments are filled in this order, Label1 to Label4, then Label8, Label7
            // and Label5, so reordering the list changes which label lands in each placeholder.
            string text = string.Format(CacheDecoder.LookupString(1405734017), new object[]
            {
                GlobalState.Instance.Label1,
                GlobalState.Instance.Label2,
                GlobalState.Instance.Label3,
                GlobalState.Instance.Label4,
                GlobalState.Instance.Label8,
                GlobalState.Instance.Label7,
                GlobalState.Instance.Label5
            });
            SetText(ControlRefs.Edit1Command, text);
        }

        public override string GetViewName()
        {
            return CacheDecoder.LookupString(1405734095);
        }

        public override BindingSet GetCommandTable()
        {
            return CommandTable;
        }

        internal override void HandleAction(BuildNode args)
        {
            // Only click events are handled; all other event kinds are ignored.
            if (args.GetKey() == EventKind.Click)
            {
                if (args.GetSource() == ControlRefs.Button1Command)
                {
                    // ShowDialog blocks until the opened window closes.
                    new SystemInfoPage().ShowDialog();
                }
                if (args.GetSource() == ControlRefs.Button2Command)
                {
                    new KeyValueGridView().ShowDialog();
                }
            }
        }

        /// <summary>
        /// Holds the bindings that HandleAction compares against the event source.
        /// </summary>
        internal sealed class ControlRefs : KeyHolderBase
        {
            internal static readonly ControlGroup Group = new ControlGroup(0);
            internal static ControlBinding Edit1Command = new ControlBinding(Group, ControlIds.Edit1);
            internal static ControlBinding Button1Command = new ControlBinding(Group, ControlIds.Button1);
            internal static ControlBinding Button2Command = new ControlBinding(Group, ControlIds.Button2);
        }
    }
}
