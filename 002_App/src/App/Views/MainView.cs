using System;
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// The network adjustment window of a HostWindow shell (MODULE_NET): a tool page hands it an
    /// adjustment runner (MessageCommand, through AppHost.GetActiveTool), the window runs the
    /// adjustment when it is shown and shows the runner's protocol text. Closing the window
    /// releases its shell (RequestClose), as the point list window does with its ViewWindow.
    /// </summary>
    public sealed class MainView : Window
    {
        private global::HostWindow shell;
        private AdjustmentRunner2 runner;
        private readonly TextBox protocol = new TextBox();

        public MainView()
        {
            Width = 800;
            Height = 600;
            protocol.IsReadOnly = true;
            protocol.AcceptsReturn = true;
            protocol.FontFamily = new System.Windows.Media.FontFamily("Courier New");
            protocol.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            protocol.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Content = protocol;
            Loaded += new RoutedEventHandler(OnLoaded);
            Closed += new EventHandler(OnClosed);
        }

        public global::HostWindow GetShell()
        {
            return shell;
        }

        public void SetShell(global::HostWindow value)
        {
            shell = value;
        }

        public AdjustmentRunner2 GetAdjustmentRunner()
        {
            return runner;
        }

        public void SetAdjustmentRunner(AdjustmentRunner2 value)
        {
            runner = value;
        }

        /// <summary>Runs the handed adjustment and shows its protocol.</summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (runner == null)
            {
                return;
            }
            runner.RunAdjustment();
            if (runner.GetDocument() != null)
            {
                protocol.Text = runner.GetDocument().GetText();
            }
            shell?.UpdateTitle(this, null);
        }

        private void OnClosed(object sender, EventArgs e)
        {
            shell?.RequestClose();
        }

        public void CloseView()
        {
            Close();
        }
    }
}
