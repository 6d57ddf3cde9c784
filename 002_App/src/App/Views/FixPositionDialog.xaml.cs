/*
 * Declares a view whose only code loads its XAML-declared layout.
 */
namespace App.Views {
  using System.Runtime.CompilerServices;
  using System.Windows;

  public sealed partial class HelpWindow : ViewBase {

    public HelpWindow() {
      this.InitializeComponent();
    }
  }
}
