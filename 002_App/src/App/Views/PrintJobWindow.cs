/*
 * Settings dialog that shows numbers read from an edit session and asks for a name. The session
 * constructor splits one stored integer into a high and a low part, keeps them with a count in a
 * JobSettings, and writes both these and GlobalState's values into read-only status fields.
 * OnShowing later overwrites those fields with GlobalState-based defaults. RefreshStatus gates the
 * OK button on the session and its processor. TryApplySettings stores the typed name, and
 * CheckSettings then validates that stored name, so CheckSettings sees a null name, and reports
 * Invalid, until TryApplySettings has run.
 */
using Zalsatra.Core.UI;
using System;

namespace App.Views
{
  public sealed partial class PrintJobWindow : SettingsDialogBase
  {
    /// <summary>
    /// Fixed strings returned unchanged by GetViewName and GetDescription.
    /// </summary>
    private readonly string viewName = CacheDecoder.LookupString(1405724212);
    private readonly string description = CacheDecoder.LookupString(1405724190);
    private string inputName;
    /// <summary>
    /// SetJobSettings is the only writer and is called from the parameterless constructor, which
    /// the session constructor chains to, so this is set before any other member runs.
    /// </summary>
    private JobSettings jobSettings;

    public PrintJobWindow()
    {
      this.InitializeComponent();
      this.SetJobSettings(new JobSettings());
    }

    internal PrintJobWindow(IEditSession session)
      : this()
    {
      // Without an available provider the dialog keeps an empty JobSettings with no session, so
      // RefreshStatus will disable OK with the no-session message.
      if (!PrinterHelper.IsProviderAvailable(session))
        return;
      // The TryGetItem results are not checked; only the non-negative test below decides whether
      // the read values are used.
      int packed;
      session.TryGetItem(Account.Primary, out packed);
      int count;
      session.TryGetItem(Account.Secondary, out count);
      // A negative value in either item skips all three setters, but the session is still attached
      // below.
      if (packed >= 0 && count >= 0)
      {
        // The high bits give the major part and the low byte the minor part; for example, packed
        // 515 (0x0203) gives major 2 and minor 3.
        this.GetJobSettings().SetMajor(packed >> 8);
        this.GetJobSettings().SetMinor(packed & byte.MaxValue);
        this.GetJobSettings().SetCount(count);
      }
      this.GetJobSettings().SetSession(session);
      this.ShowInTaskbar = true;
      // Both version-style fields use the same looked-up format string with two arguments: current
      // values from GlobalState, stored values from the session.
      this.SetText(PrintJobWindow.StatusMap.CurrentStatus, string.Format(CacheDecoder.LookupString(1405739243), GlobalState.Instance.Major, GlobalState.Instance.Minor));
      this.SetText(PrintJobWindow.StatusMap.PageCountStatus, string.Format(CacheDecoder.LookupString(1405739243), this.GetJobSettings().GetMajor(), this.GetJobSettings().GetMinor()));
      this.SetText(PrintJobWindow.StatusMap.CountStatus, this.GetJobSettings().GetCount().ToString());
    }

    public override string GetViewName()
    {
      return this.viewName;
    }

    public override string GetDescription()
    {
      return this.description;
    }

    public override bool OnShowing(int index)
    {
      // This replaces the values written by the constructor, and the returned true lets the dialog
      // show.
      this.SetText(PrintJobWindow.StatusMap.CurrentStatus, string.Format(CacheDecoder.LookupString(1405739243), GlobalState.Instance.Major, GlobalState.Instance.Minor));
      // The second field shows GlobalState's major minus one with minor 0; for example, major 5 is
      // shown as 4 and 0.
      this.SetText(PrintJobWindow.StatusMap.PageCountStatus, string.Format(CacheDecoder.LookupString(1405739243), GlobalState.Instance.Major - 1, 0));
      this.SetText(PrintJobWindow.StatusMap.CountStatus, CacheDecoder.LookupString(1405723280));
      this.SetText(PrintJobWindow.StatusMap.NameInput, CacheDecoder.LookupString(1405724260));
      this.EnableControl(PrintJobWindow.StatusMap.OkButton);
      return true;
    }

