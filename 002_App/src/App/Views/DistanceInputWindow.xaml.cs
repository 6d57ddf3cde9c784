using Zalsatra.Core.BaseTypes;

namespace App.Views
{
  public sealed partial class DistanceInputWindow: DefaultPlaceholder
  {
    private GDistance PreviousHi;
    private ValueFormatter formatter=GeometryFactory.CreateFormatter();
    public DistanceInputWindow()
    {
      InitializeComponent();
      Caption = CacheDecoder.LookupString(1405756495);
      DistanceTextBox.Style = StyleProvider.FindStyle( this, "TextBoxStyle1" );
    }
    public void SetDistance(GDistance val)
    {
      // The last distance set is kept next to the formatted text shown.
      SetText(formatter.Format(val)); PreviousHi = val;
    }
  }
}
