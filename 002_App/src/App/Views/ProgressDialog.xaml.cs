using System;
using System.ComponentModel;
using System.Windows;

namespace App.Views
{
    public sealed partial class ProgressDialog : Window
    {
        /// <summary>
        /// Must be assigned before the user can cancel or close the window, since both handlers
        /// call CancelAsync on it.
        /// </summary>
        public BackgroundWorker Worker;
        private bool cancelled;

        public ProgressDialog()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Closed += OnWindowClosed;
            progressBar.Minimum = 0d;
        }

        public bool IsCancelled()
        {
            return cancelled;
        }

        public void SetRange(int minimum, int maximum)
        {
            progressBar.Minimum = minimum;
            progressBar.Maximum = maximum;
        }

        public void SetProgress(int value)
        {
            progressBar.Value = value;
        }

        /// <summary>
        /// Disables the button so cancel can only be requested once, and relabels it while the
        /// worker winds down.
        /// </summary>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            cancelButton.Content = CacheDecoder.LookupString(1405747370);
            cancelButton.IsEnabled = false;
            cancelled = true;
            Worker.CancelAsync();
        }

        /// <summary>
        /// Closing the window counts as cancelling, so the worker is stopped either way.
        /// </summary>
        public void OnWindowClosed(object sender, EventArgs e)
        {
            cancelled = true;
            Worker.CancelAsync();
        }
    }
}
