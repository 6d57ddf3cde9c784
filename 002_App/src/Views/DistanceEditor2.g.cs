using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;

namespace Views {

    public sealed partial class DistanceEditor2 : App.Views.ViewBase {

        private GDistance distance;

        private FormatStyle format = FormatterRegistry.GetFormatStyle();

        public DistanceEditor2() {
            InitializeComponent();
            SetCaption(StringLookup.GetString(-1417873364));
            ValueBox.Style = StyleProvider.FindStyle(this, StringLookup.GetString(-1417873324));
        }

        public void SetDistance(GDistance value) {
            ShowMessage(format.Format(value));
            distance = value;
        }
    }
}
