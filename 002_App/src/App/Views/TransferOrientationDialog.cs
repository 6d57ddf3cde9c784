using System.Windows;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    /// <summary>
    /// The confirmation of an orientation transfer between two set-ups of one station
    /// (StationCalculator.TransferOrientation): one row per angle link (point, direction in the
    /// first and in the second set-up, angle error) and the common angle offset, which the
    /// calculator computes from the links first (ComputeAngleOffset, as AngleLinkView's OK does).
    /// OK applies the offset to the second set-up (DialogResult true); Cancel leaves both set-ups
    /// as they are.
    /// </summary>
    public sealed class TransferOrientationDialog : Window
    {
        public TransferOrientationDialog(StationCalculator calculator, StationCalculator.LinkSet links)
        {
            calculator.ComputeAngleOffset(links);
            ValueFormatter formatter = GeometryFactory.GetFormatter();
            ListBox rows = new ListBox();
            for (int i = 0; i < links.Links().GetCount(); i++)
            {
                StationCalculator.AngleLink link = links.Links().GetLinkAt(i);
                rows.Items.Add(formatter.Format(link.FirstMeas().PntId(), ValueFormatter.FormatOptions.Full)
                    + " " + formatter.Format(link.FirstMeas().GetHzAngle())
                    + " " + formatter.Format(link.SecondMeas().GetHzAngle())
                    + " " + formatter.Format(link.AngleError()));
            }
            TextBlock offset = new TextBlock();
            offset.Text = formatter.Format(links.AngleOffset());

            StackPanel buttons = DialogHelper.CreateOkCancelButtons(this);

            DockPanel root = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            DockPanel.SetDock(offset, Dock.Bottom);
            root.Children.Add(buttons);
            root.Children.Add(offset);
            root.Children.Add(rows);
            Content = root;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
