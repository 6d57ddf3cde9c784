#pragma warning disable CS1591

namespace App.Views {
    public sealed partial class AngleDisplayPanel : DefaultPlaceholder {
        private Zalsatra.Core.BaseTypes.GAngle angle;
        private ValueFormatter formatter = GeometryFactory.CreateFormatter();
        public AngleDisplayPanel() {
            InitializeComponent();
            ((System.Windows.FrameworkElement)ValueBox).Style = StyleProvider.TryFindStyle(this, CacheDecoder.LookupString(1405747829));
        }
        public void SetAngle(Zalsatra.Core.BaseTypes.GAngle value) {
            ShowText(formatter.Format(value));
            angle = value;
        }
    }
}
