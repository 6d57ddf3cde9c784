using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// The point settings of a report source (CommandBindings.PointSettings_Executed opens
    /// PointSettingsWindow for coordinates, PointIdDialog for measurements and this window for
    /// reports): how the report writes its points, the point options of the user settings'
    /// ReportSettings (labels, input points, cadastre point numbers). OK stores them and tells the
    /// settings' listeners; Cancel or closing the window leaves them as they were. The window is
    /// opened modeless, so its buttons close it themselves.
    /// </summary>
    public sealed class ReportSettingsWindow : ComponentBase
    {
        private readonly CheckBox showLabels = new CheckBox();
        private readonly CheckBox printInputPoints = new CheckBox();
        private readonly CheckBox ignoreCadastrePointNumbers = new CheckBox();

        public ReportSettingsWindow()
        {
            ReportSettings settings = AppHost.GetUserSettings().GetReportSettings();
            showLabels.Content = GetCaption("ShowLabelsLabel");
            showLabels.IsChecked = settings.ShowLabels;
            printInputPoints.Content = GetCaption("PrintInputPointsLabel");
            printInputPoints.IsChecked = settings.PrintInputPoints;
            ignoreCadastrePointNumbers.Content = GetCaption("IgnoreCadastrePointNumbersLabel");
            ignoreCadastrePointNumbers.IsChecked = settings.IgnoreCadastrePointNumbers;

            Button ok = new Button();
            ok.Content = ResourceStrings6.OkLabel();
            ok.IsDefault = true;
            ok.Click += (sender, e) => { Apply(); Close(); };
            Button cancel = new Button();
            cancel.Content = ResourceStrings6.CancelLabel();
            cancel.IsCancel = true;
            cancel.Click += (sender, e) => Close();
            StackPanel buttons = new StackPanel();
            buttons.Orientation = Orientation.Horizontal;
            buttons.HorizontalAlignment = HorizontalAlignment.Right;
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            StackPanel root = new StackPanel();
            root.Margin = new Thickness(12);
            root.Children.Add(showLabels);
            root.Children.Add(printInputPoints);
            root.Children.Add(ignoreCadastrePointNumbers);
            root.Children.Add(buttons);
            Content = root;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// A caption of the window, read from the views' resources under its name, as ResourceStrings6
        /// reads the OK and Cancel labels.
        /// </summary>
        private static string GetCaption(string name)
        {
            return ResourceStrings4.GetResourceManager().GetString(name, ResourceStrings4.GetResourceCulture());
        }

        /// <summary>
        /// Stores the checked options in the report settings and reports the change.
        /// </summary>
        public void Apply()
        {
            ReportSettings settings = AppHost.GetUserSettings().GetReportSettings();
            settings.ShowLabels = showLabels.IsChecked == true;
            settings.PrintInputPoints = printInputPoints.IsChecked == true;
            settings.IgnoreCadastrePointNumbers = ignoreCadastrePointNumbers.IsChecked == true;
            SettingsManager.GetChangeTracker().NotifyChanged(settings, null);
        }
    }
}
