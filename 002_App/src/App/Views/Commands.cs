/*
 * Seven static routed UI commands that views can bind toolbar buttons to. Each command is created
 * once, when the class is first used, and each read-only property returns that same instance.
 * Command bindings match commands by reference, so every caller meets the same command.
 */
namespace App.Views
{
    using System.Windows.Input;

    public static class Commands
    {
        /// <summary>
        /// Each command is built with the parameterless constructor, so no name, text or input
        /// gestures are attached here.
        /// </summary>
        private static readonly RoutedUICommand toolbarCommand1 = new RoutedUICommand();
        private static readonly RoutedUICommand toolbarCommand2 = new RoutedUICommand();
        private static readonly RoutedUICommand toolbarCommand3 = new RoutedUICommand();
        private static readonly RoutedUICommand toolbarCommand4 = new RoutedUICommand();
        private static readonly RoutedUICommand toolbarCommand5 = new RoutedUICommand();
        private static readonly RoutedUICommand toolbarCommand6 = new RoutedUICommand();
        private static readonly RoutedUICommand toolbarCommand7 = new RoutedUICommand();

        /// <summary>
        /// Every call returns the same instance, which lets a CommandBinding for ToolbarCommand1
        /// catch commands raised from any toolbar that uses it.
        /// </summary>
        public static RoutedUICommand ToolbarCommand1
        {
            get { return toolbarCommand1; }
        }

        public static RoutedUICommand ToolbarCommand2
        {
            get { return toolbarCommand2; }
        }

        public static RoutedUICommand ToolbarCommand3
        {
            get { return toolbarCommand3; }
        }

        public static RoutedUICommand ToolbarCommand4
        {
            get { return toolbarCommand4; }
        }

        public static RoutedUICommand ToolbarCommand5
        {
            get { return toolbarCommand5; }
        }

        public static RoutedUICommand ToolbarCommand6
        {
            get { return toolbarCommand6; }
        }

        public static RoutedUICommand ToolbarCommand7
        {
            get { return toolbarCommand7; }
        }
    }
}
