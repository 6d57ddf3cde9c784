namespace App.Views
{
    public sealed partial class ComponentView : ViewBase
    {
        // Methods
        public ComponentView() => this.InitializeComponent();
    }
}
