using Zalsatra.Core.Io;

namespace App.Views
{
    /// <summary>
    /// Окно просмотра расположения
    /// </summary>
    public sealed partial class PathDialog : ViewWindowBase
    {
        public PathDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moves the embedded shell view to the given path: its engine opens the file there.
        /// </summary>
        public void OpenPath(GPathName path)
        {
            Shell.GetShellModel().IsReadOnlyFile(path);
        }
    }
}
