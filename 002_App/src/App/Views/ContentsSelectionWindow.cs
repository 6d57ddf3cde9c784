/*
 * Shows a set of options for the kind of data contents, plus an auto-update toggle. Its choice is
 * reported through the public ContentsType and IsCoordsMode fields. The chosen option is kept in
 * the static g_LastSelection, so the next window opens with it checked. The toggle is mapped in
 * inverted form onto the AutoUpdateOff user option. A change tracker is told only when that option
 * really changes. Closing always yields ResultCode.Close.
 */
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
  /// <summary>
  /// Lets the user choose which kind of data contents is shown.
  /// </summary>
  public sealed partial class ContentsSelectionWindow : DialogWindowBase
  {

#region vars

    /// <summary>
    /// Set by ApplyControlSelection from the first checked option; if none is checked, it keeps the
    /// value it had before.
    /// </summary>
    public GDataSource.DataContentsTypes ContentsType;
    /// <summary>
    /// Becomes true only through the alternative coordinates option, which also reports Coords as
    /// ContentsType; none of the other branches resets it.
    /// </summary>
    public bool IsCoordsMode;

    private readonly string m_WindowKey = CacheDecoder.LookupString(1405754022);
    private readonly string m_CaptionKey = CacheDecoder.LookupString(1405754038);

    private static readonly BindingSet m_Bindings = new BindingSet(new CommandDescriptor[] {
      new CommandDescriptor(ContentsKeys.CoordsOption, ResourceStrings6.CoordsOptionText(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(ContentsKeys.CoordsAltOption, ResourceStrings6.CoordsAltOptionText(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(ContentsKeys.PolarOption, ResourceStrings6.PolarOptionText(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(ContentsKeys.OrthogonalOption, ResourceStrings6.OrthogonalOptionText(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(ContentsKeys.LevellingOption, ResourceStrings6.LevellingOptionText(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(ContentsKeys.ReportOption, ResourceStrings6.ReportOptionText(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(ContentsKeys.TextOption, ResourceStrings6.TextOptionText(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(ContentsKeys.ProjectOption, ResourceStrings6.ProjectOptionText(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(ContentsKeys.AutoUpdateToggle, ResourceStrings6.AutoUpdateText(), ToolTipHelper.BindingMode.Default) });

    /// <summary>
    /// After each ApplyControlSelection this holds the inverse of AutoUpdateOff.
    /// </summary>
    public static bool g_AutoUpdateChecked = false;

    /// <summary>
    /// Unset means no choice has been applied yet, and the constructor then falls back to the
    /// coordinates option.
    /// </summary>
    [Option(Flag = true)]
    public static ControlBinding g_LastSelection = ControlBinding.Unset;

#endregion

#region Ctor

    public ContentsSelectionWindow()
    {
      InitializeComponent();

      if (g_LastSelection != ControlBinding.Unset)
        SetChecked(g_LastSelection, true);
      else
        SetChecked(ContentsKeys.CoordsOption, true);

      SetChecked(ContentsKeys.AutoUpdateToggle, g_AutoUpdateChecked);
      // The toggle's final state follows the user settings, checked when AutoUpdateOff is false.
      SetChecked(ContentsKeys.AutoUpdateToggle, !AppHost.GetUserSettings().GetOptions().AutoUpdateOff);
    }

#endregion

    public override string GetWindowKey()
    {
      return m_WindowKey;
    }

    public override string GetCaptionKey()
    {
      return m_CaptionKey;
    }

    public override BindingSet GetControlBindings()
    {
      return m_Bindings;
    }

    /// <summary>
    /// Takes over the chosen contents type and the auto-update option.
    /// </summary>
    internal override bool ApplyControlSelection(BuildNode i_Node)
    {
      // Options are tested in a fixed order and the first checked one wins; each branch also
      // records its binding in g_LastSelection so the next window restores it.
      if (IsChecked(ContentsKeys.CoordsOption))
      {
        ContentsType = GDataSource.DataContentsTypes.Coords;
        g_LastSelection = ContentsKeys.CoordsOption;
      }
      else if (IsChecked(ContentsKeys.CoordsAltOption))
      {
        ContentsType = GDataSource.DataContentsTypes.Coords;
        IsCoordsMode = true;
        g_LastSelection = ContentsKeys.CoordsAltOption;
      }
      else if (IsChecked(ContentsKeys.PolarOption))
      {
        ContentsType = GDataSource.DataContentsTypes.Polar;
        g_LastSelection = ContentsKeys.PolarOption;
      }
      else if (IsChecked(ContentsKeys.OrthogonalOption))
      {
        ContentsType = GDataSource.DataContentsTypes.Orthogonal;
        g_LastSelection = ContentsKeys.OrthogonalOption;
      }
      else if (IsChecked(ContentsKeys.LevellingOption))
      {
        ContentsType = GDataSource.DataContentsTypes.Levelling;
        g_LastSelection = ContentsKeys.LevellingOption;
      }
      else if (IsChecked(ContentsKeys.ReportOption))
      {
        ContentsType = GDataSource.DataContentsTypes.Report;
        g_LastSelection = ContentsKeys.ReportOption;
      }
      else if (IsChecked(ContentsKeys.TextOption))
      {
        ContentsType = GDataSource.DataContentsTypes.Text;
        g_LastSelection = ContentsKeys.TextOption;
      }
      else if (IsChecked(ContentsKeys.ProjectOption))
      {
        ContentsType = GDataSource.DataContentsTypes.Project;
        g_LastSelection = ContentsKeys.ProjectOption;
      }

      // The old value is kept so that NotifyChanged runs only on a real change; for example, if it
      // was true and the toggle is checked, it becomes false, the two differ, and the tracker is
      // notified.
      bool wasOff = AppHost.GetUserSettings().GetOptions().AutoUpdateOff;
      AppHost.GetUserSettings().GetOptions().AutoUpdateOff = !IsChecked(ContentsKeys.AutoUpdateToggle);
      g_AutoUpdateChecked = !AppHost.GetUserSettings().GetOptions().AutoUpdateOff;
      if (wasOff != AppHost.GetUserSettings().GetOptions().AutoUpdateOff)
        SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetOptions(), null);
      return true;
    }

    internal override ResultCode GetNavigationResult(BuildNode i_Node)
    {
      return ResultCode.Close;
    }

    /// <summary>
    /// All nine controls sit in group 0: the eight content options use Control1 to Control8 and the
    /// toggle uses Button1.
    /// </summary>
    private sealed class ContentsKeys : KeyHolderBase
    {
      internal static readonly ControlGroup OptionGroup = new ControlGroup(0);
      internal static readonly ControlBinding CoordsOption = new ControlBinding(OptionGroup, ControlId.Control1);
      internal static readonly ControlBinding CoordsAltOption = new ControlBinding(OptionGroup, ControlId.Control2);
      internal static readonly ControlBinding PolarOption = new ControlBinding(OptionGroup, ControlId.Control3);
      internal static readonly ControlBinding OrthogonalOption = new ControlBinding(OptionGroup, ControlId.Control4);
      internal static readonly ControlBinding LevellingOption = new ControlBinding(OptionGroup, ControlId.Control5);
      internal static readonly ControlBinding ReportOption = new ControlBinding(OptionGroup, ControlId.Control6);
      internal static readonly ControlBinding TextOption = new ControlBinding(OptionGroup, ControlId.Control7);
      internal static readonly ControlBinding ProjectOption = new ControlBinding(OptionGroup, ControlId.Control8);
      internal static readonly ControlBinding AutoUpdateToggle = new ControlBinding(OptionGroup, ControlId.Button1);
    }
  }
}
