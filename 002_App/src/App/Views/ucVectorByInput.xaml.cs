using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    public sealed partial class DistanceInputControl : DefaultPlaceholder
    {
        private GDistance distance;
        private ValueFormatter formatter = GeometryFactory.CreateFormatter();

        public DistanceInputControl()
        {
            InitializeComponent();
            Caption = CacheDecoder.LookupString(1405756495);
            distanceTextBox.Style = StyleProvider.FindStyle(this, CacheDecoder.LookupString(1405756503));
        }

        /// <summary>
        /// Shows the formatted text first and then stores the value, so the display follows the
        /// formatter's output.
        /// </summary>
        public void SetDistance(GDistance distance)
        {
            SetText(formatter.Format(distance));
            this.distance = distance;
        }
    }
}
