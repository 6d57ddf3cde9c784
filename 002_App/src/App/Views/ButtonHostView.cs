/*
 * Dialog window that builds its generated components, then runs the base window setup.
 */
namespace App.Views
{
  public sealed partial class ButtonHostView : DialogWindowBase
  {
    public ButtonHostView()
    {
      this.InitializeComponent();
      this.InitializeWindow();
    }
  }
}
