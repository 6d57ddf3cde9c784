using System.Text;
using System.Windows.Interop;
using Zalsatra.Core.Io;

/// <summary>
/// The report module on the connected database (CommandBindings.Report_Executed; ShellView holds it
/// as its controller). Prepare checks the module's licence and starts the maker's external report
/// program on the main window, a ciphered key and the connected database's connection values, as
/// ReportWindowFactory (the other version's ReportWindowFactory.cs) starts it; a started report
/// stands in ElementRegistry like the module shells, and leaving the registry releases its licence.
/// The report program is not part of this build: where it is missing, the start fails and Prepare
/// says so.
/// </summary>
public sealed class ReportData : IDisplayNamed
{
    private readonly ProjectManager projectManager;
    private ModuleInfo settings;
    private bool licensed;

    public ReportData(ProjectManager manager)
    {
        projectManager = manager;
        settings = new ModuleInfo(ModuleId.MODULE_GDMLINK, (int)GlobalState.Instance.Major, new BoolChangedHandler(OnLicenceChecked));
    }

    public ProjectManager GetProjectManager()
    {
        return projectManager;
    }

    public string GetDisplayName()
    {
        return nameof(ReportData);
    }

    public ModuleInfo GetSettings()
    {
        return settings;
    }

    public void SetSettings(ModuleInfo value)
    {
        settings = value;
    }

    public bool CanClose()
    {
        return true;
    }

    public bool Matches(string text)
    {
        return true;
    }

    private bool visible = true;

    /// <summary>
    /// Whether the report's host window (ShellView, IFlagSettings.IsVisible) is to be shown; a kept
    /// flag that ShellView sets.
    /// </summary>
    public bool IsVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    /// <summary>
    /// Whether the last licence check let the module run while the licence is valid
    /// (LicenseInfo.IsValid: the check is ready and the restricted mode a refusal sets is off).
    /// </summary>
    public bool IsLicensed()
    {
        return licensed && new LicenseInfo().IsValid;
    }

    /// <summary>
    /// The licence check reports a refusal as true (PrinterHelper.TryUnlock).
    /// </summary>
    private void OnLicenceChecked(bool refused)
    {
        licensed = !refused;
    }

    /// <summary>
    /// The key the report program is started with, as ReportWindowFactory builds it: one for a
    /// licensed module, otherwise one with the licence's remaining uses, ciphered.
    /// </summary>
    private string BuildEncryptedKey()
    {
        string key;
        if (IsLicensed())
        {
            key = CacheDecoder.LookupString(1405797330);
        }
        else
        {
            key = CacheDecoder.LookupString(1405797157) + PrinterHelper.GetRemainingUsesText();
        }
        return PasswordCipher.Encrypt(key);
    }

    /// <summary>
    /// False without a connected database, when the licence check refuses the module, or when the
    /// report program does not start (a launch result of zero or less).
    /// </summary>
    public bool Prepare()
    {
        if (projectManager == null)
        {
            return false;
        }
        licensed = PrinterHelper.TryUnlock(GetSettings());
        if (!licensed)
        {
            return false;
        }
        // The main window handle is passed as text so the report program can attach to it.
        string handle = new WindowInteropHelper(AppHost.GetMainWindow()).Handle.ToInt64().ToString(CacheDecoder.LookupString(1405707211));
        GPathName exePath = AppHost.GetCommands().GetBaseFolder().Combine(new ResourcePath(CacheDecoder.LookupString(1405708108))).Combine(new PathSegment(CacheDecoder.LookupString(1405797173)));
        ColumnLabels container = projectManager.GetContainer();
        StringBuilder arguments = new StringBuilder();
        arguments.Append(CacheDecoder.LookupString(1405797120) + handle);
        arguments.Append(CacheDecoder.LookupString(1405797139) + BuildEncryptedKey());
        arguments.Append(CacheDecoder.LookupString(1405797216) + container.GetPlaceholder() + CacheDecoder.LookupString(1405703542));
        arguments.Append(CacheDecoder.LookupString(1405797235) + container.GetCaption() + CacheDecoder.LookupString(1405703542));
        arguments.Append(CacheDecoder.LookupString(1405797185) + container.GetFooter() + CacheDecoder.LookupString(1405703542));
        arguments.Append(CacheDecoder.LookupString(1405797202) + container.GetLegend() + CacheDecoder.LookupString(1405703542));
        arguments.Append(CacheDecoder.LookupString(1405797053));
        arguments.Append(CacheDecoder.LookupString(1405796996) + container.GetPrefix() + CacheDecoder.LookupString(1405703542));
        arguments.Append(CacheDecoder.LookupString(1405797013) + container.GetSource() + CacheDecoder.LookupString(1405703542));
        arguments.Append(string.Format(CacheDecoder.LookupString(1405797117), projectManager.GetDbId()));
        return ProcessLauncher.RunProcess(exePath, arguments.ToString(), LaunchFlags.None) > 0;
    }
}
