namespace Views {

    public sealed partial class StatusPanel : App.Views.DialogWindowBase {

        public StatusPanel() {
            InitializeComponent();
            InitializeWindow();
        }
    }
}
