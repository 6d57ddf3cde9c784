#pragma warning disable CS1591

namespace App.Views {
    public sealed partial class AngleInputPanel : DefaultPlaceholder {
        private Zalsatra.Core.BaseTypes.GAngle angle;
        private ValueFormatter formatter = GeometryFactory.CreateFormatter();
        public AngleInputPanel() {
            InitializeComponent();
            ((System.Windows.FrameworkElement)ValueBox).Style = StyleProvider.TryFindStyle(this, CacheDecoder.LookupString(1405760150));
        }
        public void SetAngle(Zalsatra.Core.BaseTypes.GAngle value) {
            ShowText(formatter.Format(value));
            angle = value;
        }
    }
}
