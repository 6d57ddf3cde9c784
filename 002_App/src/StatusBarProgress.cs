using System;
using System.Windows.Controls;

/// <summary>
/// A progress shown in the main window's status bar instead of a window of its own
/// (ViewFactory2, ProgressDialog.DialogKind.StatusBar): a progress bar handed to the status reporter
/// (AppHost.GetReportWriter) under the status kind, with the file name as its text. Position, range
/// and key work as in ProgressController; Flush takes the bar off the status bar again.
/// </summary>
internal sealed class StatusBarProgress : IStorageSession
{
    private readonly ProgressBar bar = new ProgressBar();
    private StatusTypes.StatusKind kind = StatusTypes.StatusKind.Generic;
    private long minimum,
                 maximum,
                 position;
    private string text;
    private bool shown;
    private bool visible;

    public StatusBarProgress()
    {
        bar.Width = 150;
        bar.Height = 14;
    }

    public long GetPosition()
    {
        return position;
    }

    public void SetPosition(long value)
    {
        position = value;
        Show();
        AppHost.RunOnUiThread(() => bar.Value = value);
    }

    public void SetTitle(string value)
    {
        SetFileName(value);
    }

    public void SetFileName(string value)
    {
        // Line breaks become spaces so the status line stays on one line, as in ProgressController.
        text = string.IsNullOrEmpty(value) ? string.Empty : value.Replace('\r', ' ').Replace('\n', ' ');
        Show();
        AppHost.GetReportWriter()?.ReportText(kind, text);
    }

    public bool IsOpen()
    {
        return visible;
    }

    public void SetReadOnly(bool value)
    {
        visible = value;
    }

    /// <summary>
    /// The status bar has no close button, so the user cannot cancel it.
    /// </summary>
    public bool IsUpgraded()
    {
        return false;
    }

    public void SetRange(long min, long max)
    {
        minimum = min;
        maximum = max;
        AppHost.RunOnUiThread(() =>
        {
            bar.Minimum = min;
            bar.Maximum = max;
        });
    }

    public void SetKey(string value)
    {
        if (value != null)
        {
            SetFileName(value);
        }
        SetPosition(GetPosition() + 1);
    }

    /// <summary>
    /// Chooses the status area; a bar already shown moves there.
    /// </summary>
    public void SetStatusKind(StatusTypes.StatusKind value)
    {
        if (shown && value != kind)
        {
            Flush();
        }
        kind = value;
    }

    public void Flush()
    {
        if (shown)
        {
            AppHost.GetReportWriter()?.ClearElement(kind, bar);
            shown = false;
        }
    }

    public void Dispose()
    {
        Flush();
    }

    private void Show()
    {
        if (!shown && AppHost.GetReportWriter() != null)
        {
            AppHost.GetReportWriter().ReportElement(kind, bar, text);
            shown = true;
        }
    }
}
