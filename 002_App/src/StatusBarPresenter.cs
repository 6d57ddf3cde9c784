/*
 * Routes status-bar updates to the main window's progress view, keyed by StatusKind. SetText and
 * GetElement map each kind to one control. ReportText and ReportProgress send that work to the UI
 * thread, because WPF controls may only be touched from the thread that owns them. ReportElement
 * and ClearElement are meant to be used as a pair: they show a caller's visual in a status slot
 * and then take it away again. ApplyFont restyles a slot and sets its font size from a base size
 * that is shared across every instance.
 */
using System.Windows;
using System.Windows.Controls;
using App.Views;
using StatusKind = StatusTypes.StatusKind;

public sealed class StatusBarPresenter : IStatusReporter
{
    private readonly MainWindow8 mainWindow;
    /// <summary>
    /// Holds the base font size for ApplyFont. Zero means no size has been captured yet. Because
    /// the field is static, the first element that passes through sets the base for all presenters.
    /// </summary>
    private static double frameSmallTitleFontSize = 0;

    public StatusBarPresenter(MainWindow8 mainWindow)
    {
        this.mainWindow = mainWindow;
    }

    public void SetText(StatusKind position, string message)
    {
        // Touches controls directly, so callers off the UI thread should use ReportText instead. A
        // missing window or view is ignored silently.
        if (mainWindow?.ProgressView == null)
        {
            return;
        }

        // SystemMessages is checked on its own, outside the chain below. It writes only Message, and none
        // of the later branches match it.
        if (position == StatusKind.SystemMessages)
        {
            mainWindow.ProgressView.Message.Text = message;
        }

        if (position == StatusKind.Generic)
        {
            mainWindow.ProgressView.Message2.Text = message;
        }
        else if (position == StatusKind.ItemsCount)
        {
            mainWindow.ProgressView.ItemsCount.Text = message;
        }
        else if (position == StatusKind.SelectedItemsCount)
        {
            mainWindow.ProgressView.SelectedItemsCount.Text = message;
        }
    }

    /// <summary>
    /// For the four known kinds, returns null when the window or view is missing. ApplyFont relies
    /// on that null to skip its work.
    /// </summary>
    public FrameworkElement GetElement(StatusKind position)
    {
        if (position == StatusKind.SystemMessages)
        {
            return mainWindow?.ProgressView?.Message;
        }
        if (position == StatusKind.Generic)
        {
            return mainWindow?.ProgressView?.Message2;
        }
        if (position == StatusKind.ItemsCount)
        {
            return mainWindow?.ProgressView?.ItemsCount;
        }
        if (position == StatusKind.SelectedItemsCount)
        {
            return mainWindow?.ProgressView?.SelectedItemsCount;
        }

        // Any other kind, such as BackgroundProgress, is logged and then falls back to the
        // Message2 control.
        Logger.Log(CacheDecoder.LookupString(1405960790), position, null, Logger.LogOptions.None);

        return mainWindow.ProgressView.Message2;
    }

    public void ReportText(StatusKind position, string message)
    {
        if (mainWindow == null)
        {
            return;
        }
        UiDispatcher.RunOnUiThread(() =>
        {
            SetText(position, message);
        });
    }

    /// <summary>
    /// Показать произвольный визуальный элемент на панели статуса
    /// </summary>
    public void ReportElement(StatusKind position, FrameworkElement visual, string title)
    {
        AppHost.RunOnUiThread(() =>
        {
            // Generic hides the Message2 text and shows PlaceHolder in its place. Clearing first
            // keeps at most one caller visual in the slot.
            if (position == StatusKind.Generic)
            {
                mainWindow.ProgressView.Message2.Visibility = Visibility.Collapsed;
                mainWindow.ProgressView.PlaceHolder.Visibility = Visibility.Visible;
                mainWindow.ProgressView.PlaceHolder.Children.Clear();
                mainWindow.ProgressView.PlaceHolder.Children.Add(visual);
            }
            else if (position == StatusKind.BackgroundProgress)
            {
                // Visuals pile up here until ClearElement removes each one.
                mainWindow.ProgressView.BackgroundProgress.Children.Add(visual);
            }
        });
    }

    public void ClearElement(StatusKind position, FrameworkElement visual)
    {
        AppHost.RunOnUiThread(() =>
        {
            if (position == StatusKind.Generic)
            {
                // Undoes the Generic swap. It removes every child of PlaceHolder, not only the
                // visual passed in.
                mainWindow.ProgressView.Message2.Visibility = Visibility.Visible;
                mainWindow.ProgressView.PlaceHolder.Visibility = Visibility.Collapsed;
                mainWindow.ProgressView.PlaceHolder.Children.Clear();
            }
            else if (position == StatusKind.BackgroundProgress)
            {
                mainWindow.ProgressView.BackgroundProgress.Children.Remove(visual);
            }
        });
    }

    public void ReportText(StatusKind position, int message)
    {
        // The number is formatted with ToString under the current culture.
        ReportText(position, message.ToString());
    }

    /// <summary>
    /// Set font size of status element
    /// </summary>
    public void ApplyFont(StatusKind position, DataItem font, DataContext newFontSize)
    {
        FrameworkElement status = GetElement(position);
        if (status == null)
        {
            return;
        }
        TextBlock textBlock = status as TextBlock;

        // The first call records the element's current size as the base.
        if (frameSmallTitleFontSize == 0)
        {
            frameSmallTitleFontSize = textBlock.FontSize;
        }

        ServiceHolder2.GetDefaultService().Populate(status, font, newFontSize);

        // Doubling needs both the OtherBold flag and Big. For example, a base of 12 becomes 24,
        // and any other combination sets it back to 12.
        if ((font & DataItem.OtherBold) != 0 && newFontSize == DataContext.Big)
        {
            if (textBlock != null && frameSmallTitleFontSize > 0)
            {
                textBlock.FontSize = frameSmallTitleFontSize * 2.0;
            }
        }
        else
        {
            if (textBlock != null && frameSmallTitleFontSize > 0)
            {
                textBlock.FontSize = frameSmallTitleFontSize;
            }
        }
    }

    public void ReportProgress(StatusKind position, DataItem font, DataContext newFontSize = DataContext.Big)
    {
        if (mainWindow == null)
        {
            return;
        }
        // Defaults to Big, so only the font flag decides whether the size doubles.
        UiDispatcher.RunOnUiThread(() =>
        {
            ApplyFont(position, font, newFontSize);
        });
    }
}
