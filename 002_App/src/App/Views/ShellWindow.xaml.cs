using System.Windows;

namespace App.Views
{
    public sealed partial class ShellWindow : ListPanel
    {
        private DiagramControl shellModel;
        private string selectedName;

        public ShellWindow()
        {
            InitializeComponent();
            // The handler is attached before content is set, so size changes during the first
            // layout reach it.
            SizeChanged += OnSizeChanged;
            // Content and Refresh both go through GetShellModel, so they use the same lazily
            // created diagram.
            Content = GetShellModel().GetVisualElement();
            GetShellModel().Refresh();
        }

        public DiagramControl GetShellModel()
        {
            // Created on first use and kept for the window's lifetime.
            if (shellModel == null)
            {
                shellModel = new DiagramControl(ReaderKind.Default);
            }
            return shellModel;
        }

        public string GetSelectedName()
        {
            return selectedName;
        }

        public void SetSelectedName(string name)
        {
            selectedName = name;
        }

        public void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
    }
}
