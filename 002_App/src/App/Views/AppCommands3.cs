/*
 * Declares fifty-four WPF routed commands as public static fields of one class, for XAML or code
 * elsewhere to bind to and handle.
 */
using System.Windows.Input;

namespace App.Views
{
    /// <summary>
    /// The commands carry no behaviour of their own: a RoutedUICommand only raises routed events,
    /// so whatever runs for one comes from a CommandBinding that names that same instance.
    /// </summary>
    public static class AppCommands3
    {
        /// <summary>
        /// Each field is created when the class is first used and holds its own instance, so no two
        /// fields compare equal even though all come from the same constructor call.
        /// </summary>
        public static RoutedUICommand                Command01 = new RoutedUICommand();
        /// <summary>
        /// Built without text, name or owner type, each command has empty Text and Name and no
        /// input gestures, so any label or shortcut has to be supplied where it is used.
        /// </summary>
        public static RoutedUICommand                Command02 = new RoutedUICommand();
        public static RoutedUICommand                Command03 = new RoutedUICommand();
        public static RoutedUICommand                Command04 = new RoutedUICommand();
        public static RoutedUICommand                Command05 = new RoutedUICommand();
        public static RoutedUICommand                Command06 = new RoutedUICommand();
        public static RoutedUICommand                Command07 = new RoutedUICommand();
        public static RoutedUICommand                Command08 = new RoutedUICommand();
        public static RoutedUICommand                Command09 = new RoutedUICommand();
        public static RoutedUICommand                Command10 = new RoutedUICommand();
        public static RoutedUICommand                Command11 = new RoutedUICommand();
        public static RoutedUICommand                Command12 = new RoutedUICommand();
        public static RoutedUICommand                Command13 = new RoutedUICommand();
        public static RoutedUICommand                Command14 = new RoutedUICommand();
        public static RoutedUICommand                Command15 = new RoutedUICommand();
        public static RoutedUICommand                Command16 = new RoutedUICommand();
        public static RoutedUICommand                Command17 = new RoutedUICommand();
        public static RoutedUICommand                Command18 = new RoutedUICommand();
        public static RoutedUICommand                Command19 = new RoutedUICommand();
        public static RoutedUICommand                Command20 = new RoutedUICommand();
        public static RoutedUICommand                Command21 = new RoutedUICommand();
        public static RoutedUICommand                Command22 = new RoutedUICommand();
        public static RoutedUICommand                Command23 = new RoutedUICommand();
        public static RoutedUICommand                Command24 = new RoutedUICommand();
        public static RoutedUICommand                Command25 = new RoutedUICommand();
        public static RoutedUICommand                Command26 = new RoutedUICommand();
        public static RoutedUICommand                Command27 = new RoutedUICommand();
        public static RoutedUICommand                Command28 = new RoutedUICommand();
        public static RoutedUICommand                Command29 = new RoutedUICommand();
        public static RoutedUICommand                Command30 = new RoutedUICommand();
        public static RoutedUICommand                Command31 = new RoutedUICommand();
        public static RoutedUICommand                Command32 = new RoutedUICommand();
        public static RoutedUICommand                Command33 = new RoutedUICommand();
        public static RoutedUICommand                Command34 = new RoutedUICommand();
        public static RoutedUICommand                Command35 = new RoutedUICommand();
        public static RoutedUICommand                Command36 = new RoutedUICommand();
        public static RoutedUICommand                Command37 = new RoutedUICommand();
        public static RoutedUICommand                Command38 = new RoutedUICommand();
        public static RoutedUICommand                Command39 = new RoutedUICommand();
        public static RoutedUICommand                Command40 = new RoutedUICommand();
        public static RoutedUICommand                Command41 = new RoutedUICommand();
        public static RoutedUICommand                Command42 = new RoutedUICommand();
        public static RoutedUICommand                Command43 = new RoutedUICommand();
        public static RoutedUICommand                Command44 = new RoutedUICommand();
        public static RoutedUICommand                Command45 = new RoutedUICommand();
        public static RoutedUICommand                Command46 = new RoutedUICommand();
        public static RoutedUICommand                Command47 = new RoutedUICommand();
        public static RoutedUICommand                Command48 = new RoutedUICommand();
        public static RoutedUICommand                Command49 = new RoutedUICommand();
        public static RoutedUICommand                Command50 = new RoutedUICommand();
        public static RoutedUICommand                Command51 = new RoutedUICommand();
        public static RoutedUICommand                Command52 = new RoutedUICommand();
        public static RoutedUICommand                Command53 = new RoutedUICommand();
        /// <summary>
        /// The last of the fifty-four fields, which are numbered Command01 to Command54 with no
        /// gaps.
        /// </summary>
        public static RoutedUICommand                Command54 = new RoutedUICommand();
    }
}
