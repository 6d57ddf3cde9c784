namespace App.Views
{
  public sealed partial class HostWindow : DialogWindowBase
  {
    public HostWindow()
    {
      this.InitializeComponent();
      // InitializeWindow runs after InitializeComponent so the dialog setup sees the hosted panel
      // already created.
      this.InitializeWindow();
    }
  }
}
