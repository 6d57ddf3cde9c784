using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;

namespace Views {

    public sealed partial class DistanceEditor2 : App.Views.ViewBase {

        private GDistance distance;

        private ValueFormatter format = GeometryFactory.GetFormatter();

        public DistanceEditor2() {
            InitializeComponent();
            Caption = StringLookup.GetString(-1417873364);
            ValueBox.Style = StyleProvider.FindStyle(this, StringLookup.GetString(-1417873324));
        }

        public void SetDistance(GDistance value) {
            SetText(format.Format(value));
            distance = value;
        }
    }
}
