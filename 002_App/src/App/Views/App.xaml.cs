/*
 * Declares a view whose constructor only loads its XAML-declared layout.
 */
namespace App.Views {
  using System.Runtime.CompilerServices;
  using System.Windows;

  public sealed partial class LoginWindow : LoadableView {

    public LoginWindow() {
      this.InitializeComponent();
    }
  }
}
