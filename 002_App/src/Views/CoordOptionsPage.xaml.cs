/*
 * Collects two optional integer settings, each switched on by its own toggle, and runs a
 * CoordProcessor on the Coords data source held in item slot 0. The constructor registers that
 * source, checks both toggles and fills both edits from the app settings. UpdateState runs on
 * value and check changes. It disables the process button when there is no source or neither
 * toggle is checked, and enables each edit only while its toggle is checked. TryBuildFilter sets
 * up the shared processor field from the current controls and returns false when a checked edit
 * does not hold an integer. ProcessResult then runs the processor as TryBuildFilter left it.
 */
using Zalsatra.Core.Data.DataSource;

namespace Views;

public sealed partial class CoordOptionsPage : ThemedWindowBase
{
  private readonly string title = StringLookup.Get(-1417882357);
  private readonly string iconKey = StringLookup.Get(-1417882311);
  private CoordProcessor processor = new CoordProcessor();

  public CoordOptionsPage()
  {
    InitializeComponent();
    // rootType is the group UpdateState checks through GetSource, so the process button stays
    // disabled until a Coords source is present.
    RegisterDataSource(ControlBindings.rootType, GDataSource.DataContentsTypes.Coords, DataSourceOptions.DataSourceFlags.None);
    SetChecked(ControlBindings.FirstToggleBinding, true);
    SetChecked(ControlBindings.SecondToggleBinding, true);
    SetText(ControlBindings.FirstEditBinding, AppContext.Current().GetSettings().FirstNumber.ToString());
    SetText(ControlBindings.SecondEditBinding, AppContext.Current().GetSettings().SecondNumber.ToString());
  }

  /// <summary>
  /// Static, so every page instance shares it. Both toggles bind to CoordToggle and both edits to
  /// CoordEdit; only their group keys tell them apart.
  /// </summary>
  private static readonly BindingSet commandBindings = new BindingSet(new BindingItem[]
  {
    new BindingItem(ControlBindings.FirstToggleBinding, PropertyIds.CoordToggle(), BindingOptions.BindingOption.None),
    new BindingItem(ControlBindings.FirstEditBinding, PropertyIds.CoordEdit(), BindingOptions.BindingOption.None),
    new BindingItem(ControlBindings.SecondToggleBinding, PropertyIds.CoordToggle(), BindingOptions.BindingOption.None),
    new BindingItem(ControlBindings.SecondEditBinding, PropertyIds.CoordEdit(), BindingOptions.BindingOption.None),
    new BindingItem(ControlBindings.ProcessBinding, PropertyIds.CoordProcessButton(), BindingOptions.BindingOption.None)
  }).WithRoot(ControlBindings.rootType, PropertyIds.CoordContents());

  public override string GetTitle()
  {
    return title;
  }

  public override string GetIconKey()
  {
    return iconKey;
  }

  public override bool ApplyDefaults(int index)
  {
    // Slot 0 is the item TryBuildFilter passes to the processor. The index argument is not read.
    GetItems().SetAt(0, ToolRegistry.AcquireByType(GDataSource.DataContentsTypes.Coords));
    SetChecked(ControlBindings.FirstToggleBinding, true);
    SetChecked(ControlBindings.SecondToggleBinding, true);
    SetText(ControlBindings.FirstEditBinding, StringLookup.Get(-1417706612));
    SetText(ControlBindings.SecondEditBinding, StringLookup.Get(-1417706612));
    // Re-run so the button and edit states match the freshly checked toggles.
    UpdateState();
    return true;
  }

  public override BindingSet GetCommandBindings()
  {
    return commandBindings;
  }

  internal override void OnStateChanged(CommandArgs args)
  {
    // Value and check changes both refresh the state; any other kind of change is ignored.
    if (args.GetKind() == CellKind.ValueChanged)
    {
      UpdateState();
    }
    if (args.GetKind() == CellKind.CheckChanged)
    {
      UpdateState();
    }
  }

  public void UpdateState()
  {
    // Cleared first so the reasons are worked out again each time. If there is no source and no
    // toggle is checked, both Disable calls run and the second reason comes last.
    ClearDisabled(ControlBindings.ProcessBinding);
    if (GetSource(ControlBindings.rootType) == null)
    {
      Disable(ControlBindings.ProcessBinding, ColumnSetFactory.NoSourceReason());
    }
    if (!(IsChecked(ControlBindings.FirstToggleBinding) || IsChecked(ControlBindings.SecondToggleBinding)))
    {
      Disable(ControlBindings.ProcessBinding, ColumnSetFactory.NothingCheckedReason());
    }
    // Only the enabled state follows the toggle. For example, unchecking the first toggle disables
    // the first edit but keeps its text.
    SetEnabled(ControlBindings.FirstEditBinding, IsChecked(ControlBindings.FirstToggleBinding));
    SetEnabled(ControlBindings.SecondEditBinding, IsChecked(ControlBindings.SecondToggleBinding));
  }

  internal override bool TryBuildFilter(CommandArgs args)
  {
    processor.SetSource(GetItems()[0]);
    // Options are reset to None on each call so flags from an earlier run do not carry over. If
    // the second toggle was checked last time and is now unchecked, UseSecond stays off.
    processor.SetOptions(CoordProcessor.Options.None);
    if (HasSelection())
    {
      processor.SetOptions(processor.GetOptions() | CoordProcessor.Options.SelectedOnly);
    }
    if (IsChecked(ControlBindings.FirstToggleBinding))
    {
      int first;
      // TryGetInt reports its problem through args' messages. Returning false here skips the
      // second field, but the source and any options set above are already stored on the
      // processor.
      if (!TryGetInt(ControlBindings.FirstEditBinding, out first, args.GetMessages()))
      {
        return false;
      }
      processor.SetFirst(first);
      processor.SetOptions(processor.GetOptions() | CoordProcessor.Options.UseFirst);
    }
    if (IsChecked(ControlBindings.SecondToggleBinding))
    {
      int second;
      if (!TryGetInt(ControlBindings.SecondEditBinding, out second, args.GetMessages()))
      {
        return false;
      }
      processor.SetSecond(second);
      processor.SetOptions(processor.GetOptions() | CoordProcessor.Options.UseSecond);
    }
    return true;
  }

  internal override CommandResult ProcessResult(CommandArgs args)
  {
    // Runs with the source, values and options that the last TryBuildFilter call stored.
    processor.Run();
    return CommandResult.Done;
  }

  internal sealed class ControlBindings : ColumnKeyBase
  {
    internal static readonly DataKey rootType = new DataKey(0);
    internal static readonly DataKey FirstGroup = new DataKey(1);
    internal static readonly DataKey SecondGroup = new DataKey(2);
    internal static readonly DataKey ProcessGroup = new DataKey(10);
    /// <summary>
    /// Each group holds a toggle (Control1) and an edit under the same control names.
    /// </summary>
    internal static readonly PropertyBinding FirstToggleBinding = new PropertyBinding(FirstGroup, ControlNames.Control1);
    internal static readonly PropertyBinding FirstEditBinding = new PropertyBinding(FirstGroup, ControlNames.Edit);
    internal static readonly PropertyBinding SecondToggleBinding = new PropertyBinding(SecondGroup, ControlNames.Control1);
    internal static readonly PropertyBinding SecondEditBinding = new PropertyBinding(SecondGroup, ControlNames.Edit);
    internal static readonly PropertyBinding ProcessBinding = new PropertyBinding(ProcessGroup, ControlNames.BtnProcess);
  }
}
