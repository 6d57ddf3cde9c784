/*
 * A page control that responds to the F5 function key by opening a coordinate, polar or levelling
 * list through the message hub. Which list opens depends on which of three static button bindings
 * is the command's source. GetHandlingResult reports every command as ignored.
 */
using System;
using System.Windows;

namespace App.Views
{
    /// <summary>
    /// CleansingTask_MdbWork.xaml에 대한 상호 작용 논리
    /// </summary>
    public sealed partial class ButtonsPage : UserControl_Base
    {
        /// <summary>
        /// Looked up once for each instance when it is constructed, and returned unchanged by
        /// GetComponentName.
        /// </summary>
        private readonly string componentName = ResourceLookup.LookupString(1405724424);

        public ButtonsPage()
        {
            InitializeComponent();
        }

        public override string GetComponentName()
        {
            return componentName;
        }

        internal override void HandleCommand(CommandArgs e)
        {
            // Only F5 is acted on; commands with any other key do nothing here. The three source
            // checks run independently, so a source matching no binding opens nothing.
            if (e.GetKey() == CommandId.Function5_F5)
            {
                if (e.GetSource() == ButtonCommands.GetButton1Command())
                {
                    AppHost.GetMessageHub().OpenCoordinateList(null);
                }
                if (e.GetSource() == ButtonCommands.GetButton2Command())
                {
                    AppHost.GetMessageHub().OpenPolarList(null);
                }
                if (e.GetSource() == ButtonCommands.GetButton3Command())
                {
                    AppHost.GetMessageHub().OpenLevellingList(null);
                }
            }
        }

        internal override ResultCode GetHandlingResult(CommandArgs e)
        {
            // Returns Ignored for every command, including the F5 commands that HandleCommand acts
            // on.
            return ResultCode.Ignored;
        }

        private sealed class ButtonCommands : ControlBindingBase
        {
            /// <summary>
            /// All three bindings share this column slot, so only the function button tells them
            /// apart.
            /// </summary>
            private static readonly ColumnSlot slot = new ColumnSlot(0);
            private static readonly ControlBinding button1 = new ControlBinding(slot, FunctionButtons.Button1);
            private static readonly ControlBinding button2 = new ControlBinding(slot, FunctionButtons.Button2);
            private static readonly ControlBinding button3 = new ControlBinding(slot, FunctionButtons.Button3);

            public static ControlBinding GetButton1Command()
            {
                return button1;
            }

            public static ControlBinding GetButton2Command()
            {
                return button2;
            }

            public static ControlBinding GetButton3Command()
            {
                return button3;
            }
        }
    }
}
