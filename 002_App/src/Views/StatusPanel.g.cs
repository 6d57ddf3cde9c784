namespace Views {

    public sealed partial class StatusPanel : DialogBase {

        public StatusPanel() {
            InitializeComponent();
            InitializeDialog();
        }
    }
}
