/*
 * Shows a distance as text formatted with the default format style, and keeps the last value
 * passed to SetDistance.
 */
using Zalsatra.Core.BaseTypes;

namespace Views
{
	public sealed partial class DistanceEditor : ViewBase
	{
		private GDistance distance;
		private FormatStyle formatStyle = FormatterRegistry.GetDefault();

		public DistanceEditor()
		{
			InitializeComponent();
			SetCaption(StringLookup.Get(-1417873364));
			valueTextBox.Style = StyleProvider.GetStyle(this, StringLookup.Get(-1417873324));
		}

		public void SetDistance(GDistance value)
		{
			SetText(formatStyle.Format(value));
			distance = value;
		}
	}
}
