/*
 * A sealed dialog window that only runs its generated component setup and the base window
 * initialisation.
 */
namespace App.Views
{
    public sealed partial class VerticalMultiPartTemporaryPointsWindow : DialogWindowBase
    {
        public VerticalMultiPartTemporaryPointsWindow()
        {
            this.InitializeComponent();
            InitializeWindow();
        }
    }
}
