/*
 * A view that shows a distance as formatted text. Its caption and edit-box style are looked up in
 * the constructor.
 */
using Zalsatra.Core.BaseTypes;

namespace Views;

public sealed partial class UC_SectionForm2 : App.Views.ViewBase
{
  private GDistance currentDistance;
  private ValueFormatter distanceFormat = GeometryFactory.GetFormatter();

  public UC_SectionForm2()
  {
    InitializeComponent();
    Caption = StringLookup.Get(-1417873364);
    EditBox.Style = StyleProvider.FindStyle(this, StringLookup.Get(-1417873324));
  }

  /// <summary>
  /// Sets the text from the shared formatter first, then keeps the raw distance in currentDistance.
  /// </summary>
  public void SetDistance(GDistance distance)
  {
    SetText(distanceFormat.Format(distance));
    currentDistance = distance;
  }
}
