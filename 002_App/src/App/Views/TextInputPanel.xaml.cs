/*
 * Text input view whose box gets a style from StyleResolver once the XAML components exist.
 */
using System.Windows;
using System.Windows.Controls;


namespace App.Views
{
  public sealed partial class TextInputPanel : ViewBase
  {
    public TextInputPanel()
    {
      this.InitializeComponent();
      this.InputBox.Style = StyleResolver.FindStyle(this, ResourceLookup.LookupString(1405758147));
    }
  }
}
