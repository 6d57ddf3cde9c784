/*
 * Shows a text value in a text box styled through a looked-up style; SetText writes the given
 * string straight into that box.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
namespace App.Views;

/// <summary>
/// Interaction logic for SlopeInputTypeDialog.xaml
/// </summary>
public sealed partial class TextDisplayPanel : ViewBase
{
  public TextDisplayPanel()
  {
    InitializeComponent();
    ValueTextBox.Style = StyleProvider.TryFindStyle(this, CacheDecoder.LookupString(1405756463));
  }

  override public void SetText(string valueText)
  {
    ValueTextBox.Text = valueText;
  }
}
