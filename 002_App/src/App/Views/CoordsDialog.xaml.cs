/*
 * Shows one distance as text: the constructor sets the caption and looks up a style for the text
 * box, and SetDistance formats the value with this instance's formatter, displays it, then keeps
 * the raw value.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
namespace App.Views;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// Interaction logic for CoordsDialog.xaml
/// </summary>
public sealed partial class DistanceDisplayPanel : DefaultPlaceholder
{
  public DistanceDisplayPanel()
  {
    InitializeComponent();
    Caption = CacheDecoder.LookupString(1405758550);
    DistanceTextBox.Style = StyleProvider.TryFindStyle(this, CacheDecoder.LookupString(1405748190));
  }
  
  public void SetDistance(Zalsatra.Core.BaseTypes.GDistance l)
  {
    SetText(formatter.Format(l));
    distance = l;
  }

  private Zalsatra.Core.BaseTypes.GDistance distance;
  private ValueFormatter formatter = GeometryFactory.CreateFormatter();
}
