using System.Windows.Forms;
using Zalsatra.Core.Io;

/// <summary>
/// The open dialog in which the sheet export (Importer) lets the user choose its template
/// workbook: it starts at the remembered template (SetInitialPath) and gives the chosen file.
/// </summary>
public sealed class TemplateFileDialog : DialogBase
{
    public TemplateFileDialog() : base(DialogBase.DialogKind.ExportDataFile)
    {
    }

    /// <summary>
    /// True when a file was chosen with OK, false when the dialog was cancelled.
    /// </summary>
    public bool? ShowDialog()
    {
        using (OpenFileDialog dialog = new OpenFileDialog())
        {
            dialog.CheckFileExists = true;
            PrepareDialog(dialog);
            return RunDialog(dialog);
        }
    }

    /// <summary>
    /// The template chosen (or the one the dialog started with).
    /// </summary>
    public GPathName GetSelectedPath()
    {
        return GetFileName();
    }
}
