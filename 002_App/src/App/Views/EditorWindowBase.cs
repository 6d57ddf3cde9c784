namespace App.Views
{
    /// <summary>
    /// Base of the program's editor windows (station editor, EDM calibration check, chainage tool,
    /// traverse view); dialog pages (PageBase) that the program opens and lists as tool windows.
    /// </summary>
    public class EditorWindowBase : PageBase
    {
        public EditorWindowBase()
        {
        }

        /// <summary>
        /// How a bound control of an editor window is laid out (SetLayout).
        /// </summary>
        [System.Flags]
        public enum LayoutFlags
        {
            None = 0,
            Stretch = 1,
            ReadOnly = 2
        }

        /// <summary>
        /// Stretch makes the bound control fill its cell across; ReadOnly lets it show its value but
        /// take no input.
        /// </summary>
        public void SetLayout(ControlBinding binding, LayoutFlags flags)
        {
            if ((flags & LayoutFlags.Stretch) != 0)
            {
                System.Windows.FrameworkElement element = DialogHelper.FindElementByGroup(this, binding.Key(), binding.Scope());
                if (element != null)
                {
                    element.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                }
            }
            if ((flags & LayoutFlags.ReadOnly) != 0)
            {
                SetReadOnly(binding, true);
            }
        }
    }
}
