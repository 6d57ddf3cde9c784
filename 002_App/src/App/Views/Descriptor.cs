using System;
using System.Windows.Input;

namespace App.Views
{
    /// <summary>
    /// A command of the program's command table (Descriptors): its caption is the command text, the
    /// second text its name. A tool command names the window it opens (GetWindowType); a command
    /// given no name takes its text as name.
    /// </summary>
    public sealed class Descriptor : RoutedUICommand
    {
        private readonly Type windowType;

        public Descriptor()
        {
        }

        public Descriptor(string text, string name) : base(text, string.IsNullOrEmpty(name) ? text : name, typeof(Descriptor))
        {
        }

        public Descriptor(Type windowType, string text, string name) : base(text, string.IsNullOrEmpty(name) ? text : name, typeof(Descriptor))
        {
            this.windowType = windowType;
        }

        /// <summary>
        /// The window the command opens; null for a command that opens none.
        /// </summary>
        public Type GetWindowType()
        {
            return windowType;
        }
    }
}
