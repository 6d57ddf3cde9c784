/*
 * Declares five shared routed UI commands that views bind to for back and forward navigation,
 * refresh, save and close.
 */
namespace App.Views
{
    public sealed class AppCommands
    {
        /// <summary>
        /// Each command is built with no text, name or key gestures, so labels and shortcuts must
        /// be set where it is bound.
        /// </summary>
        public static System.Windows.Input.RoutedUICommand NavigateBackCommand = new System.Windows.Input.RoutedUICommand();

        public static System.Windows.Input.RoutedUICommand NavigateForwardCommand = new System.Windows.Input.RoutedUICommand();

        public static System.Windows.Input.RoutedUICommand RefreshCommand = new System.Windows.Input.RoutedUICommand();

        public static System.Windows.Input.RoutedUICommand SaveCommand = new System.Windows.Input.RoutedUICommand();

        public static System.Windows.Input.RoutedUICommand CloseCommand = new System.Windows.Input.RoutedUICommand();
    }
}
