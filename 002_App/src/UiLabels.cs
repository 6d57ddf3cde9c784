/*
 * Groups small UI-side types: a static table of display strings resolved through CacheDecoder, two
 * plain option holders for import and export, and EditorLauncher, which picks a view for a data
 * source by its kind. None of these types calls the others; they share only the lookup helper and
 * the logger.
 */
using System;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Each field is public, static and writable, filled by static initializers before first use; any
/// code may reassign it, and later readers see the new value.
/// </summary>
internal static class UiLabels
{
    public static string label01 = CacheDecoder.LookupString(1405695261);
    public static string label02 = CacheDecoder.LookupString(1405695254);
    public static string label03 = CacheDecoder.LookupString(1405695339);
    public static string label04 = CacheDecoder.LookupString(1405695358);
    public static string label05 = CacheDecoder.LookupString(1405695351);
    public static string label06 = CacheDecoder.LookupString(1405707211);
    public static string label07 = CacheDecoder.LookupString(1405695305);
    public static string label08 = CacheDecoder.LookupString(1405695297);
    public static string label09 = CacheDecoder.LookupString(1405695321);
    public static string label10 = CacheDecoder.LookupString(1405695148);
    public static string label11 = CacheDecoder.LookupString(1405695165);
    public static string label12 = CacheDecoder.LookupString(1405695158);
    public static string label13 = CacheDecoder.LookupString(1405695110);
    public static string label14 = CacheDecoder.LookupString(1405695131);
    public static string label15 = CacheDecoder.LookupString(1405695209);
    public static string label16 = CacheDecoder.LookupString(1405695225);
    public static string label17 = CacheDecoder.LookupString(1405695182);
}
/// <summary>
/// Plain import options; a new instance has both flags false and the target and path unset.
/// </summary>
public sealed class ImportOptions3
{
    private bool validate;
    private bool overwrite;
    private ImportTarget target;
    private string filePath;
    public ImportOptions3()
    {
    }
    public bool GetValidate()
    {
        return validate;
    }
    public void SetValidate(bool value)
    {
        validate = value;
    }
    public bool GetOverwrite()
    {
        return overwrite;
    }
    public void SetOverwrite(bool value)
    {
        overwrite = value;
    }
    public ImportTarget GetTarget()
    {
        return target;
    }
    public void SetTarget(ImportTarget value)
    {
        target = value;
    }
    public string GetFilePath()
    {
        return filePath;
    }
    public void SetFilePath(string value)
    {
        filePath = value;
    }
}
/// <summary>
/// Export state that mixes public fields written directly with private fields behind accessors;
/// only defaultLabel starts with a value, looked up again for each new instance.
/// </summary>
internal sealed class ExportContext
{
    private bool isLocked;
    public int countA;
    public int countB;
    public int countC;
    private ExportOwner owner;
    public string nameA;
    public string nameB;
    public string nameC;
    private string note;
    private bool flagA;
    public bool flagB;
    public string textA;
    public string textB;
    private string defaultLabel = CacheDecoder.LookupString(1405764890);
    public ExportContext()
    {
    }
    public bool GetIsLocked()
    {
        return isLocked;
    }
    public void SetIsLocked(bool value)
    {
        isLocked = value;
    }
    public string GetDefaultLabel()
    {
        return defaultLabel;
    }
    public void SetDefaultLabel(string value)
    {
        defaultLabel = value;
    }
    internal ExportOwner GetOwner()
    {
        return owner;
    }
    internal void SetOwner(ExportOwner value)
    {
        owner = value;
    }
    public string GetNote()
    {
        return note;
    }
    public void SetNote(string value)
    {
        note = value;
    }
    public bool GetFlagA()
    {
        return flagA;
    }
    public void SetFlagA(bool value)
    {
        flagA = value;
    }
}
public static class EditorLauncher
{
    /// <summary>
    /// IsCoordinates is checked before IsPolarOrOrthogonalOrLevelling, so a source that reports
    /// both gets a ProjectWindow. A null source, or one that matches neither check, is only logged.
    /// </summary>
    public static void ShowEditorFor(GDataSource source)
    {
        if (source == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405729612));
            return;
        }
        if (source.IsCoordinates())
        {
            ProjectWindow window = new ProjectWindow();
            window.SetDataSource(source);
            window.Show();
            return;
        }
        if (source.IsPolarOrOrthogonalOrLevelling())
        {
            ProjectPanel panel = new ProjectPanel();
            panel.SetDataSource(source);
            panel.Show();
            return;
        }
        Logger.Log(CacheDecoder.LookupString(1405729447));
    }
    /// <summary>
    /// Null info is logged and ignored; otherwise a SettingsDialog is built around it, and the
    /// result of ShowDialog is discarded.
    /// </summary>
    public static void ShowDialogFor(ExportSourceInfo info)
    {
        if (info == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405729431));
            return;
        }
        SettingsDialog dialog = new SettingsDialog(info);
        dialog.ShowDialog();
    }
}
