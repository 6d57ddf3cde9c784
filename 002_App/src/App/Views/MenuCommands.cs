/*
 * Provides twenty-two shared WPF commands that menus and other elements can refer to by identity;
 * with the base RoutedUICommand, a command only runs where a CommandBinding for it is found along
 * the element route.
 */
using System.Windows.Input;

namespace App.Views
{
    public sealed class MenuCommands
    {
        /// <summary>
        /// Every field gets its own parameterless instance, so each command has empty Text and no
        /// input gestures, and two commands never match each other even though all are built the
        /// same way.
        /// </summary>
        static public RoutedUICommand
            Command01 = new RoutedUICommand(),
        Command02 = new RoutedUICommand(),
        Command03 = new RoutedUICommand(),
        Command04 = new RoutedUICommand(),
        Command05 = new RoutedUICommand(),
        Command06 = new RoutedUICommand(),
        Command07 = new RoutedUICommand(),
        Command08 = new RoutedUICommand(),
        Command09 = new RoutedUICommand(),
        Command10 = new RoutedUICommand(),
        Command11 = new RoutedUICommand(),
        Command12 = new RoutedUICommand(),
        Command13 = new RoutedUICommand(),
        Command14 = new RoutedUICommand(),
        Command15 = new RoutedUICommand(),
        Command16 = new RoutedUICommand(),
        Command17 = new RoutedUICommand(),
        Command18 = new RoutedUICommand(),
        Command19 = new RoutedUICommand(),
        Command20 = new RoutedUICommand(),
        Command21 = new RoutedUICommand(),
        Command22 = new RoutedUICommand();
        }//class
}//namespace
