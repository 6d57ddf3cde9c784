namespace App.Views
{
    /// <summary>
    /// Interaction logic for MainWindow3.xaml
    /// </summary>
    public sealed partial class MainWindow3 : LoadableView
    {
        #region Ctor
        /// <summary>
        /// Sealed, so no view can derive from this window.
        /// </summary>
        public MainWindow3()
        {
            // Loads the markup root as LoadableView; without it the window stays empty.
            InitializeComponent();
        }
        #endregion
    }
}
