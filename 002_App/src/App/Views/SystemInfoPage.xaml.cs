using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Zalsatra.Core.Data.DataSource;
using System.IO;
using System.Reflection;
using Zalsatra.Core;

namespace App.Views
{
  public sealed class SystemInfoPage : InfoPageBase, System.Windows.Markup.IComponentConnector
  {
        private bool contentLoaded;
        private readonly string pageKey = CacheDecoder.LookupString(1405723157);
        private readonly string title = CacheDecoder.LookupString(1405723234);

        public SystemInfoPage()
        {
            InitializeComponent();

            SetText(Labels.ScreenSizeLabel, $"{GlobalState.Instance.ScreenWidth} × {GlobalState.Instance.ScreenHeight} cm");
            SetText(Labels.DpiLabel, GlobalState.Instance.Dpi.ToString());
            SetText(Labels.ModelLabel, GlobalState.Instance.Model.ToString());
            SetText(Labels.FirmwareLabel, GlobalState.Instance.Firmware);
            SetText(Labels.ModelLabel, GlobalState.Instance.Model.ToString());
            SetText(Labels.BuildLabel, GlobalState.Instance.BuildSummary());
            SetText(Labels.UserLabel, AppHost.GetUserSettings().GetProfile().UserName);
            SetText(Labels.SoftwareLabel, GlobalState.Instance.ProductName);

            SetPath(Labels.GpsLabel, SettingsManager.GetSettingsPath());

            var rd = new FileInfo(Assembly.GetExecutingAssembly().Location).LastWriteTime;
            SetText(Labels.BuildDateLabel, rd.ToString("dd.MM.yyyy HH:mm"));
            SetText(Labels.ModifiedDateLabel, rd.ToString("HH:mm:ss"));

            var re = PrinterHelper.GetExpiryDate();
            SetText(Labels.ExpiryLabel, re.HasValue ? re.Value.ToString("dd.MM.yyyy HH:mm") : "(no registration)");

            SetText(Labels.StatusLabel, !PrinterHelper.NeedsActivation() ? Strings.Registered() : Strings.Unregistered());
            SetText(Labels.LogLabel, Logger.GetLogWriter() == null ? "(none)" : Logger.GetLogWriter().GetSource());
        }

    private static readonly BindingSet columnSet = new BindingSet(new CommandDescriptor[]
    {
      new CommandDescriptor(Labels.ScreenSizeLabel, ResourceStrings6.ScreenSize(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(Labels.DpiLabel, ResourceStrings6.Dpi(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(Labels.ModelLabel, ResourceStrings6.Model(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(Labels.FirmwareLabel, ResourceStrings6.Firmware(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(Labels.BuildLabel, ResourceStrings6.Build(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(Labels.UserLabel, ResourceStrings6.User(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(Labels.GpsLabel, ResourceStrings6.Gps(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(Labels.BuildDateLabel, ResourceStrings6.BuildDate(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(Labels.ModifiedDateLabel, ResourceStrings6.ModifiedDate(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(Labels.ExpiryLabel, ResourceStrings6.Expiry(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(Labels.StatusLabel, ResourceStrings6.Status(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(Labels.LogLabel, ResourceStrings6.Log(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(Labels.CopyButton, ResourceStrings6.CopyToClipboard(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(Labels.EditButton, ResourceStrings6.EditMode(), ToolTipHelper.BindingMode.Default)
    });

    public override string GetPageKey()
    {
      return this.pageKey;
    }

    public override string GetPageTitle()
    {
      return this.title;
    }

    public override BindingSet GetColumnSet()
    {
      return SystemInfoPage.columnSet;
    }

    internal override void HandleButtonClick(BuildNode q)
    {
      if (q.GetKey() == EventKind.ButtonClick)
      {
        if (q.GetSource() == SystemInfoPage.Labels.CopyButton)
          ClipboardHelper.CopyText(PrinterHelper.GetLicenseLabel());
        else if (q.GetSource() == SystemInfoPage.Labels.EditButton)
          AppHost.GetLogger().OpenWindow(typeof (ConnectedView));
      }
    }

    internal override ResultCode GetResultMode(BuildNode q)
    {
      return ResultCode.Close;
    }

    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    public void InitializeComponent()
    {
      if (this.contentLoaded)
        return;
      this.contentLoaded = true;
      System.Windows.Application.LoadComponent((object) this, new System.Uri("/Panels/dje_z7O6P57Q7578XT5NPWHJVEZR7LUYDODEQ8I_ejd.xaml", System.UriKind.Relative));
    }

    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler)
    {
      return System.Delegate.CreateDelegate(delegateType, (object) this, handler);
    }

    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
    {
      this.contentLoaded = true;
    }

    public sealed class Labels
    {
      private static readonly ControlGroup MainGroup = new ControlGroup(0);
      public static readonly ControlBinding ScreenSizeLabel = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Edit1);
      public static readonly ControlBinding DpiLabel = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Edit2);
      public static readonly ControlBinding ModelLabel = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Edit3);
      public static readonly ControlBinding FirmwareLabel = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Edit4);
      public static readonly ControlBinding BuildLabel = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Edit5);
      public static readonly ControlBinding UserLabel = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Edit6);
      public static readonly ControlBinding GpsLabel = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Edit7);
      public static readonly ControlBinding BuildDateLabel = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Edit8);
      public static readonly ControlBinding ModifiedDateLabel = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Edit9);
      public static readonly ControlBinding ExpiryLabel = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Edit10);
      public static readonly ControlBinding StatusLabel = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Edit11);
      public static readonly ControlBinding LogLabel = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Edit12);
      public static readonly ControlBinding SoftwareLabel = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Edit13);
      public static readonly ControlBinding CopyButton = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Button1);
      public static readonly ControlBinding EditButton = new ControlBinding(SystemInfoPage.Labels.MainGroup, ControlNames.Button2);
    }
  }
}
