using System.Windows;
using System.Windows.Input;

/// <summary>
/// Base of the program's main window: the window on which CommandBindings registers the
/// program's commands, each with its handlers and, where it has one, its shortcut key.
/// </summary>
public class BaseWindow : Window
{
    public BaseWindow()
    {
    }

    /// <summary>
    /// Binds the command to its handlers on this window; a key other than Key.None also becomes
    /// the command's shortcut (with the given modifiers).
    /// </summary>
    public void AddCommandBinding(RoutedCommand command, ExecutedRoutedEventHandler executed, CanExecuteRoutedEventHandler canExecute, Key key, ModifierKeys modifiers)
    {
        CommandBindings.Add(new CommandBinding(command, executed, canExecute));
        if (key != Key.None)
        {
            InputBindings.Add(new KeyBinding(command, key, modifiers));
        }
    }
}
