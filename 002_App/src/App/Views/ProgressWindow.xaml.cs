/*
 * A modal-style progress display for a BackgroundWorker. The caller sets the worker, the range and
 * the status text, then pushes values through UpdateProgress. Clicking Cancel or closing the
 * window marks the work as cancelled and, if a worker is set, requests its cancellation. Callers
 * poll IsCancelled to learn about it. The content panel starts collapsed.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace App.Views
{
    public sealed partial class ProgressWindow : PageBase
    {
        // ReSharper disable once InconsistentNaming
        private readonly string windowKey = string.Empty;
        private BackgroundWorker _backgroundWorker;
        private bool _isDisplayed;
        /// <summary>
        /// Only ever set to true inside this class, so once a cancel or close happens, IsCancelled
        /// stays true.
        /// </summary>
        private bool _asCanceled;

        public ProgressWindow()
        {
            InitializeComponent();
            ShowInTaskbar = false;
            SetPanelVisible(false);
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Closed += new EventHandler(OnClosed);
            // Starts the range at zero, matching the minimum that SetProgressMaximum uses.
            ProgressIndicator.Minimum = 0;
        }

        public override string GetWindowKey()
        {
            return windowKey;
        }

        public BackgroundWorker GetWorker()
        {
            return _backgroundWorker;
        }

        public void SetWorker(BackgroundWorker value)
        {
            _backgroundWorker = value;
        }

        public string GetStatusText()
        {
            return StatusText.Text;
        }

        public void SetStatusText(string value)
        {
            StatusText.Text = value;
        }

        public bool IsPanelVisible()
        {
            return _isDisplayed;
        }

        public void SetPanelVisible(bool value)
        {
            // The flag and ContentHost's visibility are kept in step. Collapsed means the panel
            // takes no layout space.
            _isDisplayed = value;
            if (_isDisplayed)
            {
                ContentHost.Visibility = Visibility.Visible;
            }
            else
            {
                ContentHost.Visibility = Visibility.Collapsed;
            }
        }

        public bool IsCancelled()
        {
            return _asCanceled;
        }

        private void SetCancelled(bool value)
        {
            _asCanceled = value;
        }

        /// <summary>
        /// The long bounds are converted to the progress bar's double properties.
        /// </summary>
        public void SetProgressRange(long vMin, long vMax)
        {
            ProgressIndicator.Minimum = vMin;
            ProgressIndicator.Maximum = vMax;
        }

        public void SetProgressMaximum(long vMax)
        {
            SetProgressRange(0, vMax);
        }

        private void SetProgressValue(long val)
        {
            ProgressIndicator.Value = val;
        }

        public void UpdateProgress(long val)
        {
            SetProgressValue(val);
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            // Replaces the panel content with a fixed text and disables it, so Cancel cannot be
            // clicked again. The worker is only asked to stop and must check for cancellation
            // itself.
            ContentHost.Content = "Aborting";
            ContentHost.IsEnabled = false;
            SetCancelled(true);

            if (GetWorker() != null)
            {
                GetWorker().CancelAsync();
            }
        }

        public void OnClosed(object sender, EventArgs e)
        {
            // Closing counts as cancelling, so a worker that is still running is asked to stop.
            SetCancelled(true);

            if (GetWorker() != null)
            {
                GetWorker().CancelAsync();
            }
        }
    }
}
