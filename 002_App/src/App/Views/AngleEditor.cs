/*
 * Editor control for an angle: construction styles its AngleBox, and ShowAngle shows the angle as
 * formatted text and then records the GAngle value itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    public sealed partial class AngleEditor : AngleInputBase
    {
        public AngleEditor()
        {
            this.InitializeComponent();
            this.AngleBox.Style = StyleProvider.FindStyle(this, CacheDecoder.LookupString(1405759179));
        }

        public void ShowAngle(Zalsatra.Core.BaseTypes.GAngle angle) {
            this.ShowText(GeometryFactory.GetFormatter().Format(angle));
            this.SetAngle(angle);
        }
    }
}