    private string GetInputName()
    {
      return this.inputName;
    }

    private void SetInputName(string value)
    {
      this.inputName = value;
    }

    private JobSettings GetJobSettings()
    {
      return this.jobSettings;
    }

    private void SetJobSettings(JobSettings settings)
    {
      this.jobSettings = settings;
    }

    internal override void HandleAction(BuildNode args)
    {
      // Only the Load event acts: the name input is disabled.
      if (args.GetKey() != EventKind.Load)
        return;
      this.SetEnabled(PrintJobWindow.StatusMap.NameInput, false);
    }

    public override void RefreshStatus()
    {
      // OK is enabled first, and each check below may disable it again. With no session it is
      // disabled with the no-session message. With a session and a processor that is not busy it
      // is disabled with the not-ready message. It stays enabled when the processor is null or
      // busy.
      this.EnableControl(PrintJobWindow.StatusMap.OkButton);
      if (this.GetJobSettings()?.GetSession() == null)
        this.DisableControl(PrintJobWindow.StatusMap.OkButton, Strings.NoSessionError());
      if (this.GetJobSettings()?.GetSession()?.GetProcessor() == null || this.GetJobSettings().GetSession().GetProcessor().IsBusy())
        return;
      this.DisableControl(PrintJobWindow.StatusMap.OkButton, Strings.ProcessorNotReady());
    }

    internal override bool TryApplySettings(BuildNode args)
    {
      // Copies the name field into inputName for CheckSettings and always reports success.
      this.SetInputName(this.GetText(PrintJobWindow.StatusMap.NameInput, ValueFormatter.ParseOptions.All, null));
      return true;
    }

    internal override ResultCode CheckSettings(BuildNode args)
    {
      // Null, empty or whitespace-only names are rejected with an error message.
      if (string.IsNullOrWhiteSpace(this.GetInputName()))
      {
        AppHost.ShowErrorMessage(LogLevel3.Error, MessageResources2.NameRequired(), null, null, MessageOptions.None);
        return ResultCode.Invalid;
      }
      // If the name does not parse to a key, the duplicate search is skipped and the name is
      // accepted.
      ValueSet fileNameFilterValue = PrinterHelper.ParseFeatureKey(this.GetInputName());
      if (fileNameFilterValue != null && this.GetJobSettings().GetSession() != null && this.GetJobSettings().GetSession().GetProcessor() != null && this.GetJobSettings().GetSession().GetProcessor().Search(fileNameFilterValue, SearchMode.None))
      {
        AppHost.ShowErrorMessage(LogLevel3.Info, MessageResources2.NameExists(), null, null, MessageOptions.None);
        // A name the processor already finds returns Handled with an info-level message, not
        // Invalid.
        return ResultCode.Handled;
      }
      return ResultCode.Continue;
    }

    /// <summary>
    /// Maps each control to its group and id. Edit1 appears in both groups, so a control is
    /// identified by the group and id together.
    /// </summary>
    internal sealed class StatusMap : KeyHolderBase
    {
      internal static readonly ControlGroup GroupInfo = new ControlGroup(0);
      internal static readonly ControlGroup GroupInput = new ControlGroup(1);
      internal static readonly ControlBinding CurrentStatus = new ControlBinding(PrintJobWindow.StatusMap.GroupInfo, ControlIds.Edit1);
      internal static readonly ControlBinding PageCountStatus = new ControlBinding(PrintJobWindow.StatusMap.GroupInfo, ControlIds.Edit3);
      internal static readonly ControlBinding CountStatus = new ControlBinding(PrintJobWindow.StatusMap.GroupInfo, ControlIds.Edit4);
      internal static readonly ControlBinding NameInput = new ControlBinding(PrintJobWindow.StatusMap.GroupInput, ControlIds.Edit1);
      internal static readonly ControlBinding OkButton = new ControlBinding(PrintJobWindow.StatusMap.GroupInput, ControlIds.BtnOk);
    }
  }
}
