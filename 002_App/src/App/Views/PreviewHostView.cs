/*
 * Dialog window that builds its generated components, then runs the base window setup.
 */
namespace App.Views
{
  public sealed partial class PreviewHostView : DialogWindowBase
  {
    public PreviewHostView()
    {
      this.InitializeComponent();
      this.InitializeWindow();
    }
  }
}
