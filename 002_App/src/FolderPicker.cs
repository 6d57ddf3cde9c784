/*
 * Shows a folder browser, preset with the description and folder when usable, and returns the
 * chosen folder, or null unless confirmed with OK.
 */
using Zalsatra.Core.Io;

public static class FolderPicker
{
    public static PathName PickFolder(PathName folder, string description)
    {
        using var dialog = new System.Windows.Forms.FolderBrowserDialog();
        if (!string.IsNullOrWhiteSpace(description))
        {
            dialog.Description = description;
        }
        if (GPathCommonBase.IsValid(folder))
        {
            // Any exception from presetting the path is ignored, so the dialog still opens.
            try
            {
                dialog.SelectedPath = folder?.GetPath();
            }
            catch { }
        }
        dialog.ShowNewFolderButton = true;
        return dialog.ShowDialog() is System.Windows.Forms.DialogResult.OK ? new PathName(dialog.SelectedPath) : null;
    }
}
