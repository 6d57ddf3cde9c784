using System.Windows;
using System.Windows.Controls;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    /// The selection panel of a measurement source (polar, orthogonal, levelling), the counterpart
    /// of ProjectWindow for coordinates (CommandBindings.Project_Executed, UiLabels): its buttons
    /// select, deselect or toggle every record of the source, or select the records carrying an
    /// attribute (deactivated, highlighted, locked, orientation, station), through the same
    /// PointRangeSelector ProjectWindow runs. The panel works on the current data source until
    /// SetDataSource names another, and stays open for the next action.
    /// </summary>
    public sealed class ProjectPanel : ComponentBase
    {
        private readonly PointRangeSelector _pt = new();
        private GDataSource source = AppHost.CurrentDataSource;

        public ProjectPanel()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;

            StackPanel actions = new StackPanel();
            actions.Margin = new Thickness(12);
            AddAction(actions, Catalog.ActionButton1Tip(), SelectionMode.SelectionSelected);
            AddAction(actions, Catalog.ActionButton2Tip(), SelectionMode.SelectionNotSelected);
            AddAction(actions, Catalog.ActionButton3Tip(), SelectionMode.SelectionToggled);
            AddAction(actions, Catalog.ActionButton4Text(), SelectionMode.AttrDeactivated);
            AddAction(actions, Catalog.ActionButton5Text(), SelectionMode.AttrHighlighted);
            AddAction(actions, Catalog.ActionButton6Text(), SelectionMode.AttrLocked);
            AddAction(actions, Catalog.ActionButton7Text(), SelectionMode.AttrOrientation);
            AddAction(actions, Catalog.ActionButton8Text(), SelectionMode.AttrStation);

            Button closeButton = new Button();
            closeButton.Content = ResourceStrings6.CancelLabel();
            closeButton.MinWidth = 80;
            closeButton.IsCancel = true;
            closeButton.HorizontalAlignment = HorizontalAlignment.Right;
            closeButton.Margin = new Thickness(12, 0, 12, 12);
            closeButton.Click += (sender, e) => Close();

            StackPanel root = new StackPanel();
            root.Children.Add(actions);
            root.Children.Add(closeButton);
            Content = root;
        }

        private void AddAction(StackPanel actions, string caption, SelectionMode mode)
        {
            Button button = new Button();
            button.Content = caption;
            button.MinWidth = 200;
            button.Margin = new Thickness(0, 0, 0, 4);
            button.Click += (sender, e) => Run(mode);
            actions.Children.Add(button);
        }

        public GDataSource GetDataSource()
        {
            return source;
        }

        public void SetDataSource(GDataSource value)
        {
            source = value;
        }

        /// <summary>
        /// Runs one selection on the panel's source; an attribute selection selects the matching
        /// records and leaves the others as they are. Without a source nothing runs.
        /// </summary>
        private bool Run(SelectionMode mode)
        {
            _pt.SetPrimarySource(GetDataSource());
            _pt.SetSelectionOptions(SelectionOptions.MatchAll | SelectionOptions.AddToSelection);
            _pt.SetSelectionMode(mode);
            return _pt.Execute();
        }
    }
}
